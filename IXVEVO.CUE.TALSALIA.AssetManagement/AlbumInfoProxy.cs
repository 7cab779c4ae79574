/*
 * Reads and writes one album's title and description through the shared image manager, using the
 * album id narrowed to short; nothing is cached, so each access calls the manager.
 */
namespace IXVEVO.CUE.TALSALIA.AssetManagement {
	public class AlbumInfoProxy: ProxyBase {
		// Constructor
		public AlbumInfoProxy( int albumId ) : base( albumId ) { }
		public string Title {
			get {
				return (string) iMgr.GetGroupInfo( Tags.GroupTagAlbum, (short) id, Tags.AlbumTagTitle );
			}
			set {
				iMgr.SetGroupInfo( Tags.GroupTagAlbum, (short) id, Tags.AlbumTagTitle, value );
			}
		}
		public string Description {
			get {
				return (string) iMgr.GetGroupInfo( Tags.GroupTagAlbum, (short) id, Tags.AlbumTagDescription );
			}
			set {
				iMgr.SetGroupInfo( Tags.GroupTagAlbum, (short) id, Tags.AlbumTagDescription, value );
			}
		}
	}
}
