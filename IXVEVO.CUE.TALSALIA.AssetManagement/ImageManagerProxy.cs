/*
 * Wraps one image manager interop object behind a lazily created singleton and turns its list,
 * group, selection and search calls into arrays of AssetInfoProxy, KeywordProxy, GPSPoint and
 * plain values. A terminated flag tracks whether the interop object is initialized. The
 * constructor initializes it and Close and Dispose terminate it, while many getters call Init
 * first, so a closed instance starts again on the next such read. Getters that read the result set
 * clear its search first, which keeps the path list and the asset list aligned by index.
 * CreateAssets relies on that pairing to tell existing files from new ones, then catalogs the new
 * ones in one batch call.
 */
using System;
using System.Collections;
using System.Diagnostics;
using IXVEVO.CUE.ImageManager.Interop;
using IXVEVO.CUE.hpodai.interop;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.AssetManagement
{
	/// <summary>
	/// Summary description for ImageManagerProxy.
	/// </summary>
	public sealed class ImageManagerProxy : IDisposable
	{
		/// <summary>
		/// Built on the first GetInstance call and then reused; nothing resets it, so Close and
		/// Dispose only terminate the interop object and leave this instance in place.
		/// </summary>
		private static ImageManagerProxy theOneAndOnlyImageManagerProxyInstance = null;
		private ImageManagerProxy()
		{
			Init();
			Trace("{0}: I'm alive!",ToString());
		}
		/// <summary>
		/// Created with the instance; Init and Term start and stop it but never replace it, so the
		/// ImageManager property always returns this same object.
		/// </summary>
		private ImageMgrClass	imageManager = new ImageMgrClass();
		internal ImageMgrClass ImageManager
		{
			get
			{
				return(imageManager);
			}
		}
		/// <summary>
		/// Starts true so the constructor's Init call really initializes; Init and Term flip it so
		/// each makes its interop call only when the state changes, e.g. two Close calls in a row
		/// issue one Term.
		/// </summary>
		private bool	terminated			= true;
		private	void Init()
		{
			if (terminated)
			{
				imageManager.Init();
				terminated = false;
			}
		}
		private	void Term()
		{
			if (!terminated)
			{
				imageManager.Term();
				terminated = true;
			}
		}
		/// <summary>
		/// Close the Image Manager.
		/// </summary>
		public void Close()
		{
			Term();
		}
		public void ClearSelectionList()
		{
			imageManager.ClearSelectionList();
		}

		public void Dispose()
		{
			// Terminates as Close does, so a later Init re-initializes and a Close before it
			// doesn't terminate twice.
			Term();
			Trace("ImageManagerProxy.Dispose(): Terminated the imageManager.");
		}
		/// <summary>
		/// Passes this instance as the trace source, with msg used as a format string filled from
		/// things.
		/// </summary>
		private void Trace(string msg, params object[] things)
		{
			Utils.Trace(this,msg,things);
		}

		/// <summary>
		/// Get the Singleton.
		/// </summary>
		public static ImageManagerProxy GetInstance()
		{
			// Later calls return the same object even after Close, which is why the getters call
			// Init to restart the interop object.
			if (theOneAndOnlyImageManagerProxyInstance==null)
				theOneAndOnlyImageManagerProxyInstance = new ImageManagerProxy();
			return(theOneAndOnlyImageManagerProxyInstance);
		}

		/// <summary>
		/// Just another way to reach the singleton.
		/// </summary>
		public static ImageManagerProxy Instance
		{
			get
			{
				return(GetInstance());
			}
		}
		#region private image ID list getters

		/// <summary>
		/// Returns null when the call throws, returns null, or returns something other than an
		/// int[]; callers treat null as no assets.
		/// </summary>
		private int[] GetAllImageIds()
		{
			Init();
			int[]			rList	= null;
			
			try
			{
				object			list	= imageManager.GetList(Constants.IFLD_SELECTION_ID,Constants.LSTO_RESULT_SET);
				if (list==null)
				{
					Trace("GetAllImageIds(): The list returned was null.");
				}
				else
				{
					rList	=  list as int[];
				}
			}
			catch(Exception ex)
			{
				Trace("GetAllImageIds() exception: {0}",ex.Message);
			}
			return(rList);
		}

		/// <summary>
		/// Same null rules as GetAllImageIds, but reads the result set in display order.
		/// </summary>
		private int[] GetDisplayImageIds()
		{
			Init();
			int[]			rList	= null;
			
			try
			{
				object			list	= imageManager.GetList(Constants.IFLD_SELECTION_ID,Constants.LSTO_DISPLAY_ORDER);
				if (list==null)
				{
					Trace("The list returned was null.");
				}
				else
				{
					rList	=  list as int[];
				}
			}
			catch(Exception ex)
			{
				Trace("Exception: {0}",ex.Message);
			}
			return(rList);

		}

		/// <summary>
		/// Reads the manager's selection list instead of a field list; null on failure as above.
		/// </summary>
		private int[] GetSelectedIds()
		{
			Init();
			int[]			rList	= null;
			
			try
			{
				object	list		= imageManager.GetSelectionList();
				if (list==null)
				{
					Trace("GetSelectedIds(): The list returned was null.");
				}
				else
				{
					rList	=  list as int[];
				}
			}
			catch(Exception ex)
			{
				Trace("GetSelectedIds() exception: {0}",ex.Message);
			}
			return(rList);

		}
		#endregion // private image ID list getters
		#region GPS methods and properties

		public short[] AllGpsSources
		{
			get
			{
				Init();
				ClearQueries();
				short[]				rList		= null;

				try
				{
					// The direct cast throws on a non-short[] result, which the catch turns into a
					// null return; a null list also comes back as null.
					rList	= (short[]) imageManager.GetList(Constants.IFLD_GPS_SOURCE,Constants.IFLD_GPS);
				}
				catch(Exception ex)
				{
					Trace("GetAllGpsSources() exception: {0}",ex.Message);
				}
				return(rList);
			}
		}

		public GPSPoint[] AllGps
		{
			get
			{
				Init();
				ClearQueries();
				GPSPoint[]			rList		= null;
				ulong[]				gpSets		= null;
				try
				{
					int				i			= 0;
					// A null list makes gpSets.Length throw, so the catch returns null; if one
					// GPSPoint constructor throws, rList is already allocated and comes back with
					// the remaining slots null.
					gpSets = (ulong[])imageManager.GetList(Constants.IFLD_GPS,Constants.IFLD_GPS);
					rList = new GPSPoint[gpSets.Length];
					foreach (ulong gps in gpSets)
					{
						rList[i] = new GPSPoint(gps);
						i++;
					}
				}
				catch(Exception ex)
				{
					Trace("GetAllGps() exception: {0}",ex.Message);
				}
				return(rList);
			}
		}
		#endregion // GPS methods and properties
		#region AssetInfo properties

		public AssetInfoProxy[] SelectedAssets
		{
			get
			{
				Init();
				int[]				ids = GetSelectedIds();
				// Starts empty so a null or empty selection yields a zero-length array, never
				// null; otherwise each selected ID becomes one AssetInfoProxy in list order.
				AssetInfoProxy[]	rv	= new AssetInfoProxy[0];
				if ((ids!=null) && (ids.Length>0))
					rv = new AssetInfoProxy[ids.Length];
				for (int i=0;i<rv.Length;i++)
					rv[i] = new AssetInfoProxy(ids[i]);
				return(rv);
			}
		}

		/// <summary>
		/// Drops the search held on the result set before a result-set read, so AllAssets,
		/// AssetFullPathList, AllFileSizes and AllArchives read it in the same state and their
		/// arrays line up by index.
		/// </summary>
		private void ClearQueries()
		{
			imageManager.ClearSearch(Constants.LSTO_RESULT_SET);
		}
		public AssetInfoProxy[] AllAssets
		{
			get
			{
				Init();
				ClearQueries();
				int[]		ids = GetAllImageIds();
					
				// Null and empty both come back as a zero-length array, never null.
				if ((ids!=null) && (ids.Length>0))
				{
					AssetInfoProxy[]	assets = new AssetInfoProxy[ids.Length];
					for (int i=0;i<ids.Length;i++)
						assets[i] = new AssetInfoProxy(ids[i]);

					return(assets);
				}
				return(new AssetInfoProxy[0]);
			}
		}
		public AssetInfoProxy[] DisplayAssets
		{
			get
			{
				Init();
				int[]		ids	= GetDisplayImageIds();

				// As with AllAssets, a failed list call gives an empty array.
				AssetInfoProxy[]	assets = new AssetInfoProxy[(ids==null)?0:ids.Length];
				for (int i=0;i<assets.Length;i++)
					assets[i] = new AssetInfoProxy(ids[i]);

				return(assets);
			}
		}
		#endregion // AssetInfo properties
		#region Keyword Management
		/// <summary>
		/// The suite's keywords (Item Groups).
		/// </summary>
		public KeywordProxy[] Keywords
		{
			get
			{
				KeywordProxy[]	rList = null;
				try
				{
					// Group IDs arrive as shorts and are widened to int for KeywordProxy; a null
					// or non-short[] result, or a thrown call, leaves the return null rather than
					// empty.
					short[]	ids = imageManager.GetGroupList(Constants.IFLD_ITEM_GROUP) as short[];
					if (ids==null)
					{
						Trace("imageManager.GetGroupList() returned a null set.");
					}
					else
					{
						rList = new KeywordProxy[ids.Length];
						Trace("imageManager.GetGroupList() returned a list of {0} keywords.",ids.Length);
						for (int j=0;j<ids.Length;j++)
							rList[j] = new KeywordProxy((int)ids[j]);
					}
				}
				catch(Exception ex)
				{
					Trace("Failed to get keywords!  {0}",ex.Message);
				}
				return(rList);
			}
		}
		/// <summary>
		/// Create a new Keyword.
		/// </summary>
		public KeywordProxy CreateNewKeyword(string title)
		{
			KeywordProxy	keyword = null;
			try
			{
				// If setting the title fails, the new group is deleted so no untitled keyword is
				// left, and the error is traced here and again by the outer catch before it
				// reaches the caller.
				keyword = new KeywordProxy((int)imageManager.CreateGroup(Constants.IFLD_ITEM_GROUP));
				try
				{
					// The Title setter traces and rethrows its failures, which this inner catch
					// takes.
					keyword.Title = title;
				}
				catch(Exception ex)
				{
					Trace("Created a keyword, but couldn't set its title to '{0}' : {1}",title,ex);
					imageManager.DeleteGroup(Constants.IFLD_ITEM_GROUP,(short)keyword.ID);
					throw ex;
				}
			}
			catch(Exception ex)
			{
				Trace("Failed to Create the keyword '{0}': {1}",title,ex);
				throw ex;
			}
			return(keyword);
		}
		/// <summary>
		/// Delete the keyword from the db.
		/// </summary>
		public void DeleteKeyword(KeywordProxy keyword)
		{
			int ID = keyword.ID;
			try
			{
				// The ID is narrowed to short as in every group call in this class; any failure is
				// traced with the ID and rethrown.
				imageManager.DeleteGroup(Constants.IFLD_ITEM_GROUP,(short)keyword.ID);
			}
			catch (Exception ex)
			{
				Trace("Failed to delete keyword {0}: {1}",ID,ex);
				throw ex;
			}
		} // DeleteKeyword
		#endregion
		#region asset selection methods
		public void SelectAsset(AssetInfoProxy asset)
		{
			imageManager.SetImageSelection(Tags.IM_ADD,asset.ID);
		}
		public void UnselectAsset(AssetInfoProxy asset)
		{
			imageManager.SetImageSelection(Tags.IM_DELETE,asset.ID);
		}
		#endregion // asset selection methods

		#region search methods
		public void AddToSearch(KeywordProxy keyword)
		{
			// Adds one more keyword to the group search; KeywordSearchOperator sets the operator
			// this search uses, and ClearKeywordSearch empties it.
			imageManager.SetSearchGroup(Constants.IFLD_ITEM_GROUP,(short)keyword.ID);
		}

		public void SearchByPlace(GPSPoint topLeft, GPSPoint bottomRight)
		{
			// The GPS-source condition set by SearchByNoPlace is cleared first so it is not left
			// in force next to the range; the range holds the two corners' raw values, top-left
			// first.
			imageManager.ClearSearch(Constants.IFLD_GPS_SOURCE);
			ulong[] range = new ulong[2]{topLeft.RawValue,bottomRight.RawValue};
			imageManager.SetSearchRange(Constants.IFLD_GPS,range);
		}
		public void SearchByNoPlace()
		{
			imageManager.ClearSearch(Constants.IFLD_GPS);
			// Drops any GPS range and instead matches a GPS source value of 0.
			imageManager.SetSearchValue(Constants.IFLD_GPS_SOURCE,0);
		}
		public void ClearPlaceSearch()
		{
			imageManager.ClearSearch(Constants.IFLD_GPS);
			imageManager.ClearSearch(Constants.IFLD_GPS_SOURCE);
		}
		public void ClearKeywordSearch()
		{
			imageManager.ClearSearchGroup(Constants.IFLD_ITEM_GROUP);
		}

		public string KeywordSearchOperator
		{
			set
			{
				// Case-insensitive: "AND" or "and" sends 1, any other string such as "or" sends 0;
				// a null value throws at ToLower.
				imageManager.SetSearchGroupOperator(Constants.IFLD_ITEM_GROUP,(short)((value.ToLower()=="and")?1:0));
			}
		}
		#endregion // search methods

		#region interop worker property wrappers
		public string[] AssetFullPathList
		{
			get
			{
				// The query is cleared so the paths stay in the same order as AllAssets.
				ClearQueries();
				// The direct cast throws if the manager returns another type; a null result comes
				// back as null.
				return((string[])imageManager.GetList(Constants.IFLD_PATHNAME,Constants.LSTO_RESULT_SET));
			}
		}
		
		public IHPODAIAssetList SelectedCollection
		{
			get
			{
				// as gives null if the returned collection does not implement IHPODAIAssetList.
				return(imageManager.GetCollection(Tags.TagSelected) as IHPODAIAssetList);
			}
		}
		public IHPODAIAssetList AllCollection
		{
			get
			{
				return(imageManager.GetCollection(Constants.LSTO_RESULT_SET) as IHPODAIAssetList);
			}
		}
		public int[] AllFileSizes
		{
			get
			{
				ClearQueries();
				return(imageManager.GetList(Constants.IFLD_FILE_SIZE,Constants.LSTO_RESULT_SET) as int[]);
			}
		}
		public bool[] AllArchives
		{
			get
			{
				bool[]	rv	= null;
				try
				{
					ClearQueries();
					// Only a flag of 1 means true, e.g. {1,0,2} becomes {true,false,false}; a null
					// list gives an empty array, but a thrown call leaves the return null.
					short[]	archiveList = imageManager.GetList(Constants.IFLD_ARCHIVE,Constants.LSTO_RESULT_SET) as short[];
					if (archiveList==null)
					{
						rv = new bool[0];
						Trace("Archive list is empty!");
					}
					else
					{
						rv = new bool[archiveList.Length];
						for (int i=0;i<archiveList.Length;i++)
							rv[i] = archiveList[i]==1;
					}
				}
				catch(Exception ex)
				{
					Trace("Bronk!  Failed to get the archive list!  {0}",ex);
				}
				return(rv);
			}
		}

		public void SetGpsForCurrentSelection(GPSPoint location)
		{
			// Writes the point's raw value into the GPS field of every image in the current
			// selection.
			imageManager.SetImageDataOnSelections(Constants.IFLD_GPS,location.RawValue);
		}

		public IHPODAIAssetList GetCollection(AssetInfoProxy[] assets)
		{
			int[]	ids = new int[assets.Length];
			// The ID array keeps the order of assets.
			for (int i=0;i<assets.Length;i++)
				ids[i] = assets[i].ID;
			return(imageManager.GetCollectionFromList(ids) as IHPODAIAssetList);
		}
		public void AddAssets(IHPODAIAssetList assetList)
		{
			try
			{
				imageManager.UpdateCatalog(1,assetList);
			}
			catch(Exception ex)
			{
				Trace("Failed to add asset list: {0}",ex);
				// throw; rethrows with the original stack after tracing.
				throw;
			}
		}
		public AssetInfoProxy[] CreateAssets(AssetData[] assetData)
		{
			// we need to know which assets don't already exist...
			Hashtable		ht				= new Hashtable();
			// Path i and asset i describe the same image only because both reads clear the
			// result-set search first; keys are lower-cased so lookups ignore case.
			string[]		existingPaths	= AssetFullPathList;
			AssetInfoProxy[]existingInfo	= AllAssets;
			int				i				= 0;
			for (i=0;i<existingPaths.Length;i++)
			{
				ht[existingPaths[i].ToLower()] = existingInfo[i]; // we just need to know if it is there.  later we'll need the asset info, though.
			}
			// we must not create existing assets the bad way!
			// filter out the new assets
			ArrayList		shinyNew		= new ArrayList();
			ArrayList		alreadyExists	= new ArrayList();
			// With "a.jpg" already cataloged, input "A.JPG" goes to alreadyExists and "b.jpg" to
			// shinyNew; only shinyNew is cataloged below.
			foreach (AssetData ad in assetData)
			{
				if (ht.Contains(ad.Pathname.ToLower()))
				{
					alreadyExists.Add(ad);
				}
				else
				{
					shinyNew.Add(ad);
				}
			}
			int				howMany			= shinyNew.Count;
			AssetData[]		needsCataloging	= shinyNew.ToArray(typeof(AssetData)) as AssetData[];

			// set up the data arrays:
			string[]		paths			= new string[howMany];
			DateTime[]		fileModDates	= new DateTime[howMany];
			int[]			fileSizes		= new int[howMany];
			DateTime[]		imageDates		= new DateTime[howMany];
			short[]			timeSources		= new short[howMany];
			
			int[]			widths			= new int[howMany];
			int[]			heights			= new int[howMany];
			short[]			archives		= new short[howMany];
			ulong[]			gpsCoords		= new ulong[howMany];
			short[]			gpsSources		= new short[howMany];

			bool			verbose			= Utils.Verbose;

			for (i=0;i<howMany;i++)
			{
				paths[i]				= needsCataloging[i].Pathname;
				fileModDates[i]			= needsCataloging[i].FileModTime;
				fileSizes[i]			= needsCataloging[i].FileSize;
				imageDates[i]			= needsCataloging[i].PresentationDateTime;
				timeSources[i]			= needsCataloging[i].TimeSource;
				widths[i]				= needsCataloging[i].Width;
				heights[i]				= needsCataloging[i].Height;
				archives[i]				= (short)(needsCataloging[i].Archive?1:0);
				gpsCoords[i]			= needsCataloging[i].GPS.RawValue;
				if (verbose) Trace("Recovering GPS Point: {0}",needsCataloging[i].GPS);
				gpsSources[i]			= (short)needsCataloging[i].GPSSource;
			}

			// Fill the lists:
			imageManager.ImageDescriptionList(0,null);
			imageManager.ImageDescriptionList(Constants.IFLD_PATHNAME,paths);
			imageManager.ImageDescriptionList(Tags.TagFileModTime,fileModDates);
			imageManager.ImageDescriptionList(Constants.IFLD_FILE_SIZE,fileSizes);
			imageManager.ImageDescriptionList(Tags.TagDateTime,imageDates);
			imageManager.ImageDescriptionList(Tags.TagTimeSource,timeSources);
			imageManager.ImageDescriptionList(Tags.TagWidth,widths);
			imageManager.ImageDescriptionList(Tags.TagHeight,heights);
			imageManager.ImageDescriptionList(Constants.IFLD_ARCHIVE,archives);
			imageManager.ImageDescriptionList(Constants.IFLD_GPS,gpsCoords);
			imageManager.ImageDescriptionList(Constants.IFLD_GPS_SOURCE,gpsSources);

			// now make a result set with those image collections
			int[]			list	= null;
			try
			{
				// udo is passed as 1; a failure is traced and leaves list null, so no new asset is
				// added to ht.
				short			udo		= 1;
				object			someList;
				imageManager.CreateCatalogImagesFromLists(
					udo,	// synchronous argument wants a pointer
					out someList);// synchronous argument wants a pointer
				list = someList as int[];
			}
			catch(Exception ex)
			{
				Trace("CreateCatalogImagesFromLists: {0}",ex);
			}
			if (list!=null)
			{
				// add it to the hash table
				for (i=0;i<list.Length;i++)
				{
					AssetInfoProxy	ai	= new AssetInfoProxy(list[i]);
					// New assets are keyed by the pathname the manager reports back, lower-cased
					// like the existing keys.
					ht[ai.Pathname.ToLower()] = ai;
				}
			}
			// The result matches assetData in length and order, and an entry is null when its path
			// is not in ht, such as a new asset after a failed catalog call. New assets go to
			// FinishPopulatingAssetInfo and existing ones to PopulateAssetInfo, chosen by
			// ArrayList.Contains on the same objects; a failure is traced and the loop goes on.
			AssetInfoProxy[]	assets	= new AssetInfoProxy[assetData.Length];
			for (i=0;i<assetData.Length;i++)
			{
				try
				{
					assets[i] = ht[assetData[i].Pathname.ToLower()] as AssetInfoProxy;
					if (shinyNew.Contains(assetData[i]))
					{
						assetData[i].FinishPopulatingAssetInfo(assets[i]);
					}
					else
					{
						assetData[i].PopulateAssetInfo(assets[i]);
					}
				}
				catch(Exception ex)
				{
					Trace("Failed to populate an asset: {0}",ex);
				}
			}
			return(assets);
		}
		#endregion // interop worker property wrappers
	}
}
