/*
 * Captures one catalog asset's values in a serializable object and writes them back into a catalog
 * later. The constructor copies each value from an AssetInfoProxy and turns its keywords into
 * titles. RestoreAssetToCatalog passes the captured values to the image manager's CreateAssets.
 * PopulateAssetInfo writes file, size, GPS and date values onto a proxy whose pathname matches
 * ignoring case, then calls FinishPopulatingAssetInfo for the flags and keywords. Both write
 * methods return false and write nothing when the pathnames differ.
 */
using System;

namespace IXVEVO.CUE.TALSALIA.AssetManagement
{
	/// <summary>
	/// Serializable so the captured values can be saved apart from the catalog; the GPSPoint fields
	/// rely on GPSPoint and GPSValue being marked the same way.
	/// </summary>
	[Serializable]
	public class AssetData
	{
		private bool _Archive;
		private DateTime _EXIFDate;
		private GPSPoint _EXIFGPS;
		private DateTime _FileModTime;
		private int _FileSize;
		private GPSPoint _GPS;
		private int _GPSSource;
		private int _Height;
		private bool _Hidden;
		private int _ID;
		private string[] _Keywords;
		private int _OriginalID;
		private int _OriginalState;
		private string _Pathname;
		private bool _PhotographicOriginal;
		private DateTime _PresentationDateTime;
		private short _TimeSource;
		private int _Width;
		
		public AssetData( AssetInfoProxy assetInfo )
		{
			_Archive = assetInfo.Archive;
			_EXIFDate = assetInfo.EXIFDate;
			_EXIFGPS = assetInfo.EXIFGPS;
			_FileModTime = assetInfo.FileModTime;
			_FileSize = assetInfo.FileSize;
			_GPS = assetInfo.GPS;
			_GPSSource = assetInfo.GPSSource;
			_Height = assetInfo.Height;
			_Hidden = assetInfo.Hidden;
			_ID = assetInfo.ID;
			
			// Keywords are stored by title, not id, so they can be matched or recreated in a
			// different catalog later; a keyword list the catalog can't give is taken as none.
			_Keywords = new string[ assetInfo.Keywords == null ? 0 : assetInfo.Keywords.Length ];
			for( int i=0; i < _Keywords.Length; ++i )
				_Keywords[i] = assetInfo.Keywords[i].Title;
				
			_OriginalID = assetInfo.OriginalID;
			_OriginalState = assetInfo.OriginalState;
			_Pathname = assetInfo.Pathname;
			_PhotographicOriginal = assetInfo.PhotographicOriginal;
			_PresentationDateTime = assetInfo.PresentationDateTime;
			_TimeSource = assetInfo.TimeSource;
			_Width = assetInfo.Width;
		}
		
		public bool Archive { get { return _Archive; } }
		public DateTime EXIFDate { get { return _EXIFDate; } }
		public GPSPoint EXIFGPS { get { return _EXIFGPS; } }
		public DateTime FileModTime { get { return _FileModTime; } }
		public int FileSize { get { return _FileSize; } }
		public GPSPoint GPS { get { return _GPS; } }
		public int GPSSource { 	get { return _GPSSource; } }
		public int Height { get { return _Height; } }
		public bool Hidden { get { return _Hidden; } }
		public int ID { 	get { return _ID; } }
		public string[] Keywords { get { return _Keywords; } }
		public int OriginalID { get { return _OriginalID; } }
		public int OriginalState { get { return _OriginalState; } }
		/// <summary>
		/// Pathname is the only settable value, and it is the key both populate methods match on,
		/// so changing it changes which catalog entries they accept.
		/// </summary>
		public string Pathname { get { return _Pathname; } set { _Pathname = value; } }
		public bool PhotographicOriginal { get { return _PhotographicOriginal; } }
		public DateTime PresentationDateTime { get { return _PresentationDateTime; } }
		public short TimeSource { get { return _TimeSource; } }
		public int Width { get { return _Width; } }
		
		/// <summary>
		/// Finds the catalog entry whose path matches _Pathname ignoring case, adds an image entry
		/// if there is none, then populates it; returns false when no entry could be found or
		/// created.
		/// </summary>
		private bool xCreateAssetInfo()
		{
			bool success = false;
			ImageManagerProxy iMgr = ImageManagerProxy.Instance;
			string[] assetPaths = iMgr.AssetFullPathList;
			AssetInfoProxy asset = null;
			
			string pathToLook = _Pathname.ToLower();
			try {
				// Relies on AssetFullPathList and AllAssets sharing one order. The scan doesn't
				// stop at a match, so among case variants the last one wins; an exception here is
				// swallowed, and a null asset sends control to the create branch.
				for( int i=0; i < assetPaths.Length; ++i )
					if( assetPaths[i].ToLower() == pathToLook )
						asset = iMgr.AllAssets[i];
			} catch { }
			
			// A created entry is looked up by the pathname it was added with, so its saved values
			// are written as a found one's are.
			if( asset == null ) {
				// must create it first
				IXVEVO.CUE.hpodai.interop.IHPODAIAssetList hpodAssetList = new IXVEVO.CUE.hpodai.interop.HPODAIAssetListClass();
				hpodAssetList.AddStillAudio( IXVEVO.CUE.hpodai.interop.tagHPODAssetType.HPODAssetImage,
					_Pathname, _Pathname, "", "", true, "", true, "", 0, null, null, null, null );
				iMgr.AddAssets( hpodAssetList  );	// new asset added to db
				Trace( "Recovered asset doesn't exist in the db and needs to be created!" );
				// This second lookup matches case-sensitively; a result of -1 leaves asset null,
				// so success stays false.
				int created = Array.IndexOf( iMgr.AssetFullPathList, _Pathname );
				if( created >= 0 )
					asset = iMgr.AllAssets[created];
			}
			
			if( asset != null)
				success = PopulateAssetInfo( asset );
			iMgr.Close();
			return success;
		}
		
