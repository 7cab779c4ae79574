using System.Diagnostics;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.AssetManagement
{
/// <summary>
/// This class is the proxy base class for Asset, Album and Keyword
/// </summary>
	public class ProxyBase
	{
		// typed ID values, or what is also known as ImageID value, AlbumID value, KeywordID value, and even could be AlbumOrder value
		protected int id = 0;
		/// <summary>
		/// The id is stored unchecked; each subclass narrows it to short wherever the catalog API
		/// needs it.
		/// </summary>
		public ProxyBase( int ID ) { id = ID; }
		public int ID { get{ return id; } }
		protected void Trace( string msg, params object[] things )
		{
			Utils.Trace( this, msg, things );
		}
		/// <summary>
		/// Static, so every proxy in the process shares one image manager instance, fetched on
		/// first use of any proxy type.
		/// </summary>
		protected static ImageManagerProxy iMgrProxy = ImageManagerProxy.Instance;
		protected static IXVEVO.CUE.ImageManager.Interop.ImageMgrClass iMgr = ImageManagerProxy.Instance.ImageManager;
	}
}
