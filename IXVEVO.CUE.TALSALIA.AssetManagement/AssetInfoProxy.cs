/*
 * Exposes one catalog image's stored values as properties. Each get or set goes straight to the
 * shared image manager with a tag constant and this proxy's ID, so nothing is cached. Keyword
 * membership changes through the + and - operators and is read back through Keywords. Some
 * properties convert stored forms: flags are 0/1 shorts, GPS a packed ulong, EXIF dates OLE
 * Automation doubles.
 */
using System;
using IXVEVO.CUE.ImageManager.Interop;

namespace IXVEVO.CUE.TALSALIA.AssetManagement
{
	public class AssetInfoProxy : ProxyBase
	{
		public AssetInfoProxy( int ID ) : base( ID ) {}

		/// <summary>
		/// Adds the image to the keyword's group, with the keyword id narrowed to short; returning
		/// the same asset allows asset += keyword.
		/// </summary>
		public static AssetInfoProxy operator+ ( AssetInfoProxy asset, KeywordProxy keyword )
		{
			iMgr.SetImageGroup( Tags.IM_ADD, Tags.GroupTagKeyword, (short) keyword.ID, asset.ID );
			return asset;
		}
		
		public static AssetInfoProxy operator- ( AssetInfoProxy asset, KeywordProxy keyword )
		{
			iMgr.SetImageGroup( Tags.IM_DELETE, Tags.GroupTagKeyword, (short) keyword.ID, asset.ID );
			return asset;
		}

		public override string ToString()
		{
			return ID.ToString() + ": " + Filename;
		}

		#region Gets only
		
		/// <summary>
		/// Returns null, not an empty array, when the manager gives no short[] or throws; the cause
		/// is only traced, so callers must check for null.
		/// </summary>
		public KeywordProxy[] Keywords {
			get {

				KeywordProxy[] keywords = null;
				try {
					short[] keywordIds = iMgr.GetImageGroups( Tags.GroupTagKeyword, id ) as short[];
					if( keywordIds == null )
						Trace( "imageManager.GetImageData() returned a null set." );
					else {
						keywords = new KeywordProxy[ keywordIds.Length ];
						for( int i=0; i < keywordIds.Length; ++i )
							keywords[i] = new KeywordProxy( keywordIds[i] );
					}
				} catch (Exception e) {
					Trace( "{0}", e.Message );
				}
				
				return keywords;
			}
		}

		public int OriginalState {
			get { return (short) iMgr.GetImageData( Tags.TagOriginalState, ID ); }
		}
		
		#endregion


		#region Gets and Sets
		
		public bool Hidden {
			// Any nonzero stored value reads as true; a set stores 0 or 1.
			get { return ( (short) iMgr.GetImageData( Tags.TagHidden, ID ) == 0 ? false : true ); }
			set { iMgr.SetImageData( Tags.TagHidden, ID, value ? (short) 1 : (short) 0 ); }
		}
		
		public int OriginalID {
			get { return (int) iMgr.GetImageData( Tags.TagOriginalID, ID ); }
			set { iMgr.SetImageData( Tags.TagOriginalID, ID, value ); }
		}
		
		public bool Archive {
			get { return ( (short) iMgr.GetImageData( Tags.TagArchive, ID ) == 0 ? false : true ); }
			set { iMgr.SetImageData( Tags.TagArchive, ID, value ? 1 : 0 ); }
		}

		public string Pathname {
			get { return (string) iMgr.GetImageData( Tags.TagPathname, ID ); }
			set { iMgr.SetImageData( Tags.TagPathname, ID, value ); }
		}

		public string Filename {
			get { return (string) iMgr.GetImageData( Tags.TagFilename, ID ); }
			set { iMgr.SetImageData( Tags.TagFilename, ID, value ); }
		}

		public int FileSize {
			get { return (int) iMgr.GetImageData( Tags.TagFileSize, ID ); }
			set { iMgr.SetImageData( Tags.TagFileSize, ID, value ); }
		}

		public DateTime FileModTime {
			get { return (DateTime) iMgr.GetImageData( Tags.TagFileModTime, ID ); }
			set { iMgr.SetImageData( Tags.TagFileModTime, ID, value ); }
		}
		
	 	/// <summary>
	 	/// Failures are traced, not thrown: a failed read yields DateTime.MinValue and a failed
	 	/// write is dropped.
	 	/// </summary>
	 	public DateTime PresentationDateTime 
	 	{
			get {
				try {
					return (DateTime) iMgr.GetImageData( Tags.TagDateTime, ID );
				} catch (Exception e) {
					Trace( "Error getting date/time: {0}", e );
					return DateTime.MinValue;
				}
			}
			set {
				try {
					iMgr.SetImageData( Tags.TagDateTime, ID, value ); 
				} catch (Exception e) {
					Trace( "Error setting date/time: {0}", e );
				}
			}
		}