		private string Trace( string msg, params object[] things )
		{
			return IXVEVO.CUE.TALSALIA.Utilities.Utils.Trace( this, msg, things );
		}
		
		/// <summary>
		/// Writes the hidden flag, original id and photographic-original flag, then attaches each
		/// saved keyword title, reusing the first catalog keyword whose title matches ignoring case
		/// and creating one otherwise.
		/// </summary>
		public bool FinishPopulatingAssetInfo( AssetInfoProxy assetInfo )
		{
			if( assetInfo.Pathname.ToLower() == Pathname.ToLower() ) {
				
				assetInfo.Hidden = this._Hidden;
				assetInfo.OriginalID = this._OriginalID;
				assetInfo.PhotographicOriginal = this._PhotographicOriginal;
				
				// With no saved keywords the manager isn't fetched here, so Close is called only
				// when this block used it.
				if( _Keywords != null && _Keywords.Length > 0 ) {
					ImageManagerProxy iMgr = ImageManagerProxy.Instance;
					for( int i=0; i < _Keywords.Length; ++i ) {
						KeywordProxy keyword = null;
						foreach( KeywordProxy k in iMgr.Keywords )
							if( k.Title.ToLower() == _Keywords[i].ToLower() ) {
								keyword = k;
								break;
							}
						if( keyword == null )
							keyword = iMgr.CreateNewKeyword( _Keywords[i] );
						// operator+ adds the asset to the keyword's group and returns the same
						// proxy, so this reassignment leaves assetInfo unchanged.
						assetInfo += keyword;
					}
					iMgr.Close();
				}
				return true;
			}
			else
				return false;
		}
		
		/// <summary>
		/// GPS is copied only when the saved GPSSource is nonzero, so an asset with no known source
		/// keeps the catalog's value. On a match the result is FinishPopulatingAssetInfo's, which
		/// is true because it repeats the same pathname check.
		/// </summary>
		public bool PopulateAssetInfo( AssetInfoProxy assetInfo )
		{
			if( assetInfo.Pathname.ToLower() == Pathname.ToLower() ) {
				if( debugging )	Trace( "{0}", Pathname );
				assetInfo.Archive = Archive;
				assetInfo.FileModTime = _FileModTime;
				assetInfo.FileSize = _FileSize;
				if( _GPSSource != 0 ) {
					assetInfo.GPS = _GPS;
					if( debugging ) Trace( "Set Asset GPS to {0}", _GPS );
				}
				assetInfo.Height = _Height;
				assetInfo.Width = _Width;
				
				int compare = assetInfo.PresentationDateTime.CompareTo( _PresentationDateTime );
				// At most one date is written: the presentation date when it differs, otherwise
				// the EXIF date for an EXIF-timed asset. For example, equal presentation dates,
				// TimeSource IMS_EXIF and a different EXIF date write only the EXIF date.
				if( assetInfo.PresentationDateTime != _PresentationDateTime )
					assetInfo.PresentationDateTime = _PresentationDateTime;
				else if( assetInfo.TimeSource == Tags.IMS_EXIF && assetInfo.EXIFDate != _EXIFDate )
					assetInfo.EXIFDate = _EXIFDate;
				
				return FinishPopulatingAssetInfo( assetInfo );
			}
			else
				return false;
		}
	
		/// <summary>
		/// Returns the proxy CreateAssets made for these values, or null if the call threw; the
		/// error is traced and Close still runs.
		/// </summary>
		public AssetInfoProxy RestoreAssetToCatalog()
		{
			Trace( "Restoring {0}", Pathname );
			ImageManagerProxy iMgr = ImageManagerProxy.Instance;
			AssetInfoProxy newAssetInfo = null;
			try {
				// Both branches trace the same details; debugging changes only the wording.
				if( debugging )	Trace( "Restoring {0} GPS is {1}, GPSSource is {2}.", Pathname, GPS, GPSSource );
				else Trace( "(shh! Restoring {0} GPS is {1}, GPSSource is {2}.)", Pathname, GPS, GPSSource );
				
				AssetData[] assetData = new AssetData[] { this };
				AssetInfoProxy[] assetInfo = iMgr.CreateAssets( assetData );
				newAssetInfo = assetInfo[0];
				
			} catch (Exception e) {
				Trace( "Error Recovering asset data: {0}", e );
			}
			iMgr.Close();
			return newAssetInfo;
		}
		
		/// <summary>
		/// Read once when the type is initialized, so later changes to Utils.Debugging don't reach
		/// this class.
		/// </summary>
		private static bool debugging = IXVEVO.CUE.TALSALIA.Utilities.Utils.Debugging;
	}
}
