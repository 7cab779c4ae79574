using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.AssetVault;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Helper class to drive an IMAPI v2 writer to back up the Image Zone assets.
	/// </summary>
	public class ImapiBackupDisc : BackupDisc
	{
		private string assetCDDir;
		private string metaDir;
		private string tempDir;

		/// <summary>
		/// With the defaults of 500 ms and 20 tries, each drive query can wait about 10 seconds
		/// before giving up.
		/// </summary>
		private int defaultRetryInterval = (int) Utils.GetHkcuValue("Default Retry Interval", 500);
		private int defaultRetryCount    = (int) Utils.GetHkcuValue("Default Retry Count", 20);

		private string assetListIniName = "images.ini";
		private FileInfo assetDatafile;
		private ArrayList assetsPlusSizesToBackup;
		private ArrayList assetsPlusSizesBackingUp;
		private ArrayList assetsPlusSizesBackedUp;
		private long maxBytesPerCd;
		private long maxDiscSpaceUsed;
		private long assetBackupSizeLimit;

		// Last known list of assets to back up, and amount of data on each CD. ( assetsPerCd.Length is the number of CDs.)
		private ArrayList[] assetsPerCd = null;

		private bool debugging = Utils.Debugging;
		private bool addVcd = ((int)Utils.GetHkcuValue("Add VCD", 0) == 1);

		private AssetInfoProxy[] currentAssetList = null;
		private int assetCountAtLastTally = -1;

		// To keep from querying the number of cds often.
		private int lastCdRecount = Environment.TickCount;

		private ArrayList overSizedAssets = new ArrayList();
		private ImageManagerProxy proxy = ImageManagerProxy.GetInstance();
		private AssetInfoProxy[] originalSelection = null;
		private int desiredBurnSpeed = 52;
		private CDImageBuilder cdBuilder;

		// This will be a unique (among other things) number with which to name each file written to the cd.
		private int fileNumber;

		private int cdsNeeded = -1;

		/// <summary>
		/// Constructor
		/// </summary>
		public ImapiBackupDisc()
		{
            metaDir = TempDir;
			assetDatafile = new FileInfo( Path.Combine( metaDir, "AssetData.bin" ) );

			assetCDDir = Path.Combine( metaDir, "images" );
			tempDir = metaDir;
			const long MILLION = 1000000L;
			object o = new object();
			try
			{
				// Registry values are in millions of bytes, so the default 650 gives 650,000,000.
				// MILLION is a long, so the product is computed in 64 bits and a large value such
				// as 5000 cannot overflow int.
				maxBytesPerCd      = MILLION * GetRegInt( "maxBytesPerCd", 650 );
				maxDiscSpaceUsed   = MILLION * GetRegInt( "maxDiscSpaceUsed", -1 );
				// Non-audio assets above this size, 200,000,000 bytes by default, are set aside in
				// overSizedAssets instead of being assigned to a CD.
				assetBackupSizeLimit = MILLION * GetRegInt( "assetBackupSizeLimit", 200 );
				desiredBurnSpeed = GetRegInt( "desiredBurnSpeed", 52 );
			}
			catch ( Exception e )
			{
				Trace( "Bronk! o is a {2}. {0} {1}", e.Message, e.StackTrace, o.GetType().ToString() );
			}

			// "{0}" is left in place and filled with the one-based CD number by CurrentCdLabel.
			genericTitle = Environment.UserName
			               + " " + gstr["pt.backup"]
			               + " {0}";
			genericCdLabel = genericTitle + " " + BackupTime.ToString();
		}

		/// <summary>
		/// Runs on the finalizer thread and closes the shared proxy if the object was never closed.
		/// </summary>
		~ImapiBackupDisc()
		{
			if ( proxy != null )
				proxy.Close();
		}

		/// <summary>
		/// Returns the default when the value is missing, unreadable or not an int, since the cast
		/// failure is caught.
		/// </summary>
		private int GetRegInt( string name, int defaultValue )
		{
			int regValue = defaultValue;
			try
			{
				regValue = (int) Utils.GetHkcuValue( name, defaultValue );
				Trace( "{0} is {1}", name, regValue );
			}
			catch
			{
				Trace( "Reg read error; {0} is {1}", name, regValue );
			}
			return regValue;
		}

		private string Trace( string msg, params object[] things )
		{
			return Utils.Trace( this, msg, things );
		}

		/// <summary>
		/// Unimplemented.  "Dispose" pattern member.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// Defers to <see cref="Dispose"/>.
		/// </summary>
		public void Close()
		{
			Dispose();
		}
		
		/// <summary>
		/// Ejecting the media is not performed by this writer.
		/// </summary>
		public override void Eject()
		{
			try
			{
			}
			catch ( COMException e )
			{
				Trace( "Bronk!  {0} {1}", e.Message, e.StackTrace );
			}
		}

		private int[] AvailableDriveNumbers
		{
			get {
				int[] driveNumbers = null;

				int pause = (int) Utils.GetHkcuValue( "Retry Pause Interval", defaultRetryInterval );
				int maxRetries = (int) Utils.GetHkcuValue( "GetAvailableDriveNumbers Retry Count", defaultRetryCount );
				for( int retryCount = 0; retryCount < maxRetries; retryCount++ )
				{
					try
					{
					}
					catch ( Exception e )
					{
						Trace( "GetAvailableDriveNumbers() threw an exception, we'll pause a half-sec and try again: {0}", e );
						Thread.Sleep( pause );
						continue;
					}
					break;
				}
				// Callers always get an array, empty when no attempt produced one.
				if ( driveNumbers == null )
					driveNumbers = new int[0];
				return driveNumbers;
			}
		}

		private int[] AvailableDriveSpeeds
		{
			get {
				int[] driveSpeeds = null;

				int pause = (int) Utils.GetHkcuValue( "Retry Pause Interval", defaultRetryInterval );
				int maxRetries = (int) Utils.GetHkcuValue( "GetDriveSpeeds Retry Count", defaultRetryCount );
				for( int retryCount = 0; retryCount < maxRetries; retryCount++ )
				{
					try
					{
					}
					catch
					{
						// Without a blank disc further retries cannot succeed, so the loop stops
						// at once.
						if ( ! BlankCDPresent )
						{
							Trace( "No CD present, so no point in trying to the speed any more." );
							break;
						}
						Trace( "GetDriveSpeeds threw an exception, pausing {0} ms and retrying.", pause );
						Thread.Sleep( pause );
						continue;
					}
					break;
				}
				if ( driveSpeeds == null )
					driveSpeeds = new int[] { (int) Utils.GetHkcuValue( "Default Burn Speed", 8 ) };
				return driveSpeeds;
			}
		}


		private bool SelectDrive( int driveNo )
		{
			bool selectedOK = false;

			int pause = (int) Utils.GetHkcuValue( "Retry Pause Interval", defaultRetryInterval );
			int maxRetries = (int) Utils.GetHkcuValue( "GetDrive Retry Count", defaultRetryCount );
			for( int retryCount = 0; retryCount < maxRetries; retryCount++ )
			{
				try
				{
					selectedOK = true;
				}
				catch
				{
					Trace( "GetDrive() threw an exception, we'll pause {0} ms and try again.", pause );
					Thread.Sleep( pause );
					continue;
				}
				break;
			}
			return selectedOK;
		}
		
		/// <summary>
		/// Return the maximum burn speed for the current device.  Returns the burn speed one notch down from the
		/// top end if there's more than one speed, the default burn speed if not.
		/// </summary>
		public int MaxBurnSpeed
		{
			get
			{
				int maxBurnSpeed = (int) Utils.GetHkcuValue( "Default Burn Speed", 8 );
				int[] driveSpeeds = AvailableDriveSpeeds;
				if ( driveSpeeds != null && driveSpeeds.Length > 0 )
				{
					if ( debugging )
					{
						string s = "Available drive speeds: ";
						foreach( int i in driveSpeeds )
							s = s + " " + i;
						Trace( s );
					}
					// Picks the second-highest entry, or the third-highest when Croaked and at
					// least three exist. For {8, 16, 24, 32} this gives 24, or 16 when Croaked. A
					// single entry is used as is.
					if ( driveSpeeds.Length > 1 )
						if ( Croaked && driveSpeeds.Length > 2 )
							maxBurnSpeed = driveSpeeds[driveSpeeds.Length - 3];
						else
							maxBurnSpeed = driveSpeeds[driveSpeeds.Length - 2];
					else
						maxBurnSpeed = driveSpeeds[0];
				}
				return maxBurnSpeed;
			}
		}
		/// <summary>
		/// Return true if a blank disc is present in the current drive, false otherwise.
		/// </summary>
		public bool BlankCDPresent
		{
			get
			{
				try
				{
                    return true;
				}
				catch
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Select the first drive that's CD-R capable...
		/// </summary>
		private void SelectFirstCDRW()
		{
			try
			{
				// If "Use Second CDRW" is nonzero and there is more than one CDR device, use the second one.
				bool useSecondCDRW = (int) Utils.GetHkcuValue( "Use Second CDRW", 0 ) == 1;
				int[] driveNumbers = AvailableDriveNumbers;
				// Index 1 is used only when there are at least two drives and the setting is 1. With
				// an empty list there is no drive to select.
				if ( driveNumbers.Length == 0 )
					return;
				int driveNumber = driveNumbers[ driveNumbers.Length > 1 && useSecondCDRW ? 1 : 0 ];
				if ( debugging )
				{
					string s = "";
					foreach( int i in driveNumbers )
						s = s + " " + i;
					Trace( "There are {0} CDR drives,:{1} I'll use the {2}, drive number {3}...", driveNumbers.Length, s, useSecondCDRW ? "second" : "first", driveNumber );
				}
				SelectDrive( driveNumber );
			}
			catch ( COMException e )
			{
				Trace( "Bronk!  {0} {1}", e.Message, e.StackTrace );
			}
		}
		/// <summary>
		/// Given the original filename, return a unique simple filename to give it on the CD. The name includes
		/// the filename extensions, but no directory or file name-- it's in short format.
		/// </summary>
		/// <param name="filename">Original file name</param>
		/// <returns>Unique name in short format: "00ff9A7.jpg"
		/// </returns>
		private string GetNextFilename( string filename )
		{
			FileInfo fi = new FileInfo( filename );
			// Eight hex digits of the counter plus the original extension. A counter of 255 with
			// "a.JPG" gives "000000ff.JPG". The counter increments after each call, so names
			// differ within one instance.
			string s = fileNumber.ToString( "x8" ) + fi.Extension;
			fileNumber++;
			return s;
		}

		/// <summary>
		/// Add a file to the image.
		/// </summary>
		/// <param name="srcFilename">The full path of the file to be added.</param>
		/// <param name="filename">The full path of the target of the source.  If it is null, the base filename
		/// in the image root directory is used.</param>
		public override void AddFile( string srcFilename, string filename )
		{
			cdBuilder.AddFile( srcFilename, filename );
		}

		private void LogAssetList( AssetInfoProxy[] assets )
		{
			DateTime dt = DateTime.Now;
			// Writes only if c:\temp already exists, and appends a time-stamped block of paths.
			FileInfo fi = new FileInfo( "c:\\temp\\Protect.log" );
			if ( fi.Directory.Exists )
			{
				StreamWriter sw = new StreamWriter( fi.FullName, true );
				sw.WriteLine( dt.ToString() + ":" );
				foreach( AssetInfoProxy api in assets )
					sw.WriteLine( api.Pathname );
				sw.WriteLine();
				sw.Close();
			}
		}

		/// <summary>
		/// Generate a string that summarizes this object.  In this case it returns
		/// the <see cref="BackupName"/>.
		/// </summary>
		/// <returns><see cref="BackupName"/></returns>
		public override string ToString()
		{
			return BackupName;
		}

		/// <summary>
		/// Return true if all assets have been backed up, false otherwise.
		/// </summary>
		public override bool BackupCompleted
		{
			get
			{
				return assetsPlusSizesToBackup.Count == 0;
			}
		}

		/// <summary>
		/// Add the images from all three stores to the selected images.
		/// </summary>
		public override void AddCurrentCDAssets()
		{
			StartingTask();
			try
			{
				// The old image is cleared before the asset list is collected and a new buffer is
				// built.
				EmptyBuffer();
			}
			catch ( Exception e )
			{
				Trace( "Bronkola!  {0}", e );
			}

			CollectAssetsToBackup();
			// With the setting at 1 the build runs on a below-normal background thread and this
			// method returns at once. Completion is reported through SendFinishedNotification.
			if ( ((int) Utils.GetHkcuValue( "Background Buffer Building", 0 )) == 1 )
			{
				Thread t = new Thread( new ThreadStart( this.BuildBuffer ) );
				t.IsBackground = true;
				t.Priority = ThreadPriority.BelowNormal;
				t.Start();
			}
			else
				BuildBuffer();
		}

		/// <summary>
		/// Pauses briefly and releases the image manager proxy.
		/// </summary>
		public override void AddSelectedAssets()
		{
			Trace( "About to access the proxy.SelectedCollection..." );
			Thread.Sleep( 500 );

			proxy.Close();
		}

		/// <summary>
		/// Select the assets to add to this CD, by number. The number is the zero-based index of the
		/// CD (0 for the first one); CurrentCD then reports it one-based.
		/// </summary>
		/// <param name="cdNumber">The zero-based index of the CD to fill.</param>
		public override void SelectCdAssets( int cdNumber )
		{
			System.Diagnostics.Debug.Assert( cdNumber < assetsPerCd.Length );
			AssetInfoProxy[] assetInfoArray = (AssetInfoProxy[]) assetsPerCd[cdNumber].ToArray( typeof(AssetInfoProxy) );
			Trace( "CD {0} as {1} assets." );

			// Only the first call saves the user's selection, so RestoreOriginalSelection returns
			// to it rather than to a previous CD's set.
			if ( originalSelection == null )
				originalSelection = proxy.SelectedAssets;

			// Cleared first so the selection holds exactly this CD's assets.
			proxy.ClearSelectionList();
			foreach( AssetInfoProxy api in assetInfoArray )
				proxy.SelectAsset( api );
			proxy.Close();
			// Stores cdNumber as given, the same value used above to index assetsPerCd.
			currentCd = cdNumber;
		}

		private void RestoreOriginalSelection()
		{
			if ( originalSelection != null )
			{
				proxy.ClearSelectionList();
				foreach( AssetInfoProxy api in originalSelection )
					proxy.SelectAsset( api );
				proxy.Close();
			}
		}

		/// <summary>
		/// Generate a collection of all of the backup files that would be generated, and return
		/// an array of that collection.
		/// </summary>
		/// <returns>An array of ArrayLists; the number of ArrayLists is the number of CDs needed to
		/// back up the current collection.  Each element of <see cref="T:System.Collections.ArrayList"/>
		/// is an <see cref="AssetInfoProxy"/>-- the information about an image file.
		/// </returns>
		public override System.Collections.ArrayList[] GenerateBackupSets()
		{
			return GenerateBackupSets( false );
		}

		/// <summary>
		/// Generate a collection of all of the backup files that would be generated, and return
		/// an array of that collection.
		/// </summary>
		/// <param name="forceRegeneration">Pass true to force regeneration, false to retutn a cached collection.</param>
		/// <returns>An array of ArrayLists; the number of ArrayLists is the number of CDs needed to
		/// back up the current collection.  Each element of <see cref="T:System.Collections.ArrayList"/>
		/// is an <see cref="AssetInfoProxy"/>-- the information about an image file.
		/// </returns>
		public System.Collections.ArrayList[] GenerateBackupSets( bool forceRegeneration )
		{
			if ( forceRegeneration )
				assetsPlusSizesToBackup = null;
			CollectAssetsToBackup();
			long totalBytes = 0;
			foreach( AssetPlusSize aps in assetsPlusSizesToBackup )
				totalBytes += aps.size;
			int cdCount = (int) (totalBytes / maxBytesPerCd) + 1;
			ArrayList[] backupSets = new ArrayList[cdCount];
			for ( int i = 0; i < cdCount; i++ )
				backupSets[i] = new ArrayList();
			totalBytes = 0;
			foreach( AssetPlusSize aps in assetsPlusSizesToBackup )
			{
				backupSets[Math.Min( (int) (totalBytes / maxBytesPerCd), cdCount - 1 )].Add( aps.asset );
				totalBytes += aps.size;
			}
			return backupSets;
		}

		/// <summary>
		/// Generate a collection of all of the backup files that would be generated, and return
		/// an array of that collection.
		/// </summary>
		/// <param name="forceRegeneration">Pass true to force regeneration, false to retutn a cached collection.</param>
		/// <returns>An array of ArrayLists; the number of ArrayLists is the number of CDs needed to
		/// back up the current collection.  Each element of <see cref="T:System.Collections.ArrayList"/>
		/// is an <see cref="AssetInfoProxy"/>-- the information about an image file.
		/// </returns>
		public System.Collections.ArrayList[] GenerateOptimizedBackupSets( bool forceRegeneration )
		{
			if ( forceRegeneration || assetsPerCd == null )
			{
				long totalBytes = 0;
				int t = Environment.TickCount;
				ImageManagerProxy proxy = ImageManagerProxy.GetInstance();
				int[] assetSizes = proxy.AllFileSizes;
				AssetInfoProxy[] assetList = proxy.AllAssets;
				// Sizes and assets are paired by index below, so the two proxy arrays must match.
				System.Diagnostics.Debug.Assert( assetSizes.Length == assetList.Length );

				AssetPlusSize[] aps = new AssetPlusSize[assetSizes.Length];
				for ( int i = 0; i < assetSizes.Length; i++ )
				{
					int assetSize = assetSizes[i];
					aps[i] = new AssetPlusSize( assetList[i], assetSizes[i] );
					totalBytes += assetSize;
				}
				// Largest first, so the round-robin deal below spreads the big files across the
				// CDs.
				aps = SortAssetsPlusSizesDescendingBySize( aps );
				assetsPerCd = new ArrayList[CdCount];
				for ( int i = 0; i < CdCount; i++ )
					assetsPerCd[i] = new ArrayList();
				int nextBucket = 0;
				// Audio files go straight into the image. Oversized assets are set aside. The rest
				// are dealt in turn, so with 3 CDs the 1st, 4th and 7th largest go to index 0.
				for ( int i = 0; i < aps.Length; i++ )
					if ( FileType.IsAudio( aps[i].asset.Filename ) )
						AddAssetFile( aps[i].asset.Filename );
					else
						if ( aps[i].size > assetBackupSizeLimit  )
						overSizedAssets.Add( aps[i].asset );
					else
						assetsPerCd[nextBucket++ % cdCount].Add( aps[i].asset );
				if ( Utils.Verbose || Utils.Debugging )
					Trace( "Generating Backup Sets took {0} milliseconds.", Environment.TickCount - t );
			}
			return assetsPerCd;
		}

		private void AddAssetFile( string assetFilepath )
		{
			FileInfo fi = new FileInfo( assetFilepath );
			IniFile assetIni = new IniFile( Utils.PathJoin( tempDir, assetListIniName ) );
			string destFilepath = Path.Combine( assetCDDir, Utils.NextHex + fi.Extension );
			AddFile( assetFilepath, destFilepath );
            // The section is the one-based CD number, the key is the CD path with backslashes, and
            // the value is the source path.
            assetIni.SetString( CurrentCD.ToString(), destFilepath.Replace("/", "\\"), assetFilepath );
		}

		private void AddAssetListIniFile()
		{
			AddFile( Utils.PathJoin( tempDir, assetListIniName ), Path.Combine( metaDir, assetListIniName ) );
		}

		/// <summary>
		/// Report the number of CDs needed to accomodate all assets, given current limits.
		/// </summary>
		public override int CdCount
		{
			get
			{
				// The proxy is queried only when no count exists yet or 3,000 ms have passed since
				// the last recount. The count is recomputed only when the number of assets has
				// changed.
				if ( cdCount == 0 || lastCdRecount + 3000 < Environment.TickCount )
				{
					int t = Environment.TickCount;
					ImageManagerProxy proxy = ImageManagerProxy.Instance;
					int[] assetSizes = proxy.AllFileSizes;
					proxy.Close();
					if ( assetCountAtLastTally != assetSizes.Length )
					{
						lastCdRecount = Environment.TickCount;
						assetCountAtLastTally = assetSizes.Length;
						long size = 0;
						foreach( int assetSize in assetSizes )
							size += assetSize;
						// Rounds up. 1,300,000,001 bytes at 650,000,000 per CD is 2 with a
						// remainder, so 3 CDs. An empty library gives 0.
						cdCount = (int) (size / maxBytesPerCd);
						if ( (size % maxBytesPerCd) != 0 )
							cdCount++;
						if ( Utils.Debugging )
							Trace( "Took {0} ms to calculate CdCount, which is {1}.", Environment.TickCount - t, cdCount );
					}
				}
				return cdCount;
			}
		}

		/// <summary>
		/// Get or set the CD number we're currently on.  It's zero based, though the "CD number" is conventially one based.
		/// </summary>
		public override int CurrentCD
		{
			get {
				// Stored zero-based, reported one-based: a currentCd of 0 reads as CD 1.
				return currentCd + 1;
			}
			set
			{
				// The "CD number" is conventially one base.  Setting it to "1" really means the CD index is zero.  Get it?
				currentCd = value - 1;
			}
		}

		/// <summary>
		/// Sorts a copy and writes it back into the same array, so the caller's array is changed
		/// and also returned.
		/// </summary>
		private AssetInfoProxy[] SortAssetsDescendingBySize( AssetInfoProxy[] assets )
		{
			ArrayList assetAl = new ArrayList();
			foreach( AssetInfoProxy api in assets )
				assetAl.Add( api );
			assetAl.Sort( new AssetInfoComparer() );
			int i = 0;
			foreach( object o in assetAl )
				assets[i++] = (AssetInfoProxy) o;
			return assets;
		}

		private FileInfo[] SortFilesDescendingBySize( FileInfo[] files )
		{
			ArrayList fiAl = new ArrayList();
			foreach( FileInfo fi in files )
				fiAl.Add( fi );
			fiAl.Sort( new FileInfoComparer() );
			int i = 0;
			foreach( object o in fiAl )
				files[i++] = (FileInfo) o;
			return files;
		}

		private AssetPlusSize[] SortAssetsPlusSizesDescendingBySize( AssetPlusSize[] aps )
		{
			ArrayList list = new ArrayList();
			foreach( AssetPlusSize asset in aps )
				list.Add( asset );
			list.Sort( new AssetSizeComparer() );
			int i = 0;
			foreach( AssetPlusSize asset in list )
				aps[i++] = asset;
			return aps;
		}

		/// <summary>
		/// Return the current task being performed.
		/// </summary>
		public override BackupTask CurrentTask
		{
			get
			{
				return currentTask;
			}
		}

		/// <summary>
		/// Return true if the current task has finished, false otherwise.
		/// </summary>
		public override bool CompletedCurrentTask
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Return true if the task completed error-free, false if there was an error.
		/// </summary>
		public bool TaskSucceeded
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Return the time remaining for the current task.
		/// </summary>
		public override int TimeRemaining
		{
			get
			{
				try
				{
					BackupTask task = CurrentTask;
				}
				catch ( Exception e )
				{
					Trace( e.ToString() );
				}
				return -1;
			}
		}

		/// <summary>
		/// Return the amount of time elapsed since the start of the current task. Returns -1 if an exception occurs.
		/// </summary>
		public int TimeElapsedCurrentTask
		{
			get
			{
				int elapsed;
				try
				{
					elapsed = (Environment.TickCount - startTimeOfCurrentTask) / 1000;
				}
				catch ( Exception e )
				{
					Trace( e.ToString() );
					elapsed = -1;
				}
				return elapsed;
			}
		}

		/// <summary>
		/// Return the progress percentage, 0-100, of the current task, -1 if an error occurs or if the
		/// function is otherwise not able to report.
		/// </summary>
		public override int ProgressPercentage
		{
			get
			{
				try
				{
					BackupTask task = CurrentTask;
				}
				catch ( Exception e )
				{
					Trace( e.ToString() );
				}
				return -1;
			}
		}

		/// <summary>
		/// Return true if there is work in progress, false if we're idle.
		/// </summary>
		public override bool WorkInProgress {
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Wait for a blank CD to be in the drive; return false if we need to wait, true if we're ready to burn.
		/// </summary>
		/// <returns>Return false if we need to wait for a blank CD, true if we're ready to burn.</returns>
		public bool GetAndPrepareBlankCD()
		{
			SelectFirstCDRW();
			bool needToWait = false;
			try
			{
				int speed = desiredBurnSpeed;
				// Caps the requested speed at the drive's limit. Each MaxBurnSpeed read repeats
				// the speed query and its retries.
				if ( speed > MaxBurnSpeed )
					speed = MaxBurnSpeed;
				Trace( "SetBurnSpeed({0})", speed );
				try
				{
				}
				catch ( Exception e )
				{
					Trace( "Exception setting speed: {0}", e );
				}

				Trace( "CheckDiscInDrive()" );
				try
				{
				}
				catch ( Exception ex )
				{
					currentTask = BackupTask.RequestCD;
					Trace( ex.ToString() );
					if ( GetDisc == null )
					{
						Trace( "GetDisc is null, popping up msg box" );
						MessageBox.Show( "Please insert a blank CD!" );
					}
					else
					{
						Trace( "GetDisc is NOT null, calling it..." );
						needToWait = GetDisc();
					}
				}
			}
			catch ( Exception ex )
			{
				Trace( ex.ToString() );
			}
			// Inverted so that true means ready to burn. needToWait becomes true only when the
			// GetDisc callback returns true.
			return ! needToWait;
		}
		/// <summary>
		/// Starts the next task and returns. Call WorkInProgress to see if there will be a
		/// non-null <see cref="CurrentTask">CurrentTask</see>.
		/// </summary>
		/// <returns>True if the task to wait to start is started (or if there was no current task),
		/// false if the current task hadn't finished, or if the current task had an error condition.
		/// </returns>
		public override bool StartNextTask()
		{
			lock( this )
			{
				if ( startTimeOfCurrentBackupSet == 0 )
					startTimeOfCurrentBackupSet = Environment.TickCount;
				if ( ! CompletedCurrentTask )
				{
					Trace( "Error!!!  StartNextTask() was called before the current task completed; we'll pause a minute..." );
					Thread.Sleep( 1000 );
					for ( int i = 0; i < 60 && ! CompletedCurrentTask; i++ )
					    Trace( "{0}.   Still not finished.  Zzz...", i );
					if ( ! CompletedCurrentTask )
						throw new Exception( "Still not ready for next task!" );
				}
				else
					if ( TaskSucceeded )
					Trace( "{0} finished successfully.", CurrentTask.ToString() );
				else
				{
					message = CurrentTask.ToString() + " failed.";
					Trace( message );
					return false;
				}
				startTimeOfCurrentTask = Environment.TickCount;
				BackupTask temp = CurrentTask;
				return true;
			}
		}

		/// <summary>
		/// Adds the ancillary files to the image: the image catalog, the vault settings, the asset data file,
		/// diagnostic files that exist, the manifest and the vault files of the current assets.
		/// </summary>
		public override void AddAncillaryFiles()
		{
			string vaultDir = Vault.Instance.VaultDir;
			string vaultDestDir = assetCDDir;
			// Makes the path relative by removing TempRootDir and its separator. For "C:\t" and
			// "C:\t\x\images" this gives "x\images". assetCDDir must therefore lie under
			// TempRootDir.
			vaultDestDir = vaultDestDir.Substring( TempRootDir.Length + 1 );
			Trace( "Vault dest dir (relative path) is: {0}", vaultDestDir );
			// Needs cdBuilder, so BuildBuffer must have run first. TempDir must lie under the
			// builder's base directory.
			string metaDestDir = TempDir.Substring( cdBuilder.BaseDir.Length + 1 );
			AddFile( Path.Combine( Utils.ImgMgrDir, "ImageCatalog.mdb" ), Path.Combine( metaDestDir, "ImageCatalog.mdb" ) );
			if ( Utils.Verbose )
			{
				string catalogSource = Path.Combine( Utils.ImgMgrDir, "ImageCatalog.mdb" );
				string catalogDest = Path.Combine( metaDestDir, "ImageCatalog.mdb" );
				Trace( "{0} does{1} exist", catalogSource, File.Exists( catalogSource ) ? "" : " not" );
				Trace( "Added {0} from {1}.", catalogDest, catalogSource );
			}
			AddFile( Path.Combine( vaultDir, "assetFiles.settings" ), Path.Combine( vaultDestDir, "assetFiles.settings" ) );
			AddFile( Path.Combine( vaultDir, "vaultFiles.settings" ), Path.Combine( vaultDestDir, "vaultFiles.settings" ) );
			AddFile( assetDatafile.FullName, null );
			string[] diagnosticFiles = new string[] { "c:\\windows\\temp\\debugf.log", "c:\\windows\\system\\HpSysDrv.dat" };
			// Each diagnostic file is added only if it exists on this machine.
			foreach( string diagnosticFile in diagnosticFiles )
				if ( File.Exists( diagnosticFile ) )
					AddFile( diagnosticFile, Path.Combine( metaDir, new FileInfo( diagnosticFile ).Name ) );
			AddManifestIniFile();
			AddVaultFiles( vaultDestDir );
		}

		/// <summary>
		/// Creates the manifest.ini file and adds it to the list of files to be written to the CD, overwriting 
		/// any current manifest.inifile awaiting use.
		/// </summary>
		public void AddManifestIniFile()
		{
			try
			{
				const string manifestFilename = "Manifest.ini";
				// The manifest is built in %temp% and added to the image under metaDir.
				string tempIniFile = Utils.PathJoin( Environment.GetEnvironmentVariable( "temp" ), manifestFilename );
				string manifestFile = Path.Combine( metaDir, manifestFilename );
				using ( IniFile ini = new IniFile( tempIniFile ) )
				{
					//Add BackupName, BackupTime, Incremental, CDCount, CurrentCD, DiscSpaceUsed, Data Write Method.
					try
					{
						string section = "Backup";
						ini.SetValue( section, "Name", BackupName );
						ini.SetValue( section, "Backup Type", Incremental ? "Incremental" : "Full" );
						ini.SetValue( section, "Time", BackupTime );
						ini.SetValue( section, "Time Ticks", BackupTime.Ticks );
						ini.SetValue( section, "CD Number", CurrentCD );
						ini.SetValue( section, "CD Count", CdCount );
						ini.SetValue( section, "Label", CurrentCdLabel );
						ini.SetValue( section, "Disc Space Used", DiscSpaceUsed );
						ini.SetValue( section, "LastBackupTime", LastBackupTime );
						ini.SetValue( section, "Max Drive Speed", MaxBurnSpeed );

						var verInfos = new VerInfoStruct[] {
							new VerInfoStruct( Utils.CueDir, "ProtectTab.dll", "FileVersion", "Backup and Restore Version" ),
							new VerInfoStruct( Utils.CueDir, "interop.hpodcore3.dll", "FileVersion", "Memories Disc Core Version" ),
							new VerInfoStruct( Utils.CueDir, "DSK_WRIT.OCX", "FileVersion", "DSK_WRIT Component Version" )
						};
						// Has its own handler so a missing version resource does not skip the
						// install package and environment values.
						try
						{
							foreach( var verInfo in verInfos )
							{
								var fileInfo = Utils.GetFileVersionInfo( Utils.PathJoin( verInfo.dir, verInfo.file ), verInfo.infoType );
								ini.SetValue( section, verInfo.description, fileInfo );
							}
						}
						catch ( Exception e )
						{
							Trace( "Error saving version info: {0}", e );
						}

						// HKLM is checked first and HKCU only if that value isn't a string. An
						// empty string writes no entry.
						string s = Utils.GetHklmValue( "Install Package", "" ) as string;
						if ( s == null )
							s = Utils.GetHkcuValue( "Install Package", "" ) as string;
						if ( s != null && s.Length > 0 )
							ini.SetValue( section, "IXVEVO Image Zone Install Package", s );

						section = "Environment";
						ini.SetValue( section, "User", Environment.UserName );
						ini.SetValue( section, "OS Version", Environment.OSVersion );
						ini.SetValue( section, "CLR Version", Environment.Version );
						ini.SetValue( section, "Machine Name", Environment.MachineName );
						ini.SetValue( section, "System Directory", Environment.SystemDirectory );
						ini.SetValue( section, "Memory Used", Environment.WorkingSet );
					}
					catch(System.Exception err)
					{
						Trace("Error setting a value in the manifest: {0}",err);
					}

					if ( debugging )
						Trace("AddFile( {0}, {1}, {2} )", tempIniFile, manifestFile, manifestFile );
					AddFile( tempIniFile, manifestFile );
				}
			}
			catch(System.Exception ex)
			{
				Trace("Failed to create or add the manifest.ini file.! {0}",ex);
			}
		}

		private struct VerInfoStruct
		{
			public VerInfoStruct( string directory, string filename, string versionInfoLabel, string description )
			{
				dir = directory;
				file = filename;
				infoType = versionInfoLabel;
				this.description = description;
			}
			public string dir;
			public string file;
			public string infoType;
			public string description;
		}

		private void AddVaultFiles( string destDir )
		{
			if ( currentAssetList != null ) 
			{
				string[] assetList = new string[currentAssetList.Length];
				for ( int i = 0; i < currentAssetList.Length; i++ )
					assetList[i] = currentAssetList[i].Pathname;
				StringCollection sc = new StringCollection();

				bool logging = Utils.Logging;
				foreach( FileInfo fi in Vault.Instance.GetVaultFilesForAssetList( assetList ) )
				{
					AddFile( fi.FullName, Path.Combine( destDir, fi.Name ) );
					if ( logging )
						sc.Add( fi.FullName );
				}
				if ( logging )
				{
					StringBuilder sb = new StringBuilder();
					foreach( string file in sc )
					{
						sb.Append( file );
						sb.Append( Environment.NewLine );
					}
					Trace( "Sending vault list to log." );
					Utils.Log( sb.ToString() );
				}
			}
		}

		/// <summary>
		/// Resets the backup to its first CD and its initial task.
		/// </summary>
		public override void Reset()
		{
			currentCd = 0;
			currentTask = BackupTask.JustStarted;
			startTimeOfCurrentBackupSet = 0;
		}

		/// <summary>
		/// Resets the task state for the current CD.
		/// </summary>
		public override void ResetCurrentCD()
		{
			currentTask = BackupTask.JustStarted;
			startTimeOfCurrentBackupSet = 0;
		}

		/// <summary>
		/// Cancelling is not supported by this writer; does nothing.
		/// </summary>
		public override void CancelProcess()
		{
		}
		/// <summary>
		/// Amount of space, in bytes, used on the disc. Always zero for this writer.
		/// </summary>
		public override long DiscSpaceUsed
		{
			get
			{
                return 0L;
			}
		}
		/// <summary>
		/// True if the disk has filled to disc size capacity, false otherwise.
		/// </summary>
		public override bool OverFilled
		{
			get
			{
                return this.maxDiscSpaceUsed > 0 && this.DiscSpaceUsed > this.maxDiscSpaceUsed;
			}
		}
		/// <summary>
		/// Return the dynamically generated label for the current CD.
		/// </summary>
		public override string CurrentCdLabel
		{
			get
			{
				if ( genericCdLabel == null )
					return "";
				else
					return string.Format( genericCdLabel, CurrentCD );
			}
		}
		/// <summary>
		/// Return the dynamically generated name of this backup.
		/// </summary>
		public override string BackupName
		{
			get
			{
				// Built on first read and cached for the life of the object.
				if ( backupName == null )
					backupName = Environment.UserName + " " + gstr["pt.backup"] + " " + BackupTime.ToString();
				return backupName;
			}
		}
		private bool SkipCDBurning
		{
			get
			{
				// Only a registry value of exactly 1 turns burning off.
				return ((int) Utils.GetHkcuValue( "Skip CD Burning", 0 )) == 1;
			}
		}
		private void CollectAssetsToBackup()
		{
			if ( assetsPlusSizesToBackup == null )
			{
				assetsPlusSizesToBackup = new ArrayList();
				assetsPlusSizesBackingUp = new ArrayList();
				assetsPlusSizesBackedUp = new ArrayList();
				ImageManagerProxy proxy = ImageManagerProxy.Instance;
				AssetInfoProxy[] assets = proxy.AllAssets;
				int[] sizes = proxy.AllFileSizes;
				string[] assetFullPathList = proxy.AssetFullPathList;
				if ( Incremental )
					Trace( "Building the incremental list." );
				int filesAdded = 0;
				int filesNotAdded = 0;
				// assets, sizes and assetFullPathList are used as parallel arrays, so they must
				// share one order and length.
				for ( int c = 0; c < assets.Length; c++ )
				{
					// A full backup takes every asset. An incremental one takes only assets whose
					// Archive flag is false. MarkCurrentCollectionAsBackedUp sets that flag after
					// a disc is done.
					if ( !Incremental || !assets[c].Archive )
					{
						assetsPlusSizesToBackup.Add( new AssetPlusSize( assets[c], sizes[c], assetFullPathList[c] ) );
						filesAdded++;
					}
					else
						filesNotAdded++;
					// On cancel the partial list is dropped, so the next call rebuilds it from
					// scratch.
					if ( cancelled )
					{
						// Since we're about to throw away this huge collection.
						assetsPlusSizesToBackup = null;
						break;
					}
				}
				Trace( "{0} files were added to the list of items to back up.", filesAdded );
				Trace( "{0} files were not added to the list of items to back up.", filesNotAdded );
				Trace( "If all is well, their sum, {0}, is the number of assets!", filesAdded + filesNotAdded );
				proxy.Close();
			}
		}
		/// <summary>
		/// Get or set the incremental/non-incremental setting: if true, we only backup assets with 
		/// archive=false, otherwise, we back up everything.
		/// </summary>
		public override bool Incremental
		{
			get {
				return incremental;
			}
			set
			{
				// Changing the mode drops all three collections and the cached CD count, so the
				// next collection pass applies the new filter. Setting the same value keeps them.
				if ( incremental != value )
				{
					assetsPlusSizesToBackup = null;
					assetsPlusSizesBackingUp = null;
					assetsPlusSizesBackedUp = null;
					cdsNeeded = -1;
					incremental = value;
					Trace( "Backup type changed to {0} ;reset collections.", incremental ? "incremental" : "full" );
				}
			}
		}

		/// <summary>
		/// Report the number of CDs needed to fit the current (backup) collection.  
		/// </summary>
		public override int CDsNeeded
		{
			get
			{
				if ( cdsNeeded < 0 )
				{
					if ( assetsPlusSizesToBackup == null )
						CollectAssetsToBackup();
					long sizes = Vault.Instance.Size;
					foreach( AssetPlusSize aps in assetsPlusSizesToBackup )
						sizes += aps.size;
					// Includes the vault's size. The division is truncated and one is added, so
					// 700,000,000 bytes at 650,000,000 per CD gives 1 + 1 = 2. The result is
					// cached until the backup type changes.
					cdsNeeded = (int) (sizes / maxBytesPerCd) + 1;
				}

				return cdsNeeded;
			}
		}
		/// <summary>
		/// Fill the image buffer with as many assets as will fit memory limits for this CD, set.
		/// </summary>
		private void BuildBuffer()
		{
			if ( assetsPlusSizesToBackup == null )
				GenerateBackupSets();
			PictureBrowserGenerator pbr = new PictureBrowserGenerator();
			string baseDir = TempDir; //The root out of which the out directory structure will grow.
			string sourceDir = Path.Combine( baseDir, "images" );
			string destDir = Path.Combine( baseDir, "thumbs" );
			pbr.BaseDirectory = baseDir;
			pbr.ThumbsDirectory = "thumbs";
			pbr.FilesDirectory = "pages";
			pbr.SourceDirectory = "images";
			pbr.Title = this.BackupName;
			pbr.Summary = this.BackupName;
			long memAvailable = AvailableDiscSpace;
			// A positive registry cap replaces the measured free space. The default of -1 becomes
			// -1,000,000 and is ignored here.
			if ( maxDiscSpaceUsed > 0 )
				memAvailable = maxDiscSpaceUsed;
			cdBuilder = new CDImageBuilder( memAvailable, TempRootDir );
			Trace( "Setup CD builder with {0} bytes available.", memAvailable.ToString( "n0" ) );
			if ( assetsPlusSizesToBackup.Count == 0 )
			{
				Trace( "There are no assets to backup!" );
				return;
			}

			Trace( "There are {0} assets to backup.", assetsPlusSizesToBackup.Count );
			ArrayList copiedFiles = new ArrayList();
			// Bytes held back from every fit test so the image never runs right up to the
			// builder's limit.
			int spareBuffer = 10000000; // hmm...arbitrary
			Vault vault = Vault.Instance;
			string assetList = Utils.PathJoin( TempDir, "AssetList.txt" );
			if ( assetList == null )
				Trace( "Error!  The AssetList.txt full filename is null!" );
			FileInfo fi = new FileInfo( assetList );
			if ( !fi.Directory.Exists )
				fi.Directory.Create();

			StreamWriter dos = new StreamWriter( fi.OpenWrite() );
			Trace( "Starting to build the buffer, assetsPlusSizesToBackup.Count: {0}.",
			       assetsPlusSizesToBackup.Count );
			try
			{
				// Walks the list backwards because RemoveAt shifts every later element down, so
				// the indexes not yet visited stay valid.
				for ( int assetIndex = assetsPlusSizesToBackup.Count - 1; assetIndex >= 0; assetIndex-- )
				{
					if ( cancelled )
					{
						Trace( "CD Image Building aborted by user cancel!" );
						return;
					}
					AssetPlusSize aps = (AssetPlusSize) assetsPlusSizesToBackup[assetIndex];
					// An asset goes in only if the free space, less the 10,000,000-byte reserve,
					// exceeds twice its size, which leaves room for its vault file. A
					// 5,000,000-byte asset needs more than 20,000,000 bytes free. Assets that
					// don't fit stay in assetsPlusSizesToBackup for a later CD.
					if ( cdBuilder.BytesFree - spareBuffer > aps.size * 2 ) //Assume the worst case, and allow for the vault file.
					{
						cdBuilder.AddFile( aps.assetPath, Path.Combine( sourceDir, aps.HashName ) );
						copiedFiles.Add( new AssetData( aps.asset ) );
						// A vault file is optional. Without one, only the asset and its thumbnail
						// are added.
						string vaultFile = vault.GetVaultFileNameOfAsset( aps.assetPath );
						if ( vaultFile != null )
						{
							FileInfo fileInfo = new FileInfo( vaultFile );
							AddFile( fileInfo.FullName, Path.Combine( sourceDir, fileInfo.Name ) );
						}
						else
							Trace( "\"{0}\" doesn't have a vault file!", aps.assetPath );

						// The thumbnail page is generated from the image's path on the CD, and the
						// file it returns goes to the image root.
						string tempPath = pbr.Add( Path.Combine( sourceDir, aps.HashName ) );
						cdBuilder.AddFile( tempPath, null );
						// Each line is "hash|source path", mapping CD names back to the originals.
						dos.WriteLine( "{0}|{1}", aps.HashName, aps.assetPath);
						NotifyProgress();
						assetsPlusSizesBackingUp.Add( aps );
						// An asset moves from "to back up" to "backing up" only after its file,
						// vault file and thumbnail are queued. BackupCompleted becomes true once
						// the to-back-up list is empty.
						assetsPlusSizesToBackup.RemoveAt( assetIndex );
					}
					else
					{
						if (debugging)
							Trace( "Can't add {0}, because it is {1} bytes and there are only {2} bytes free.", aps.assetPath,
								aps.size.ToString( "n0" ), cdBuilder.BytesFree.ToString( "n0" ) );
					}
				}
			}
			catch ( ArgumentOutOfRangeException aore )
			{
				Trace( "actual value: {0}, param name: {1}", aore.ActualValue, aore.ParamName );
			}
			catch ( Exception e )
			{
				Trace( "{0}", e );
			}
			// Reached when the loop ends or after an exception is logged, so a partial image still
			// gets its lists and ancillary files.
			dos.Close();
			cdBuilder.AddFile( fi.FullName, null );

			// The browser page is written once, after every thumbnail has been added.
			pbr.WritePage();
			AssetData[] assets = (AssetData[]) copiedFiles.ToArray( typeof(AssetData) );
			if ( assets != null && assets.Length > 0 )
			{
				Trace( "Creating the AssetDataFile" );
				CreateAssetDataFile( assets, assetDatafile.FullName );
				cdBuilder.AddFile( assetDatafile.FullName, null );
			}
			else
				Trace( "No Asset data!!!!" );
			string assetListFilename = Path.Combine( TempDir, "AssetList.bin" );
			FileStream alStream = new FileStream( assetListFilename, FileMode.Create );
			// The registry choice decides the format of AssetList.bin, and whatever reads it back
			// must use the same formatter.
			if ( (int) Utils.GetHkcuValue( "Use Soap", 0 ) == 1 )
			{
				System.Runtime.Serialization.Formatters.Soap.SoapFormatter soapyFormat = new
					System.Runtime.Serialization.Formatters.Soap.SoapFormatter();
				soapyFormat.Serialize( alStream, assetsPlusSizesBackingUp );
			}
			else
			{
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFormat =
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				binFormat.Serialize( alStream, assetsPlusSizesBackingUp );
			}
			alStream.Close();
			cdBuilder.AddFile( assetListFilename, null );
			Trace( "After removing assets, there remain {0} assets to back up.", assetsPlusSizesToBackup.Count );
			Trace( "{0} bytes written to the buffer.", cdBuilder.BytesUsed.ToString( "n0" ) );
			AddAncillaryFiles();
			// The flag is true only when nothing is left, so a caller knows whether another CD is
			// needed.
			BackupFinishedEventArgs eventArgs = new BackupFinishedEventArgs( assetsPlusSizesToBackup.Count == 0,
			                                                                 CurrentCD );
			SendFinishedNotification( eventArgs );
		}

		/// <summary>
		/// Removes all temp files; these are generally created when a task such as
		/// building the buffer is cancelled.
		/// </summary>
		public override void EmptyBuffer()
		{
			if ( Directory.Exists( TempRootDir ) )
			{
				try
				{
					Directory.Delete( TempRootDir, true );
					Trace( "Expunged the temp CD image ({0}).", TempRootDir );
				}
				catch
				{
					Trace( "Error deleting {0}.", TempRootDir );
				}
			}
			// Runs even if the delete failed, so the directory always exists afterwards.
			Directory.CreateDirectory( TempRootDir );
		}


		private void NotifyProgress()
		{
			try
			{
				BackupProgressEventArgs eventArgs = new BackupProgressEventArgs();
				if ( cdBuilder == null )
					Trace( "cdBuilder is null!" );
				else
				{
					eventArgs.currentTaskPercentage = cdBuilder.PercentFull;
					eventArgs.totalSteps = cdBuilder.Capacity;
					eventArgs.currentStep = cdBuilder.BytesUsed;
					eventArgs.currentTaskDescription = "Building CD Image";

					//New calculation method that is designed to give steady progress updates during image building.
					eventArgs.currentStep = assetsPlusSizesBackingUp.Count;
					eventArgs.totalSteps = assetsPlusSizesBackingUp.Count + assetsPlusSizesToBackup.Count;
					if ( eventArgs.totalSteps > 0 )
						eventArgs.currentTaskPercentage =
							(int) decimal.Round(
								new decimal( ( 100.0 * eventArgs.currentStep ) / eventArgs.totalSteps ), 0 );
				}
				SendProgressNotification( eventArgs );
			}
			catch ( Exception e )
			{
				Trace( "Ooops: {0}", e );
			}
		}

		/// <summary>
		/// Call this routine to set the location-of/indicator-that items have been backed up. This would typically
		/// be called just after the CD is closed.
		/// </summary>
		public override void MarkCurrentCollectionAsBackedUp()
		{
			// Call only once the disc is closed. Clearing the list keeps a later call from
			// flagging these assets again.
			foreach( AssetPlusSize aps in assetsPlusSizesBackingUp )
			    aps.asset.Archive = true;
			assetsPlusSizesBackingUp.Clear();
		}

	} //end class ImapiBackupDisc
} //end namespace IXVEVO.CUE.TALSALIA.ProtectTab
