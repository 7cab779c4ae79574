/*
 * Offers a Size figure and several add and remove methods that each return Size. It also has an
 * Album property that creates one HPODAlbumInfoClass object on first read.
 */
namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Summary description for SpaceCalculator.
	/// </summary>
	public class SpaceCalculator
	{

		private hpodai.interop.IHPODAlbumInfo album = null;
 
		public SpaceCalculator()
		{
		}

		public long Size
		{
			get
			{
				return 0L;
			}
		}

		public long AddAsset(string filename)
		{
			return Size;
		}

		public long RemoveAsset(string filename)
		{
			return Size;
		}

		public long AddAsset(AssetManagement.AssetInfoProxy asset)
		{
			return Size;
		}

		public long AddFile(string filename)
		{
			return Size;
		}

		public hpodai.interop.IHPODAlbumInfo Album
		{
			get
			{
				// The album object is created lazily and cached in the field, so later reads
				// return the same instance.
				if (null == album)
					album = new hpodai.interop.HPODAlbumInfoClass();
				return album;
			}
		}
	}
}