		/// <summary>
		/// The manager is queried twice, once to trace the returned type and once for the cast,
		/// which throws if the value is null or not a DateTime.
		/// </summary>
		public DateTime TimeOffset {
			get {
				object returnValue = iMgr.GetImageData( Tags.TagTimeOffset, ID );
				if( returnValue == null )
					Trace( "iMgr.GetImageData( Tags.TagTimeOffset, ID ) returned null." );
				else
					Trace( "iMgr.GetImageData( Tags.TagTimeOffset ) returneds a {0}", returnValue.GetType().ToString() );
				return (DateTime) iMgr.GetImageData( Tags.TagTimeOffset, ID );
			}
			set { iMgr.SetImageData( Tags.TagTimeOffset, ID, value ); }
		}

		/// <summary>
		/// The setter accepts only IMS_NONE, IMS_FILESYSTEM, IMS_USER and IMS_EXIF and throws
		/// ArgumentException for anything else.
		/// </summary>
		public short TimeSource {
			get { return (short) iMgr.GetImageData( Tags.TagTimeSource, ID ); }
			set {
				switch( value ) {
					case Tags.IMS_NONE:
					case Tags.IMS_FILESYSTEM:
					case Tags.IMS_USER:
					case Tags.IMS_EXIF:
						iMgr.SetImageData( Tags.TagTimeSource, ID, value );
						break;
					default:
						throw new System.ArgumentException( "TimeSource must be one of the Tags.IMS_* values." );
				}
			}
		}
		
		/// <summary>
		/// Stored as one ulong; GPSPoint unpacks latitude from the high 32 bits and longitude from
		/// the low 32.
		/// </summary>
		public GPSPoint GPS {
			get { return new GPSPoint( (ulong) iMgr.GetImageData( Tags.TagGPS, ID ) ); }
			set { iMgr.SetImageData( Tags.TagGPS, ID, value.RawValue ); }
		}

		/// <summary>
		/// Unlike TimeSource, this setter silently ignores values other than IMS_NONE, IMS_USER and
		/// IMS_EXIF, IMS_FILESYSTEM included.
		/// </summary>
		public short GPSSource {
			get { return (short) iMgr.GetImageData( Tags.TagGPSSource, ID ); }
			set { 
				switch( value ) {
					case Tags.IMS_NONE:
					case Tags.IMS_USER:
					case Tags.IMS_EXIF:
						iMgr.SetImageData( Tags.TagGPSSource, ID, value );
						break;
					default:
						break;
				}
			}
		}
		
		public int Width {
			get { return (int) iMgr.GetImageData( Tags.TagWidth, ID ); }
			set { iMgr.SetImageData( Tags.TagWidth, ID, value ); }
		}

		public int Height {
			get { return (int) iMgr.GetImageData( Tags.TagHeight, ID ); }
			set { iMgr.SetImageData( Tags.TagHeight, ID, value ); }
		}
		
		/// <summary>
		/// Reads fall back to DateTime.MinValue on error. Writes store an OLE Automation double,
		/// with whole days as the integer part and time of day as the fraction.
		/// </summary>
		public DateTime EXIFDate {
			get {
				try {
				return (DateTime) iMgr.GetImageData( Tags.TagEXIFDate, ID );
				} catch( Exception e ) {
					Trace( "Bronk! {0}", e );
					return DateTime.MinValue;
				}
			}
			set { 
				double oADate = value.ToOADate();
				iMgr.SetImageData( Tags.TagEXIFDate, ID, oADate ); 
			}
		}
		
		public GPSPoint EXIFGPS {
			get { return new GPSPoint( (ulong) iMgr.GetImageData( Tags.TagEXIFGPS, ID ) ); }
			set { iMgr.SetImageData( Tags.TagEXIFGPS, ID, value.RawValue ); }
		}
		
		/// <summary>
		/// Adds the image to the manager's current selection; Unselect removes it again.
		/// </summary>
		public void Select()
		{
			iMgr.SetImageSelection( Tags.IM_ADD, ID );
		}
		
		public void Unselect()
		{
			iMgr.SetImageSelection( Tags.IM_DELETE, ID );
		}

		/// <summary>
		/// Only a stored 1 reads as true, whereas Hidden and Archive treat any nonzero value as
		/// true.
		/// </summary>
		public bool PhotographicOriginal {
			get { return (short) iMgr.GetImageData( Tags.TagPhotographicOriginal, id ) == 1; }
			set { iMgr.SetImageData( Tags.TagPhotographicOriginal, id, value ? ( (short) 1 ) : ( (short) 0 ) ); }
		}

		#endregion

	}
}
