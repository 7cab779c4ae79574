namespace IXVEVO.CUE.TALSALIA.AssetManagement
{
	public sealed class Tags
	{
		/* Taken from data/PV_Tags.h in Photovue.
	 	 * 
		 * The names have been adjusted to eliminate the PV_ prefix,
		 * and otherwise follow the C# conventions.
		 */
		#region Tag values
	
		// Integer tag values returned from Get*Tags routines, driver
		// for APIs to get/set Image/Group/Album info
		public const int TagNone = 0;			// indicates no value
		/// <summary>
		/// 0 to 2 are selectors rather than fields; image fields start at 101.
		/// </summary>
		public const int TagAll = 1;			// indicates all values
		public const int TagSelected = 2;		// indicates all selected values
	
		public const int TagImageID = 101;		// unique ID in product catalog
		public const int TagOriginalState = 102;// type of image (original, dup, edited, etc)
		public const int TagHidden = 103;		// flag indicating image hidden
		public const int TagOriginalID = 104;	// ID (non unique) of original image
		public const int TagArchive = 105;  	// archive bit (flag used in backup systems)
		
		// should only be used by internal Photovue functions
		public const int TagPhotographicOriginal = 106; // PV_TRUE if photographic original
		public const int TagDuplicate = 107;	// Internal True/False flag to indicate whether or not to create a duplicate upon subsequent operations; obsolete
		
		public const int TagPathname = 111;		// pathname of original image
		public const int TagFilename = 112;		// filename of image
		public const int TagFileSize = 113;		// size of original file in bytes
		public const int TagFileModTime = 114;	// last modification of original file
		public const int TagFolder = 115;		// folder of original image
		public const int TagFolderTree = 116;	// folder and children of original image
		
		public const int TagDateTime = 121;		// Time of photo
		public const int TagTimeOffset = 122;	// time offset from photo to UTC time
		public const int TagTimeSource = 123;	// Time source
		public const int TagTouchedDate = 124;	// date (time?) last modified by user
		
		public const int TagGPS = 131;			// GPS coordinates
		public const int TagGPSSource = 132;	// GPS Source
		
		public const int TagWidth = 141;		// width of the image in pixels
		public const int TagHeight = 142;		// height of the image in pixels
		
		public const int TagEXIFDate = 161;		// Date object created at time of capture
		public const int TagEXIFGPS = 162;		// GPS coordinates (in case EXIF info gets hosed for GPS or datetime)
		
		/// <summary>
		/// 2xx tags describe an image within an album, not the image alone.
		/// </summary>
		public const int TagAlbumOrder = 201;	// image nth in album, starting with 1
		public const int TagAlbumCaption = 202;	// caption associated with an image in thin album
		
		//---added for PhotoSmart 1.2, now can query for tag info ---//
		//---on about 300 tags :-) For other groups, refer to the association---//
		//---tables that relate them to images---//
		
		// Integer tag values for group queries
		// subsequent tag values refer to values for the album.
		public const int GroupTagAlbum = 1101;
		public const int GroupTagCD = 1102;
		public const int GroupTagRollOfFilm = 1103;
		public const int GroupTagKeyword = 1104;
		public const int GroupTagPerson = 1105;
		public const int GroupTagAction = 1106;
		
		// Integer tag values for album queries
		public const int AlbumTagTitle = 1111;
		public const int AlbumTagDescription = 1112;
		public const int AlbumTagMPVFile = 1113;
		public const int AlbumTagCoverImageID = 1114;		// relates to ID field  in image in BUG 20
		public const int AlbumTagMPVFileModDate = 1115;
		public const int AlbumTagType = 1116;

		// Integer tag values for rolls-of-films queries
		public const int RollTagDateID = 1121;
		public const int RollTagDescription = 1122;

		// Integer tag values for CD queries
		public const int CDTagAsciiLabel = 1131;
		public const int CDTagCDLabel = 1132;
		public const int CDTagCoverImageID = 1133;

		// Integer tag values for Keyword queries
		public const int KeywordTagTitle = 1141;
		public const int KeywordTagDescription = 1142;
		public const int KeywordTagParentID = 1143;
		public const int KeywordTagIcon = 1144;

		// Integer tag values for Person queries
		public const int PersonTagTitle = 1151;
		public const int PersonTagDescription = 1152;
		public const int PersonTagParentID = 1153;
		public const int PersonTagIcon = 1154;
		
		#endregion
				
		// Operations on image/group tag
		public const int IM_ADD = 1;		/* add item / to use with SetImageGroup(),
											   SetPersonInfo(), SetKeyword() */
		public const int IM_DELETE = 2;		/* delete item / to use with SetImageGroup(),
		 									   SetPersonInfo(), SetKeyword() */
		public const int IM_MODIFY = 3;		/* modify item */
		public const int IM_MERGE = 4;		/* merge image/group info */
		public const int IM_MOVE = 5;		// move image/roll of filma
	
		// Time source
		public const int IMS_NONE = 0;		// Time Source is not known
		public const int IMS_FILESYSTEM = 1;// Time Source is from the image file system
		public const int IMS_USER = 2;		/* Time Source defined/overridden by the user
						   					   overrides IMS_FILESYSTEM and IMS_EXIF */
		public const int IMS_EXIF = 3;			// Time Source is from the EXIF data in the image
		
		// Image relation tags (for thumbnail placemat in full screen mode)
		public const int IMR_NONE = 0;		// undefined
		public const int IMR_ORIGINAL = 1;	// parent image
		public const int IMR_DUPLICATE = 2;	// a (1-time use) copy
		public const int IMR_EDIT = 3;		// an edit of the original

		// Image sorting tags (for thumbnail sorting in Full Screen mode)		
		public const int IMSRT_DATE = 0;	// date sort mode
		public const int IMSRT_FILENAME = 1;// filename sort mode
		public const int IMSRT_ALBUM = 2;	// album sort mode

		// Constraint vector state
		public const int CV_LIVE = 1;		// changes immediately affect current images
		public const int CV_BACKGROUND = 2;	// changes to list must be committed

		// Album types
		public const int ALBUM_USER = 1;
		public const int ALBUM_CAMERA = 2;
		public const int ALBUM_SCANNER = 3;
		// .. as defined by the enum ALBUM_TYPE in imagemanager.h
		
		// Managed Folder types
		public const int MANAGED_FOLDER = 1;	// The folder is managed
		public const int MANAGED_FOLDER_TREE = 2; // The folder and its sub folders are managed
		public const int UNMANAGED_FOLDER = 3;	// The folder is not managed
		public const int EXCLUDED_FOLDER = 4;	// The folder is not managed, and it's sub doesn't allow to manage it
		// .. as defined by the enum ManagedFolderType in imagemanager.h
		public const int FOLDER_TO_UPDATE = 5;	// Update the specified folder
		public const int FOLDER_TREE_TO_UPDATE = 6; // Update the specified folder and it's folder tree
	}
}
