/*
 * Backs up the image library to one or more CDs by driving an HPODServerClass COM server through
 * its encode, prepare, premaster and burn steps. GenerateBackupSets pairs every asset with its
 * file size, sorts the pairs and deals them round-robin into one list per CD, with the CD count
 * taken from CdCount. Audio files and assets over the size limit are routed elsewhere.
 * StartNextTask is a locked state machine that the caller calls again and again: each call
 * confirms through CompletedCurrentTask and TaskSucceeded that the running step ended well, then
 * starts the next asynchronous server step and records it in currentTask, returning to JustStarted
 * for each further CD. AddCurrentCDAssets turns the current CD's list into an album description
 * for the server and queues the metadata and vault files. The Disc property creates the COM object
 * lazily, and assigning null to it releases that object.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using IXVEVO.CUE.hpodserv.interop;
using IXVEVO.CUE.hpodai.interop;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.Utilities;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.hpodmpv_md.interop;
using IXVEVO.CUE.TALSALIA.AssetVault;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	public class MemDiscBackupDisc:BackupDisc
	{
		#region Class Members

		/// <summary>
		/// Limits are read from the registry in megabytes and scaled by 1,000,000 in the
		/// constructor. CdCount divides the total asset size by maxBytesPerCd, and OverFilled
		/// compares disc usage against maxDiscSpaceUsed.
		/// </summary>
		long maxBytesPerCd, maxDiscSpaceUsed;
		/// <summary>
		/// A non-audio asset larger than this many bytes goes to no CD list and is collected in
		/// overSizedAssets instead.
		/// </summary>
		long assetBackupSizeLimit;
		/// <summary>
		/// Holds one list of AssetInfoProxy per CD, indexed by currentCd. It stays null until
		/// GenerateBackupSets fills it, and AddCurrentCDAssets calls GenerateBackupSets when it
		/// finds the field null.
		/// </summary>
		ArrayList[] assetsPerCd;
		/// <summary>
		/// Holds the proxy selection captured by the first SelectCdAssets call, so that
		/// RestoreOriginalSelection can put it back.
		/// </summary>
		AssetInfoProxy[] originalSelection;
        /// <summary>
        /// Holds the server asset collection for the current CD. AddCurrentCDAssets clears it
        /// before rebuilding, so a failed build leaves it null and skips the album step.
        /// </summary>
        IXVEVO.CUE.hpodai.interop.IHPODAIAssetList memDiscAssetList;
		
		/// <summary>
		/// These are the fallback pause (in milliseconds) and attempt count for the drive retry
		/// loops. Each loop may override them with its own registry value.
		/// </summary>
		int defaultRetryInterval = (int) Utils.GetHkcuValue("Default Retry Interval", 500 );
		int defaultRetryCount = (int) Utils.GetHkcuValue("Default Retry Count", 20 );
		/// <summary>
		/// Counter used by GetNextFilename. It is printed as eight hex digits and incremented after
		/// each use.
		/// </summary>
		int fileNumber;
		string assetCDDir = "/images/";
		string metaDir = "/metadata/";
		string tempDir = Environment.GetEnvironmentVariable( "temp" );
		string assetListIniName = "images.ini";
		bool debugging = Utils.Debugging;
		/// <summary>
		/// When the "Add VCD" registry value is 1, CreateAndInitMemDisc leaves the slideshow part
		/// of the job as it is.
		/// </summary>
		bool addVcd = ( (int) Utils.GetHkcuValue( "Add VCD", 0 ) == 1 );
		/// <summary>
		/// Holds the assets of the CD last built by AddCurrentCDAssets. AddVaultFiles and
		/// MarkCurrentCollectionAsBackedUp read this array.
		/// </summary>
		AssetInfoProxy [] currentAssetList = null;
		/// <summary>
		/// Asset count from CdCount's last full tally. The initial -1 can never match a real count,
		/// so the first tally always runs. An unchanged count skips the byte sum.
		/// </summary>
		int assetCountAtLastTally = -1;
		/// <summary>
		/// TickCount of the last recount that changed the tally. Together with the 3000 ms window
		/// in CdCount it limits how often file sizes are fetched.
		/// </summary>
		int lastCdRecount = Environment.TickCount;

		/// <summary>
		/// AddCurrentCDAssets writes this file into the temp folder, and AddAncillaryFiles copies
		/// it from there into /metadata/.
		/// </summary>
		string assetDatafileName = "AssetData.bin";

		/// <summary>
		/// Collects the oversized non-audio assets found by either set generator.
		/// </summary>
		ArrayList overSizedAssets = new ArrayList();
		ImageManagerProxy proxy = ImageManagerProxy.GetInstance();
		/// <summary>
		/// Burn speed requested before it is capped by MaxBurnSpeed. The constructor replaces it
		/// with the registry value "desiredBurnSpeed" when one is present.
		/// </summary>
		int desiredBurnSpeed = 52;
		/// <summary>
		/// The last step that CompletedCurrentTask saw finish, so a step already known to be done
		/// is not polled on the server again.
		/// </summary>
		BackupTask lastCompletedTask = BackupTask.JustStarted;

		/// <summary>
		/// The finalizer releases the COM server through the Disc setter.
		/// </summary>
		~MemDiscBackupDisc()
		{
			Disc = null;
		}

		#endregion
		#region Properties/methods from IDiscWriter

		/// <summary>
		/// Backing field for Disc. It stays null until the getter first needs the server, and
		/// becomes null again after each release.
		/// </summary>
		HPODServerClass memDisc = null;

		/// <summary>
		/// Reads the size limits and the burn speed from the registry. For example, a stored
		/// maxBytesPerCd of 90 becomes 90,000,000 bytes. A failure is only traced, leaving whatever
		/// values were already set.
		/// </summary>
		public MemDiscBackupDisc()
		{
			long mul = 1000000;
			object o = new object();
			try
			{
				maxBytesPerCd = mul * GetRegInt( "maxBytesPerCd", 90 );
				maxDiscSpaceUsed = mul * GetRegInt( "maxDiscSpaceUsed", 650 );
				assetBackupSizeLimit = mul * GetRegInt( "assetBackupSizeLimit", 50 );
				desiredBurnSpeed = GetRegInt( "desiredBurnSpeed", 52 );
			}
			catch( Exception e )
			{
				Trace( "Bronk! o is a {2}. {0} {1}", e.Message, e.StackTrace, o.GetType().ToString() );
			}
			
			// The title keeps a {0} placeholder, which AddCurrentCDAssets fills with CurrentCD
			// through string.Format.
			genericTitle = Environment.UserName + " " + gstr["pt.backup"] + " {0}";

			genericCdLabel = genericTitle + " " + BackupTime.ToString();
		}

		/// <summary>
		/// Returns the registry value, or the default when the read or the int cast throws. Either
		/// outcome is traced.
		/// </summary>
		int GetRegInt( string name, int defaultValue )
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

		string Trace( string msg, params object[] things )
		{
			return Utils.Trace( this, msg, things );
		}

		/// <summary>
		/// Assigning null releases the current server. The ToString call then goes through the Disc
		/// getter, which creates and initializes a new one.
		/// </summary>
		public override void ReInit()
		{
			Trace(">>>---------- Reinitializing with a new Memories Disc object ----------<<<");
			
			Disc = null;  //Setting this to null will create a new memDisc below
			Trace("Created a new mem Disc: {0}", Disc.ToString() );
		}

		/// <summary>
		/// Creates the server if there is none, then calls Init with fixed brand and device strings
		/// and the current culture's three-letter Windows language name. Unless addVcd is set, the
		/// slideshow is turned off before Init. It uses the job ticket file under the install's res
		/// folder when that file exists, and otherwise an inline XML ticket that sets dvd_slideshow
		/// to false. A COMException is stored in discWriterException rather than thrown, so the
		/// getter can return a server whose Init failed.
		/// </summary>
		void CreateAndInitMemDisc()
		{
			if( memDisc == null )
                memDisc = new HPODServerClass();
			try
			{
				System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
				string brand = "IXVEVO";
				string device = "MellaDor_0002";
				string lang = ci.ThreeLetterWindowsLanguageName;
				string userName = "";
				bool optimized = true;
				uint discType = 0;
				if( addVcd )
					Trace("Not removing slideshow stuff.");
				else
				{
					try
					{
						FileInfo f = new FileInfo( Utils.PathJoin( Utils.CueDir, @"res\JobTicket_NoDVDSlideshow.xml" ) );
						if ( f.Exists )
						{
							Trace( "Disabling the slideshow portion of the Memories Disc via {0}.", f.Name );
							memDisc.SetJobTicketPath(f.FullName);
						}
							
						else
						{
							Trace( "Disabling the slideshow portion of the Memories Disc the string (didn't find {0}).", f.Name );
							memDisc.SetJobTicketString( "<?xml version=\"1.0\" encoding=\"utf-8\" ?>     <root>                                          <data name=\"dvd_slideshow\">                   <value>false</value>                      </data>                                   </root>                                   " );
						}
					}
					catch( Exception e )
					{
						//SetJobTicketPath may not be supported
						Trace( "SetJobTicketPath() failed!", e );
					}
				}

				Trace( " -----> memDisc.Init( \"{0}\", \"{1}\", \"{2}\", {3}, \"{4}\", {5} ) <----- ", brand, device, lang, discType, userName, optimized );
				memDisc.Init(brand, device, lang, discType, userName, optimized );
			}
			catch( COMException ce )
			{
                Trace(ce.Message + ce.StackTrace);
				discWriterException = ce;
			}
		}

		/// <summary>
		/// Releases the COM server through the Disc setter. Close does the same.
		/// </summary>
		public void Dispose()
		{
			Disc = null;  //Setting this to null will release our reference.
		}

		public void Close()
		{
			Dispose();
		}

		/// <summary>
		/// Selects a burner first so that the eject reaches the chosen drive. A COMException is
		/// stored in discWriterException, not thrown.
		/// </summary>
		public override void Eject()
		{
			try
			{
				SelectFirstCDRW();
				Disc.Eject( false );
			}
			catch( COMException ce )
			{
				Trace( "Bronk!  {0} {1}", ce.Message, ce.StackTrace );
				discWriterException = ce;
			}
		}

		/// <summary>
		/// Asks the server for drives able to burn CDs, sleeping and retrying after any exception,
		/// with the pause and attempt count read from the registry. With the defaults, 20 tries at
		/// 500 ms give up after about ten seconds. When every attempt fails it returns an empty
		/// array, never null.
		/// </summary>
		int [] AvailableDriveNumbers
		{
			get
			{
				int[]    driveNos = null;
				int pauseTime = (int) Utils.GetHkcuValue( "Retry Pause Interval", defaultRetryInterval );
				int retryCount = (int) Utils.GetHkcuValue( "GetAvailableDriveNumbers Retry Count", defaultRetryCount );
				for( int i = 0; i<retryCount; i++ )
				{
					try
					{
						// The retry bound and the break after a normal return end the loop. A
						// successful call that returns no array still yields the empty array
						// below.
						driveNos = (int[])Disc.GetAvailableDriveNumbers(     tagHPODCoreDriveCaps.HPODCoreDriveCapBurnCD  );
					}
					catch( Exception e )
					{
						Trace( "GetAvailableDriveNumbers() threw an exception, we'll pause a half-sec and try again: {0}", e );
						Thread.Sleep( pauseTime );
						continue;
					}
					break;
				}
				if( driveNos == null )
					driveNos = new int[0];
				return driveNos;
			}
		}

		/// <summary>
		/// Returns the speeds the drive reports. It retries like AvailableDriveNumbers but stops
		/// early once BlankCDPresent finds no disc. A failed or non-int[] answer falls back to a
		/// single-element array holding the registry's "Default Burn Speed", 8 when unset.
		/// </summary>
		int [] AvailableDriveSpeeds
		{
			get
			{
				int[] speeds = null;
				int pauseTime = (int) Utils.GetHkcuValue( "Retry Pause Interval", defaultRetryInterval );
				int retryCount = (int) Utils.GetHkcuValue( "GetDriveSpeeds Retry Count", defaultRetryCount );
				for( int i = 0; i<retryCount; i++ )
				{
					try
					{
						speeds = Disc.GetDriveSpeeds() as int[];
					}
					catch
					{
						if( !BlankCDPresent )
						{
							Trace( "No CD present, so no point in trying to the speed any more." );
							break;
						}
						
						Trace( "GetDriveSpeeds threw an exception, pausing {0} ms and retrying.", pauseTime );
						Thread.Sleep( pauseTime );
						continue;
					}
					break;
				}
				if( speeds == null )
					speeds = new int[]{ (int) Utils.GetHkcuValue( "Default Burn Speed", 8 ) };
				return speeds;
			}
		}

		/// <summary>
		/// Selects the drive with GetDrive, retrying on exceptions. It returns true once a call
		/// completes and false after all attempts throw. SelectFirstCDRW ignores the result.
		/// </summary>
		bool SelectDrive( int driveNo )
		{
			bool driveSelected = false;
			int pauseTime = (int) Utils.GetHkcuValue( "Retry Pause Interval", defaultRetryInterval );
			int retryCount = (int) Utils.GetHkcuValue( "GetDrive Retry Count", defaultRetryCount );
			for( int i = 0; i<retryCount; i++ )
			{
				try
				{
					Disc.GetDrive( driveNo );
					driveSelected = true;
				}
				catch
				{
					Trace( "GetDrive() threw an exception, we'll pause {0} ms and try again.", pauseTime );
					Thread.Sleep( pauseTime );
					continue;
				}
				break;
			}
			return driveSelected;
		}

		/// <summary>
		/// Chooses a speed by its position in the drive's list: the second-last entry when there
		/// are two or more, the third-last when Croaked is set and there are at least three, and
		/// otherwise the only entry. For example, speeds {4, 8, 16, 24} give 16, or 8 when Croaked
		/// is set. An empty list keeps the registry default.
		/// </summary>
		public int MaxBurnSpeed
		{
			get
			{
				int maxSpeed = (int)Utils.GetHkcuValue( "Default Burn Speed", 8 );
				int [] speeds = AvailableDriveSpeeds;
				if( speeds != null && speeds.Length > 0 )
				{
					if( debugging )
					{
						string s = "Available drive speeds: ";
						foreach( int i in speeds )
							s += " " + i;
						Trace( s );
					}
					if( speeds.Length > 1 )
						if( Croaked && speeds.Length > 2 )
							maxSpeed = speeds[ speeds.Length - 3 ];
						else maxSpeed = speeds[ speeds.Length - 2 ];
					else maxSpeed = speeds[ 0 ];
				}
				return maxSpeed;
			}
		}

		/// <summary>
		/// Returns true when CheckDiscInDrive completes normally. Any exception counts as no usable
		/// disc, and the server's error code is traced.
		/// </summary>
		public bool BlankCDPresent
		{
			get
			{
				try
				{
					Disc.CheckDiscInDrive();
					return true;
				}
				catch
				{
					HPODCoreErrorCode errCode = Disc.GetErrorCode();
					if( errCode == HPODCoreErrorCode.HPODCoreErrorNotFoundInDrive ) 
						Trace( "There's no disc in the drive." );
					Trace( "HPODCoreErrorCode is {0}", errCode.ToString() );
					return false;
				}
			}
		}

		/// <summary>
		/// Uses the first CD burner, or the second when "Use Second CDRW" is 1 and at least two
		/// exist. For example, drives {3, 5} with the flag set select drive 5. With no burners
		/// nothing is selected.
		/// </summary>
		void SelectFirstCDRW()
		{
			try
			{
				bool useSecondCD = (int) Utils.GetHkcuValue( "Use Second CDRW", 0) == 1;
				int[] drives = AvailableDriveNumbers;
				// With no burner there is no drive to select.
				if( drives.Length == 0 )
					return;
				int driveNumber = drives[  ((drives.Length>1)&&useSecondCD ? 1 : 0) ];
				if( debugging )
				{
					string d = "";
					foreach( int i in drives )
						d += " " + i;
					Trace( "There are {0} CDR drives,:{1} I'll use the {2}, drive number {3}...", drives.Length, d, useSecondCD ? "second" : "first", driveNumber );
				}
				SelectDrive( driveNumber );
			}
			catch( COMException ce )
			{
				Trace( "Bronk!  {0} {1}", ce.Message, ce.StackTrace );
				discWriterException = ce;
			}
		}

		/// <summary>
		/// Builds the name from the counter and the source extension. For example, counter 26 and
		/// "a.jpg" give "0000001a.jpg". The counter then moves to 27.
		/// </summary>
		private string GetNextFilename( string filename )
		{
			FileInfo f = new FileInfo( filename );
			string newName = fileNumber.ToString( "x8" ) + f.Extension;
			fileNumber++;
			return newName;
		}

		/// <summary>
		/// Uses the same destination path as both the 8.3 name and the Joliet name.
		/// </summary>
		public override void AddFile( string srcFilename, string filename )
		{
			AddFile( srcFilename, filename, filename );
		}

		/// <summary>
		/// Queues the source file on the disc image with its last-write time. A missing source or a
		/// COMException is only traced, so callers are not told that the file was left out.
		/// </summary>
		public void AddFile( string srcFilename, string dest83, string destJoliet )
		{
			FileInfo srcFile = new FileInfo( srcFilename );
			if( srcFile.Exists )
			{
				try
				{
					Disc.AddFile( srcFile.FullName, dest83, destJoliet, srcFile.LastWriteTime, true );
					if( Utils.Verbose )
						Trace( "Successfully added \"{0}\" with 8.3 filename \"{1}\" and Joliet filename \"{2}\".", srcFile.Name, dest83, destJoliet );
				}
				catch( COMException ce )
				{
					Trace( "--> Error in Disc.AddFile( \"{0}\", \"{1}\", \"{2}\",\"{3}\",false): {4}"
						, srcFile.FullName, dest83, destJoliet, srcFile.LastWriteTime, ce.ToString() ); 
				}
			}
			else Trace( "---> Error!  {0} doesn't exist!  Can't add it! <---", srcFile.FullName );
		}

		/// <summary>
		/// Appends a timestamp and each asset path to a fixed log file, but only when that file's
		/// folder exists.
		/// </summary>
		void LogAssetList( AssetInfoProxy[] assets )
		{
			DateTime now = DateTime.Now;
			
			FileInfo info = new FileInfo( "c:\\temp\\Protect.log" );
			if( info.Directory.Exists )
			{
				StreamWriter sw = new StreamWriter( info.FullName, true );
				sw.WriteLine( now.ToString() + ":" );

				foreach( AssetInfoProxy x in assets )
					sw.WriteLine( x.Pathname );
				sw.WriteLine();
				sw.Close();
			}
		}
		#endregion

		/// <summary>
		/// The disc writer is shown by its backup name.
		/// </summary>
		public override string ToString()
		{
			return BackupName;
		}


		/// <summary>
		/// Loads the current CD's list, turning sets into a server collection through the proxy,
		/// and writes the asset data file to temp. With a collection in hand, it builds a new album
		/// info with a two-line title still, points each still's original file at its source, and
		/// saves a manifest when the log folder exists. It then gives the server either that
		/// manifest or the album info, and calls FixupAlbumInfo. Ancillary files are queued whether
		/// or not the collection was built.
		/// </summary>
		public override void AddCurrentCDAssets()
		{
			try
			{
				if( assetsPerCd == null ) 
				{
					Trace( "assetsPerCd is null -- need to build it..." );
					GenerateBackupSets();
				}
				Trace( "assetsPerCd.Length is {0}.", assetsPerCd.Length );

				// The previous CD's list must not stand in for this CD's if building it fails.
				memDiscAssetList = null;
				ArrayList cdAssetList = assetsPerCd[currentCd];
				// The array's element type is taken from the first of all assets, so an empty
				// library makes this throw. The catch then leaves memDiscAssetList null.
				AssetInfoProxy[] assets = (AssetInfoProxy[])cdAssetList.ToArray( proxy.AllAssets[0].GetType() );
				currentAssetList = assets;
				Trace( "There are {0} items in the cdAsetList, {1} in the resulting assets array.", cdAssetList.Count, assets.Length );
				if( Utils.Debugging )
				{
					long cdTotalBytes = 0;
					foreach( AssetInfoProxy asset in assets )
						cdTotalBytes += asset.FileSize;
					Trace( "The size of all the raw assets is {0} megabytes.", Math.Round( cdTotalBytes / 1000000.0, 2 ) );
				}

				// GetCollection converts the proxies into the server-side asset list used for the
				// album.
				this.memDiscAssetList = proxy.GetCollection( assets );
				Trace( "CD {0}: got the proxy.GetCollection() returned a list of {1} assets.", currentCd, memDiscAssetList.Count );

				// This temp path and file name must match the ones AddAncillaryFiles uses,
				// which copies the same file into /metadata/.
				string src = Utils.PathJoin( Environment.GetEnvironmentVariable( "temp" ), assetDatafileName );
				// CreateAssetDataFile writes the file at this same temp path.
				CreateAssetDataFile( assets, src );

				if( Utils.Logging )
					LogAssetList( assets );

				proxy.Close();
			}
			catch( Exception e )
			{
				Trace( "Failed to build the list. {0}", e );
			}

			if( memDiscAssetList != null )
			{
				IXVEVO.CUE.hpodserv.interop.IHPODAlbumInfo albumInfo = (IXVEVO.CUE.hpodserv.interop.IHPODAlbumInfo) new IXVEVO.CUE.hpodai.interop.HPODAlbumInfoClass();
				if( albumInfo == null )
					Trace( "albumInfo is still null after setting it?" );
				else
				{
					// A title still is created only when the new album info lacks one.
					if( albumInfo.ThreeLineTitleStill == null )
					{
						Trace( "albumInfo.ThreeLineTitleStill is null - Creating one!" );
						albumInfo.ThreeLineTitleStill = (IXVEVO.CUE.hpodserv.interop.IHPODAI3LineTitleStill) new IXVEVO.CUE.hpodai.interop.HPODAI3LineTitleStillClass();
					}
					albumInfo.ThreeLineTitleStill.TitleLine1 = string.Format( genericTitle, CurrentCD );
					
					if( Utils.Verbose )
						Trace( "Set the title line 1 to \"{0}\".", albumInfo.ThreeLineTitleStill.TitleLine1 );
					albumInfo.ThreeLineTitleStill.TitleLine2 = BackupTime.ToString();
					if( Utils.Verbose )
						Trace( "Set the title line 2 to \"{0}\".", albumInfo.ThreeLineTitleStill.TitleLine2 ); 

					IHPODAlbumParameters albumParms = albumInfo.GetAlbumParameters();
					albumParms.StillDuration = 1;
				}
				// The cast gives null when the collection does not expose the server interface. In
				// that case the asset loop, the foreground list and the hand-off to the server are
				// all skipped.
				IXVEVO.CUE.hpodserv.interop.IHPODAIAssetList coreAssetList = memDiscAssetList as IXVEVO.CUE.hpodserv.interop.IHPODAIAssetList;
				
				// The only data this loop changes is StillOriginalFile on stills, which is copied
				// from StillSourceFile. Everything else just builds a description that is traced
				// in verbose mode.
				if( coreAssetList != null )
				foreach( object o in coreAssetList )
				{
					string s = "";
					IXVEVO.CUE.hpodserv.interop.IHPODAIBase aib = o as IXVEVO.CUE.hpodserv.interop.IHPODAIBase;
					if( aib == null )
						s += "Couldn't cast an object in the asset list to IHPODAIBase!  ";
					else
					{
						s += "Looking at the asset as an IHPODAIBase;  ";
						if( tagHPODAssetTypeGroup.HPODAssetTypeGroupStill == aib.GetAssetTypeGroup() )
						{
							IHPODAIStillAudio aisa = aib as IHPODAIStillAudio;
							if( aisa == null )
								s = "Failed to cast it to an IHPODAIStillAudio.  ";
							else
							{
								aisa.StillOriginalFile = aisa.StillSourceFile;
								s += string.Format( "{0} is a still; set its original file to match.  ", aisa.StillSourceFile );
								if( aisa.AssetType == tagHPODAssetType.HPODAssetTypeStill )
									s += "It is HPODAssetTypeStill.  ";
								else if( aisa.AssetType == tagHPODAssetType.HPODAssetTypeStillAudioEmbedded )
									s += "It is HPODAssetTypeStillAudioEmbedded.  ";
								else if( aisa.AssetType == tagHPODAssetType.HPODAssetTypeStillAudioFile )
									s += "It is HPODAssetTypeStillAudioFile.  ";
								else s += "It is not one of the three types checked!  ";
							}
						}
						else
						{
							s += "Type group was not HPODAssetTypeGroupStill";
							if( tagHPODAssetTypeGroup.HPODAssetTypeGroupVideo == aib.GetAssetTypeGroup() )
							{
								s += "Type group is HPODAssetTypeGroupVideo!";
								IHPODAIVideoAudio aiva = aib as IHPODAIVideoAudio;
								if( aiva == null )
									s += "Failed to cast aiBase to IHPODAIVideoAudio";
								else if( aiva.AssetType == tagHPODAssetType.HPODAssetTypeVideo )
									s += "It is HPODAssetTypeVideo.  ";
								else if( aiva.AssetType == tagHPODAssetType.HPODAssetTypeVideoAudioEmbedded )
									s += "It is HPODAssetTypeVideoAudioEmbedded.  ";
								else if( aiva.AssetType == tagHPODAssetType.HPODAssetTypeVideoAudioFile )
									s += "It is HPODAssetTypeVideoAudioFile.  ";
								else s += "It is not one of the three types checked!  ";
							}
							else s += "Type group was not HPODAssetTypeGroupVideo, either.";
						}
						if( Utils.Verbose )
							Trace( s );
					}
				}
						
				// Without a cast list, the album info keeps no foreground list, but it is still
				// saved to the manifest below.
				if( coreAssetList == null )
					Trace( "coreAssetList is null, we're toast." );
				else
					albumInfo.ForegroundAssetList = coreAssetList; 
				// The manifest path comes from the registry and defaults to manifestation.pvm in
				// c:\temp. It is written only when that folder exists.
				string logfolder = (string) Utils.GetHkcuValue( "Log Folder", @"c:\temp" );
				string filename = (string) Utils.GetHkcuValue( "Backup Manifest File", @"manifestation.pvm" );
				string destMpvFile = Utils.PathJoin( logfolder, filename );
				if( Directory.Exists( logfolder ) )
				{
					Trace( "Creating {0}...", destMpvFile );
					SaveToMpvFile( albumInfo, destMpvFile );
				}
				if( coreAssetList == null )
					Trace( "Casting the IXVEVO.CUE.hpodai.interop.IHPODAIAssetList object to a IXVEVO.CUE.hpodserv.interop.IHPODAIAssetList failed!!!" );
				else
				{
					bool useMpv = false;
					// A missing value or one that is not a bool makes the cast throw. The empty
					// catch then keeps useMpv false.
					try { useMpv = (bool) Utils.GetHkcuValue( "Use MPV instead of AlbumInfo", false ); } catch {}
					// The manifest replaces the album info only when the flag is true and the file
					// is present at that path.
					if( File.Exists( destMpvFile ) && useMpv != false )
					{
						Trace( "The {0} MPV file exists, so I'll give that to memoeries disc core instead of the albumInfo object!", destMpvFile );
						Disc.SetMPV( destMpvFile );
					}
					else
					{
						Trace( "The {0} MPV file doesn't exist or useMpv is disabled, so I'll give the albumInfo to memoeries disc core.", destMpvFile );
						Disc.AlbumInfo = albumInfo;
					}
					if( Disc == null )
						Trace( "Somehow, Disc became null." );
					try
					{
						Trace( "Calling Disc.FixupAlbumInfo()" );
						// FixupAlbumInfo runs after either hand-off. Its exceptions are traced and
						// not rethrown.
						Disc.FixupAlbumInfo();
						Trace( "Called Disc.FixupAlbumInfo()" );
					}
					catch( COMException ce )
					{
						Trace( "Fixup went awry: {0}", ce );
					}
					catch( Exception e )
					{
						Trace( "Disc.FixupAlbumInfo() failed with a non-COMException: {0}", e );
					}
				}
			}
			// Runs even when the collection failed, so the metadata and vault files are still
			// queued.
			AddAncillaryFiles( new FileAdder( AddFile )  );
			// An overfilled disc is only traced here.
			if( OverFilled )
				Trace( "Oops!   Overfilled the CD!!!" );
		}

		/// <summary>
		/// Performs the same album hand-off as AddCurrentCDAssets, but for the proxy's current
		/// selection and with a fixed "Backup CD n" title. It writes no asset data file and queues
		/// no ancillary files. SelectCdAssets can load one CD's list into that selection
		/// beforehand.
		/// </summary>
		public override void AddSelectedAssets()
		{
			Trace( "About to access the proxy.SelectedCollection..." );
			Thread.Sleep( 500 );
			// Reading SelectedCollection comes after the 500 ms sleep. A null result skips the
			// whole album step.
			memDiscAssetList = proxy.SelectedCollection;
			Trace( "Got the proxy.SelectedCollection..." );
			proxy.Close();
			Trace( "There are {0} assets in the list.", memDiscAssetList == null ? 0 : memDiscAssetList.Count );

			if( memDiscAssetList != null )
			{
				IXVEVO.CUE.hpodserv.interop.IHPODAlbumInfo albumInfo = (IXVEVO.CUE.hpodserv.interop.IHPODAlbumInfo) new IXVEVO.CUE.hpodai.interop.HPODAlbumInfoClass();
				if( albumInfo == null )
					Trace( "albumInfo is still null after setting it?" );
				else
				{
					if( albumInfo.ThreeLineTitleStill == null )
					{
						Trace( "albumInfo.ThreeLineTitleStill is null - Creating one!" );
						albumInfo.ThreeLineTitleStill = (IXVEVO.CUE.hpodserv.interop.IHPODAI3LineTitleStill) new IXVEVO.CUE.hpodai.interop.HPODAI3LineTitleStillClass();
					}
					albumInfo.ThreeLineTitleStill.TitleLine1 = "Backup CD " + CurrentCD.ToString();
					if( Utils.Verbose )
						Trace( "Set the title line 1 to \"{0}\".", albumInfo.ThreeLineTitleStill.TitleLine1 );
					albumInfo.ThreeLineTitleStill.TitleLine2 = BackupTime.ToString();
					if( Utils.Verbose )
						Trace( "Set the title line 2 to \"{0}\".", albumInfo.ThreeLineTitleStill.TitleLine2 );

					IHPODAlbumParameters albumParms = albumInfo.GetAlbumParameters();
					albumParms.StillDuration = 1;
				}
				IXVEVO.CUE.hpodserv.interop.IHPODAIAssetList coreAssetList = memDiscAssetList as IXVEVO.CUE.hpodserv.interop.IHPODAIAssetList;

				if( coreAssetList != null )
				foreach( object o in coreAssetList )
				{
					string s = "";
					IXVEVO.CUE.hpodserv.interop.IHPODAIBase aib = o as IXVEVO.CUE.hpodserv.interop.IHPODAIBase;
					if( aib == null )
						s += "Couldn't cast an object in the asset list to IHPODAIBase!  ";
					else
					{
						s += "Looking at the asset as an IHPODAIBase;  ";
						if( tagHPODAssetTypeGroup.HPODAssetTypeGroupStill == aib.GetAssetTypeGroup() )
						{
							IHPODAIStillAudio aisa = aib as IHPODAIStillAudio;
							if( aisa == null )
								s = "Failed to cast it to an IHPODAIStillAudio.  ";
							else
							{
								aisa.StillOriginalFile = aisa.StillSourceFile;
								s += string.Format( "{0} is a still; set its original file to match.  ", aisa.StillSourceFile );
								if( aisa.AssetType == tagHPODAssetType.HPODAssetTypeStill )
									s += "It is HPODAssetTypeStill.  ";
								else if( aisa.AssetType == tagHPODAssetType.HPODAssetTypeStillAudioEmbedded )
									s += "It is HPODAssetTypeStillAudioEmbedded.  ";
								else if( aisa.AssetType == tagHPODAssetType.HPODAssetTypeStillAudioFile )
									s += "It is HPODAssetTypeStillAudioFile.  ";
								else s += "It is not one of the three types checked!  ";
							}
						}
						else
						{
							s += "Type group was not HPODAssetTypeGroupStill";
							if( tagHPODAssetTypeGroup.HPODAssetTypeGroupVideo == aib.GetAssetTypeGroup() )
							{
								s += "Type group is HPODAssetTypeGroupVideo!";
								IHPODAIVideoAudio aiva = aib as IHPODAIVideoAudio;
								if( aiva == null )
									s += "Failed to cast aiBase to IHPODAIVideoAudio";
								else if( aiva.AssetType == tagHPODAssetType.HPODAssetTypeVideo )
									s += "It is HPODAssetTypeVideo.  ";
								else if( aiva.AssetType == tagHPODAssetType.HPODAssetTypeVideoAudioEmbedded )
									s += "It is HPODAssetTypeVideoAudioEmbedded.  ";
								else if( aiva.AssetType == tagHPODAssetType.HPODAssetTypeVideoAudioFile )
									s += "It is HPODAssetTypeVideoAudioFile.  ";
								else s += "It is not one of the three types checked!  ";
							}
							else s += "Type group was not HPODAssetTypeGroupVideo, either.";
						}
						if( Utils.Verbose )
							Trace( s );
					}
				}

				if( coreAssetList == null )
					Trace( "coreAssetList is null, we're toast." );
				else
					albumInfo.ForegroundAssetList = coreAssetList;
				string logfolder = (string) Utils.GetHkcuValue( "Log Folder", @"c:\temp" );
				string filename = (string) Utils.GetHkcuValue( "Backup Manifest File", @"manifestation.pvm" );
				string destMpvFile = Utils.PathJoin( logfolder, filename );
				if( Directory.Exists( logfolder ) )
				{
					Trace( "Creating {0}...", destMpvFile );
					SaveToMpvFile( albumInfo, destMpvFile );
				}
				if( coreAssetList == null )
					Trace( "Casting the IXVEVO.CUE.hpodai.interop.IHPODAIAssetList object to a IXVEVO.CUE.hpodserv.interop.IHPODAIAssetList failed!!!" );
				else
				{
					bool useMpv = false;
					try { useMpv = (bool) Utils.GetHkcuValue( "Use MPV instead of AlbumInfo", false ); } catch {}
					if( File.Exists( destMpvFile ) && useMpv != false )
					{
						Trace( "The {0} MPV file exists, so I'll give that to memoeries disc core instead of the albumInfo object!", destMpvFile );
						Disc.SetMPV( destMpvFile );
					}
					else
					{
						Trace( "The {0} MPV file doesn't exist or useMpv is disabled, so I'll give the albumInfo to memoeries disc core.", destMpvFile );
						Disc.AlbumInfo = albumInfo;
					}
					if( Disc == null )
						Trace( "Somehow, Disc became null." );
					try
					{
						Trace( "Calling Disc.FixupAlbumInfo()" );
						Disc.FixupAlbumInfo();
						Trace( "Called Disc.FixupAlbumInfo()" );
					}
					catch( COMException ce )
					{
						Trace( "Fixup went awry: {0}", ce );
					}
					catch( Exception e )
					{
						Trace( "Disc.FixupAlbumInfo() failed with a non-COMException: {0}", e );
					}
				}
			}
		}

		/// <summary>
		/// Writes the album twice: as a manifest at filename, and as XML at filename plus
		/// ".AlbumInfo.xml". A COMException is stored in discWriterException.
		/// </summary>
		void SaveToMpvFile( IXVEVO.CUE.hpodserv.interop.IHPODAlbumInfo albumInfo, string filename )
		{
			if( albumInfo == null )
				Trace( "Unable to save to {0} because albumInfo is null." );
			else
			{
				try
				{
					HPODAIMapper mapper = new HPODAIMapperClass();
					mapper.saveToManifest( albumInfo, filename );
					mapper._saveToAlbumInfoXML( albumInfo, filename + ".AlbumInfo.xml" );
				}
				catch( COMException ce )
				{
					Trace( "Bronk!  {0}", ce.ToString() );
					discWriterException = ce;
				}
			}
		}

		/// <summary>
		/// Replaces the proxy selection with the assets of CD cdNumber and makes that CD current.
		/// The selection in place before the first call is saved once. assetsPerCd must already be
		/// built and cdNumber in range; the Assert checks this only in debug builds.
		/// </summary>
		public override void SelectCdAssets( int cdNumber )
		{
			Debug.Assert( cdNumber < assetsPerCd.Length );
			AssetInfoProxy[] assets = (AssetInfoProxy[]) assetsPerCd[ cdNumber ].ToArray( typeof( AssetInfoProxy ) );
			Trace( "CD {0} as {1} assets.", cdNumber, assets.Length );
			if( originalSelection == null )
				originalSelection = proxy.SelectedAssets;
			proxy.ClearSelectionList();
			foreach( AssetInfoProxy asset in assets )
				proxy.SelectAsset( asset );
			proxy.Close();
			currentCd = cdNumber;
		}

		/// <summary>
		/// Re-selects the assets saved by SelectCdAssets. It does nothing if none were saved.
		/// </summary>
		void RestoreOriginalSelection()
		{
			if( originalSelection != null )
			{
				proxy.ClearSelectionList();
				foreach( AssetInfoProxy asset in originalSelection )
					proxy.SelectAsset( asset );
				proxy.Close();
			}
		}

		public override ArrayList[] GenerateBackupSets()
		{
			return GenerateBackupSets( false );
		}

		/// <summary>
		/// Rebuilds only when forced or not yet built. Asset and size pairs are sorted with
		/// AssetSizeComparer and then dealt round-robin, so four assets in sorted order on two CDs
		/// go to CD 0, 1, 0, 1. In incremental mode, assets with the archive bit set are skipped.
		/// Audio files are copied straight onto the disc by AddAssetFile, and files over
		/// assetBackupSizeLimit go to overSizedAssets.
		/// </summary>
		public ArrayList[] GenerateBackupSets( bool forceRegeneration )
		{
			if( forceRegeneration || assetsPerCd == null )
			{
				int startTime = Environment.TickCount;
				ImageManagerProxy imageProxy = ImageManagerProxy.GetInstance();
				int[] sizes = imageProxy.AllFileSizes;
				AssetInfoProxy[] allAssets = imageProxy.AllAssets;
				// Sizes and assets are parallel arrays, so index i must name the same asset in
				// both.
				Debug.Assert( sizes.Length == allAssets.Length );
				AssetPlusSize[] aps = new AssetPlusSize[ sizes.Length ];
				for( int i = 0; i < sizes.Length; i++ )
					aps[ i ] = new AssetPlusSize( allAssets[ i ], sizes[ i ] );
				aps = SortAssetsPlusSizesDescendingBySize( aps );
				// Reading CdCount here also refreshes the cdCount field that the modulo below
				// divides by.
				assetsPerCd = new ArrayList[ CdCount ];
				for( int cd = 0; cd < CdCount; cd++ )
					assetsPerCd[ cd ] = new ArrayList();
				int next = 0;
				for( int i = 0; i < aps.Length; i++ )
					if( Incremental && aps[ i ].asset.Archive )
						continue;
					else if( FileType.IsAudio( aps[ i ].asset.Filename ) )
						AddAssetFile( aps[ i ].asset.Filename );
					else if( aps[ i ].size > assetBackupSizeLimit )
						overSizedAssets.Add( aps[ i ].asset );
					else
						assetsPerCd[ next++ % cdCount ].Add( aps[ i ].asset );
				if( Utils.Verbose || Utils.Debugging )
					Trace( "Generating Backup Sets took {0} milliseconds.", Environment.TickCount - startTime );
			}
			return assetsPerCd;
		}

		/// <summary>
		/// Works like GenerateBackupSets, except that assets with the archive bit are never
		/// skipped, even in incremental mode.
		/// </summary>
		public ArrayList[] GenerateOptimizedBackupSets( bool forceRegeneration )
		{
			if( forceRegeneration || assetsPerCd == null )
			{
				int startTime = Environment.TickCount;
				ImageManagerProxy imageProxy = ImageManagerProxy.GetInstance();
				int[] sizes = imageProxy.AllFileSizes;
				AssetInfoProxy[] allAssets = imageProxy.AllAssets;
				Debug.Assert( sizes.Length == allAssets.Length );
				AssetPlusSize[] aps = new AssetPlusSize[ sizes.Length ];
				for( int i = 0; i < sizes.Length; i++ )
					aps[ i ] = new AssetPlusSize( allAssets[ i ], sizes[ i ] );
				aps = SortAssetsPlusSizesDescendingBySize( aps );
				assetsPerCd = new ArrayList[ CdCount ];
				for( int cd = 0; cd < CdCount; cd++ )
					assetsPerCd[ cd ] = new ArrayList();
				int next = 0;
				for( int i = 0; i < aps.Length; i++ )
					if( FileType.IsAudio( aps[ i ].asset.Filename ) )
						AddAssetFile( aps[ i ].asset.Filename );
					else if( aps[ i ].size > assetBackupSizeLimit )
						overSizedAssets.Add( aps[ i ].asset );
					else
						assetsPerCd[ next++ % cdCount ].Add( aps[ i ].asset );
				if( Utils.Verbose || Utils.Debugging )
					Trace( "Generating Backup Sets took {0} milliseconds.", Environment.TickCount - startTime );
			}
			return assetsPerCd;
		}

		/// <summary>
		/// Queues an audio file under /images/ with a name from Utils.NextHex and the same
		/// extension. It records the mapping in images.ini in temp: the section is CurrentCD, the
		/// key is the destination with backslashes, and the value is the source path.
		/// </summary>
		void AddAssetFile( string assetFilepath )
		{
			FileInfo file = new FileInfo( assetFilepath );
			IniFile iniFile = new IniFile( Utils.PathJoin( tempDir, assetListIniName ) );
			string destination = assetCDDir + Utils.NextHex + file.Extension;
			AddFile( assetFilepath, destination );
			iniFile.SetString( CurrentCD.ToString(), destination.Replace( "/", "\\" ), assetFilepath );
		}

		/// <summary>
		/// Copies the images.ini built by AddAssetFile into /metadata/.
		/// </summary>
		void AddAssetListIniFile()
		{
			AddFile( Utils.PathJoin( tempDir, assetListIniName ), metaDir + assetListIniName );
		}

		/// <summary>
		/// Re-reads sizes when no count exists yet or more than 3000 ms have passed since
		/// lastCdRecount. The sum is redone only when the number of assets changed, and in
		/// incremental mode it leaves out archived assets. The result is the ceiling of total bytes
		/// over maxBytesPerCd: 200,000,000 bytes at 90,000,000 per CD gives 2 with a remainder, so
		/// 3. With no bytes at all the count is 0.
		/// </summary>
		public override int CdCount
		{
			get
			{
				if( cdCount == 0 || lastCdRecount + 3000 < Environment.TickCount )
				{
					int startTime = Environment.TickCount;
					ImageManagerProxy imageProxy = ImageManagerProxy.Instance;
					int[] sizes = imageProxy.AllFileSizes;
					bool[] archives = imageProxy.AllArchives;
					imageProxy.Close();
					if( assetCountAtLastTally != sizes.Length )
					{
						lastCdRecount = Environment.TickCount;
						assetCountAtLastTally = sizes.Length;
						long totalBytes = 0;
						for( int i = 0; i < sizes.Length; i++ )
							if( !Incremental || !archives[ i ] )
								totalBytes += sizes[ i ];
						cdCount = (int)( totalBytes / maxBytesPerCd );
						if( totalBytes % maxBytesPerCd != 0 )
							cdCount++;
						if( Utils.Debugging )
							Trace( "Took {0} ms to calculate CdCount, which is {1}.", Environment.TickCount - startTime, cdCount );
					}
				}
				return cdCount;
			}
		}

		/// <summary>
		/// Tries several casts of the selected collection and traces each one that works. The first
		/// failed cast ends the attempt, and the catch traces its type.
		/// </summary>
		void CollectionCastingSilliness()
		{
			object o = null;
			try
			{
				IXVEVO.CUE.TALSALIA.AssetManagement.ImageManagerProxy proxy = IXVEVO.CUE.TALSALIA.AssetManagement.ImageManagerProxy.GetInstance();
				o = proxy.SelectedCollection;
				Trace( "Collection casting silliness..." );
				IXVEVO.CUE.hpodai.interop.HPODAIStillAudioClass [] hpodca = (IXVEVO.CUE.hpodai.interop.HPODAIStillAudioClass []) o;
				Trace( "-- The cast to IXVEVO.CUE.hpodai.interop.HPODAIStillAudioClass [] worked ---" );
				Trace( "Trying a cast to HPODAIStillAudioClass:" );
				IXVEVO.CUE.hpodai.interop.HPODAIStillAudioClass hpodosa = (IXVEVO.CUE.hpodai.interop.HPODAIStillAudioClass) o;
				Trace( "-- The cast to IXVEVO.CUE.hpodai.interop.HPODAIStillAudioClass worked ---" );
				IXVEVO.CUE.hpodai.interop.IHPODAlbumInfo sd = (IXVEVO.CUE.hpodai.interop.IHPODAlbumInfo) o;
			}
			catch( Exception e )
			{
				Trace( "{0}: {1}, {2}", e.Message, e.StackTrace, o.GetType().ToString() );
			}
		}

		string GetErrorCodeString()
		{
			return Disc.GetErrorCode().ToString();
		}

		string GetErrorCodeString( HPODCoreErrorCode errorCode )
		{
			return errorCode.ToString();
		}

		/// <summary>
		/// The getter creates and initializes the server on first use and again after each release.
		/// Setting null calls Marshal.ReleaseComObject and drops the reference, while a non-null
		/// value is adopted as it is. ReInit and Reset rely on this pairing to get a fresh server.
		/// </summary>
		internal HPODServerClass Disc
		{
			get
			{
				if( memDisc == null )
					CreateAndInitMemDisc();
				return memDisc;
			}
			set
			{
				if( value == null )
				{
					if( memDisc != null )
					{
						int refCount = Marshal.IsComObject( memDisc ) ? Marshal.ReleaseComObject( memDisc ) : 0;
						Trace( "*** Marshal.ReleaseComObject(memDisc) returned a {0} ref count ***", refCount );
						memDisc = null;
					}
				}
				else
				{
					Trace( "Caution!!!  Setting a new memDisc from an external source." );
					memDisc = value;
				}
			}
		}

		/// <summary>
		/// Copies the array into an ArrayList, sorts it with the comparer and writes the result
		/// back. The same array is both sorted in place and returned.
		/// </summary>
		AssetInfoProxy[ ] SortAssetsDescendingBySize( AssetInfoProxy[ ] assets )
		{
			ArrayList list = new ArrayList();

			foreach( AssetInfoProxy asset in assets )
				list.Add( asset );
			list.Sort( new AssetInfoComparer() );

			int i = 0;
			foreach( AssetInfoProxy asset in list )
				assets[ i++ ] = asset;
			return assets;
		}

		/// <summary>
		/// Sorts the argument in place the same way, using FileInfoComparer.
		/// </summary>
		FileInfo[ ] SortFilesDescendingBySize( FileInfo[ ] files )
		{
			ArrayList list = new ArrayList();

			foreach( FileInfo file in files )
				list.Add( file );
			list.Sort( new FileInfoComparer() );

			int i = 0;
			foreach( FileInfo file in list )
				files[ i++ ] = file;
			return files;
		}

		/// <summary>
		/// Sorts the pairs in place with AssetSizeComparer and returns the same array.
		/// GenerateBackupSets deals assets in this order.
		/// </summary>
		AssetPlusSize[ ] SortAssetsPlusSizesDescendingBySize( AssetPlusSize [] aps )
		{
			ArrayList list = new ArrayList();

			foreach( AssetPlusSize asset in aps )
				list.Add( asset );
			list.Sort( new AssetSizeComparer() );

			int i = 0;
			foreach( AssetPlusSize asset in list )
				aps[ i++ ] = asset;
			return aps;
		}


		/// <summary>
		/// Polls the server only for a step not already recorded in lastCompletedTask. Scanning,
		/// erasing and any step not listed, such as JustStarted or Finished, count as done at once.
		/// RequestCD waits for a disc in the drive. A COMException is stored and rethrown to the
		/// caller.
		/// </summary>
		public override bool CompletedCurrentTask
		{
			get
			{
				bool done = true;
				if( CurrentTask != lastCompletedTask )
				{
					try 
					{
						switch( CurrentTask )
						{
							case BackupTask.ScanningAssets: done = true; break;
							case BackupTask.RequestCD: done = BlankCDPresent;	break;
							case BackupTask.Erasing: done = true; break;
							case BackupTask.EncodingSlideShow: done = Disc.IsEncodeSlideShowDone(); break;
							case BackupTask.Encoding: done = Disc.IsEncodeAssetsDone(); break;
							case BackupTask.Preparing: done = Disc.IsPrepareAssetsDone(); break;
							case BackupTask.Premastering: done = Disc.IsPremasterDone(); break;
							case BackupTask.Burning: done = Disc.IsBurnDone(); break;
						}
					}
					catch( COMException ce )
					{
						Trace( "Bronk! {0}", ce.ToString() );
						discWriterException = ce;
						throw ce;
					}
					if( done )
					{
						lastCompletedTask = CurrentTask;
						Trace( "{0} was just now completed.", CurrentTask );
					}
				}
				if( debugging )
					Trace( "{0} is {1}done.", CurrentTask, done ? "" : "not " );
				return done;
			}
		}

		/// <summary>
		/// The server's Succeeded calls report failure by throwing, so a COMException turns the
		/// result false after the server's error code is traced. Steps with no server call count as
		/// succeeded. StartNextTask calls this while holding the same lock on the same thread, so
		/// the lock is simply re-entered.
		/// </summary>
		public bool TaskSucceeded
		{
			get
			{
				lock(this)
				{
					bool success = true;
					try 
					{
						switch( CurrentTask )
						{
							case BackupTask.Encoding: Disc.EncodeAssetsSucceeded(); break;
							case BackupTask.EncodingSlideShow: Disc.EncodeSlideShowSucceeded(); break;
							case BackupTask.Preparing: Disc.PrepareAssetsSucceeded(); break;
							case BackupTask.Premastering: Disc.PremasterSucceeded(); break;
							case BackupTask.Burning: Disc.BurnSucceeded(); break;
						}
					}
					catch( COMException ce )
					{
						string s = "<unknown>";
						try
						{
							s = Disc.GetErrorCode().ToString() + " (" + ((HPODCoreErrorCode) Disc.GetErrorCode() ).GetTypeCode().ToString() + ")";
						}
						catch( Exception e )
						{
							Trace( "Failed to get errorcode information from the Disc: {0}", e );
						}
						Trace( "Error!  Code: {0}, Exception: {1}", s, ce );
						discWriterException = ce;
						success = false;
					}
					Trace( "{0} did{1} succeed.", CurrentTask.ToString(), success ? "" : "n't" );
					return success;
				}
			}
		}

		/// <summary>
		/// Returns the server's remaining-time figure for the steps the server runs. Other steps,
		/// and any exception, give -1.
		/// </summary>
		public override int TimeRemaining
		{
			get
			{
				try
				{
					switch( CurrentTask )
					{
						case BackupTask.Encoding:
							return Disc.GetEncodeAssetsTimeRemaining();
						case BackupTask.EncodingSlideShow:
							return Disc.GetEncodeSlideShowTimeRemaining();
						case BackupTask.Preparing:
							return Disc.GetPrepareAssetsTimeRemaining();
						case BackupTask.Premastering:
							return Disc.GetPremasterTimeRemaining();
						case BackupTask.Burning:
							return Disc.GetBurnTimeRemaining();
					}
				}
				catch( Exception e )
				{
					Trace( e.ToString() );
				}
				return -1;
			}
		}

		/// <summary>
		/// Burning uses the server's elapsed time. Other steps use whole seconds since
		/// startTimeOfCurrentTask; for example, 4,500 ticks gives 4. Exceptions give -1.
		/// </summary>
		public int TimeElapsedCurrentTask
		{
			get
			{
				try
				{
					if( CurrentTask == BackupTask.Burning )
						return Disc.GetBurnElapsedTime();
					else
						return (Environment.TickCount - startTimeOfCurrentTask) / 1000 ;
				}
				catch( Exception e )
				{
					Trace( e.ToString() );
				}
				return -1;
			}
		}

		/// <summary>
		/// Steps without server progress, and any exception, give -1.
		/// </summary>
		public override int ProgressPercentage
		{
			get
			{
				try
				{
					switch( CurrentTask )
					{
						case BackupTask.Burning:
							return Disc.GetBurnProgressPercent();
						case BackupTask.EncodingSlideShow:
							return Disc.GetEncodeSlideShowProgressPercent();
						case BackupTask.Encoding:
							return Disc.GetEncodeAssetsProgressPercent();
						case BackupTask.Preparing:
							return Disc.GetPrepareAssetsProgressPercent();
						case BackupTask.Premastering:
							return Disc.GetPremasterProgressPercent();
					}
				}
				catch( Exception e )
				{
					Trace( e.ToString() );
				}
				return -1;
			}
		}

		/// <summary>
		/// Selects the burner, asks for the lower of the desired and maximum speeds (a failed set
		/// is only traced), then checks for a disc. Without one, it moves to RequestCD, ejects, and
		/// either shows a message box or calls the GetDisc delegate. cdPresent is set only by that
		/// delegate, so the return value is true when the first check found a disc, and otherwise
		/// the negation of the delegate's answer.
		/// </summary>
		public bool GetAndPrepareBlankCD()
		{
			SelectFirstCDRW();
			bool cdPresent = false;
			try
			{
				int speed = desiredBurnSpeed;
				// Each MaxBurnSpeed read queries the drive for its speeds again.
				if( speed > MaxBurnSpeed )
					speed = MaxBurnSpeed;
				Trace( "SetBurnSpeed({0})", speed );
				try
				{
					Disc.SetBurnSpeed( speed );
				}
				catch( Exception e )
				{
					Trace( "Exception setting speed: {0}", e );
				}
				Trace( "CheckDiscInDrive()" );
				try
				{
					Disc.CheckDiscInDrive();
				}
				catch( Exception ce )
				{
					currentTask = BackupTask.RequestCD;
					Trace( ce.ToString() );
					Disc.Eject( true );
					if( GetDisc == null )
					{
						Trace( "GetDisc is null, popping up msg box" );
						MessageBox.Show( "Please insert a blank CD!" );
					}
					else
					{
						Trace( "GetDisc is NOT null, calling it..." );
						cdPresent = GetDisc.Invoke();
					}
				}
			}
			catch( Exception e )
			{
				Trace( e.ToString() );
			}
			return !cdPresent;
		}

		/// <summary>
		/// Runs under a lock. It first confirms that the current step finished and succeeded, then
		/// starts the next server step and records it in currentTask. It returns false when a step
		/// failed, validation failed, the last CD finished, or realBackup is off at the end of a
		/// CD, and true otherwise. A call made while a step is still running waits up to about a
		/// minute and then throws.
		/// </summary>
		public override bool StartNextTask()
		{
			lock(this)
			{
				if( startTimeOfCurrentBackupSet == 0 )
					startTimeOfCurrentBackupSet = Environment.TickCount;

				if( CompletedCurrentTask )
				{
					if( TaskSucceeded )
						Trace( "{0} finished successfully.", CurrentTask.ToString() );
					else  
					{
						// message keeps the failed step's name for the caller to show.
						message = CurrentTask.ToString() + " failed.";
						Trace( message );
						return false;
					}
				}
				else
				{
					Trace( "Error!!!  StartNextTask() was called before the current task completed; we'll pause a minute..." );
					Thread.Sleep( 1000 );
						
					// After the 1 s sleep, completion is polled once a second up to 60 more times,
					// and the method throws if the step is still busy.
					for( int i=0; i<60 && !CompletedCurrentTask; i++ )
					{
						Trace( "{0}.   Still not finished.  Zzz...", i );
						Thread.Sleep( 1000 );
					}
					if( !CompletedCurrentTask )
						throw new Exception( "Still not ready for next task!" );
				}

				// This timestamp drives TimeElapsedCurrentTask for the step started below.
				startTimeOfCurrentTask = Environment.TickCount;
				switch( CurrentTask )
				{
					// GenerateBackupSets reuses the existing sets unless assetsPerCd is null.
					case BackupTask.JustStarted:
						startTimeOfCurrentBackupSet = startTimeOfCurrentTask;
						startTimeOfCurrentCD = startTimeOfCurrentBackupSet;
						currentTask = BackupTask.ScanningAssets;
						GenerateBackupSets();
						break;
					case BackupTask.ScanningAssets:
						// Skipping burning passes over the disc request and erase, so the next
						// call goes straight to validation.
						if( SkipCDBurning )
							currentTask = BackupTask.Erasing;
						else
						{
							currentTask = BackupTask.RequestCD;
							GetAndPrepareBlankCD();
						}
						break;
					case BackupTask.RequestCD:
					{
						try
						{
							// Only rewritable discs are erased. Any failure is traced and the flow
							// still moves on to Erasing.
							if( tagHPODDiscType.HPODDiscTypeCDRWDisc == Disc.GetDiscType() )
								Disc.Erase();
						}
						catch( Exception e )
						{
							Trace( "{0}", e );
						}
						currentTask = BackupTask.Erasing;
						break;
					}
					case BackupTask.Erasing:
						if( ValidateAssets() )
						{
							Disc.EncodeSlideShow( true );
							currentTask = BackupTask.EncodingSlideShow;
						}
						else
						{
							// A failed validation stays on this step, as any failed step does, so
							// the caller reports it. The message comes from ValidateAssets.
							currentTask = BackupTask.Erasing;
							return false;
						}
						break;
					case BackupTask.EncodingSlideShow:
						// The encode steps use the album info that AddCurrentCDAssets or
						// AddSelectedAssets gave the server.
						Debug.Assert( Disc.AlbumInfo != null, "Disc.AlbumInfo is null!" );
						Disc.EncodeAssets( true );
						currentTask = BackupTask.Encoding;
						break;
					case BackupTask.Encoding:
						Disc.PrepareAssets( true );
						currentTask = BackupTask.Preparing;
						break;
					case BackupTask.Preparing:
						Disc.Premaster();
						currentTask = BackupTask.Premastering;
						break;
					case BackupTask.Premastering:
						// With "Skip CD Burning" set, the step after this Burn call is Finished,
						// so IsBurnDone is never polled and MarkCurrentCollectionAsBackedUp is not
						// run.
						int burnSpeed = Math.Min( desiredBurnSpeed, MaxBurnSpeed );
						bool burnExtraData = false;
						bool useFreespaceData = true;
						Disc.Burn( burnSpeed, burnExtraData, useFreespaceData );
						if( (int) Utils.GetHkcuValue( "Skip CD Burning", 0 ) == 1 )
							currentTask = BackupTask.Finished;
						else
							currentTask = BackupTask.Burning;
						break;
					case BackupTask.Burning:
					{
						Trace( "Burning finished, so now setting the current task to finished" );
						message = gstr["pt.FinishedCdXofX", CurrentCD, CdCount ];
						// Setting archive bits here lets incremental runs skip these assets later.
						MarkCurrentCollectionAsBackedUp();
						currentTask = BackupTask.Finished;
						break;
					}
					case BackupTask.Finished:
					{
						// For a further CD, JustStarted is set and the method calls itself on the
						// same thread. That inner call passes the completion checks for
						// JustStarted and at once regenerates or reuses the sets. Its return value
						// is ignored and this call returns true.
						Trace( "Okay, we've burned {0} CDs of {1}", CurrentCD, CdCount );
						if( !realBackup ) return false;
						if( CurrentCD >= CdCount )
						{
							Trace( "CurrentCD >= CdCount, ({0} >= {1}) so the whole enchilda is complete.", CurrentCD, CdCount );
							stopTimeOfCurrentBackupSet = Environment.TickCount;
							return false;
						}
						else
						{
							currentCd++;
							Trace( "Starting next CD which is number {0}", CurrentCD );
							currentTask = BackupTask.JustStarted;
							StartNextTask();
						}
						break;
					}
				}
			}
			return true;
		}

		public override void AddAncillaryFiles()
		{
			AddAncillaryFiles( new FileAdder( AddFile ) );
		}

		/// <summary>
		/// The parameter shadows the AddFile method, so the catalog, the two vault settings files,
		/// the asset data file, the generated AppName.js and any debug files present go through the
		/// passed delegate. AddManifestIniFile and AddVaultFiles call AddFile directly instead.
		/// </summary>
		void AddAncillaryFiles( FileAdder AddFile )
		{
			string vaultDir = Vault.Instance.VaultDir;
			string vaultDestDir = metaDir + "vault/";
			Trace( "Adding extra files." );
			AddFile( Utils.PathJoin( Utils.ImgMgrDir, @"ImageCatalog.mdb" ), metaDir + @"ImageCatalog.mdb" );
			AddFile( Utils.PathJoin( vaultDir, @"assetFiles.settings" ), vaultDestDir + @"assetFiles.settings" );
			AddFile( Utils.PathJoin( vaultDir, @"vaultFiles.settings" ), vaultDestDir + @"vaultFiles.settings" );

			FileInfo sourceDataFile = new FileInfo( Utils.PathJoin( Environment.GetEnvironmentVariable( "temp" ), assetDatafileName ) );
			AddFile( sourceDataFile.FullName, metaDir + sourceDataFile.Name );

			try
			{
				//******   Create and addthe javascript file for Memories Disc!
				string jsFilename = Utils.PathJoin( Environment.GetEnvironmentVariable( "temp" ), "AppName.js" );
				string jsDestination = @"/Pavilion/Protect/MemDisc/Include/AppName.js";

				// The script is rewritten on every call with the localized application name. Any
				// failure is traced and the script is left off the disc.
				StreamWriter sw = File.CreateText( jsFilename );  
				sw.WriteLine( string.Format( "PavProtectAppname = \"{0}\";", gstr["recover images"] ) );
				sw.Close();

				AddFile( jsFilename, jsDestination );
			}
			catch( Exception e )
			{
				Trace( "Failed to create and add the js file for Memories Disc/Recover integration! {0}", e );
			}

			string[] debugFiles = {@"c:\windows\temp\debugf.log", @"c:\windows\system\HpSysDrv.dat"};
			foreach( string filename in debugFiles )
				if ( File.Exists( filename ) )
					AddFile( filename, metaDir + new FileInfo( filename ).Name );
			AddManifestIniFile();
			AddVaultFiles( vaultDestDir );
		}

		/// <summary>
		/// Writes Manifest.ini in temp and adds it to /metadata/. Its Backup section holds the
		/// name, time, CD number and count, label, space used, maximum speed and two DLL file
		/// versions. Its Environment section holds machine details. The IniFile is disposed before
		/// AddFile runs. DiscSpaceUsed and MaxBurnSpeed each query the server. Any exception is
		/// traced and the file is not added.
		/// </summary>
		public void AddManifestIniFile()
		{
			try
			{
				//******   Create and addthe manifest.ini file
				string manifestIni = "Manifest.ini";
				string manifestIniFilename = Utils.PathJoin( Environment.GetEnvironmentVariable( "temp" ), manifestIni );
				string manifestIniDestination = metaDir + manifestIni;
				using( IniFile iniFile = new IniFile( manifestIniFilename ) )
				{
					string protectVersion = Utils.GetFileVersionInfo( Utils.PathJoin( Utils.CueDir, "ProtectTab.dll"), "FileVersion" );
					string coreVersion = Utils.GetFileVersionInfo( Utils.PathJoin( Utils.CueDir, "interop.hpodcore3.dll"), "FileVersion" );
					string section = "Backup";
					iniFile.SetValue( section, "Name", BackupName );
					iniFile.SetValue( section, "Time", BackupTime );
					iniFile.SetValue( section, "Time Ticks", BackupTime.Ticks );
					iniFile.SetValue( section, "CD Number", CurrentCD );
					iniFile.SetValue( section, "CD Count", CdCount );
					iniFile.SetValue( section, "Label", CurrentCdLabel );
					iniFile.SetValue( section, "Disc Space Used", DiscSpaceUsed );
					iniFile.SetValue( section, "LastBackupTime", BackupDisc.LastBackupTime );
					iniFile.SetValue( section, "Max Drive Speed", MaxBurnSpeed );
					iniFile.SetValue( section, "Backup and Restore Version", protectVersion );
					iniFile.SetValue( section, "Memories Disc Core Version", coreVersion );	
					// The install package entry is written only when the registry value is
					// non-empty.
					string installPackage = Utils.GetHkcuValue( "Install Package", "" ) as string;
					if( installPackage.Length > 0 )
						iniFile.SetValue( section, "IXVEVO Image Zone Install Package", installPackage );

					section = "Environment";
					iniFile.SetValue( section, "User", Environment.UserName );
					iniFile.SetValue( section, "OS Version", Environment.OSVersion );
					iniFile.SetValue( section, "CLR Version", Environment.Version );
					iniFile.SetValue( section, "Machine Name", Environment.MachineName );
					iniFile.SetValue( section, "System Directory", Environment.SystemDirectory );
					iniFile.SetValue( section, "Memory Used", Environment.WorkingSet );
				}
				if( debugging )
					Trace( "AddFile( {0}, {1}, {2} )", manifestIniFilename, manifestIniDestination, manifestIniDestination );
				AddFile( manifestIniFilename, manifestIniDestination, manifestIniDestination );
			}
			catch( Exception e )
			{
				Trace( "Failed to create or add the manifest.ini file.! {0}", e );
			}
		}

		/// <summary>
		/// Asks the vault for the files tied to the current CD's asset paths and adds each one
		/// under destDir with its own name. In logging mode the full list is logged. Nothing
		/// happens until AddCurrentCDAssets has set currentAssetList.
		/// </summary>
		void AddVaultFiles( string destDir )
		{
			if( currentAssetList != null )
			{
				string[] filenames = new string[ currentAssetList.Length ];
				for( int i=0; i < currentAssetList.Length; i++ )
					filenames[ i ] = currentAssetList[i].Pathname;

				StringCollection logList = new StringCollection();
				bool logging = Utils.Logging;
				foreach( FileInfo fi in Vault.Instance.GetVaultFilesForAssetList( filenames ) )
				{
					AddFile( fi.FullName, destDir + fi.Name, destDir + fi.Name );
					if( logging )
						logList.Add( fi.FullName );
				}
				if( logging )
				{
					StringBuilder sb = new StringBuilder();
					foreach( string str in logList )
					{
						sb.Append( str );
						sb.Append( Environment.NewLine );
					}
					Trace( "Sending vault list to log." );
					Utils.Log( sb.ToString() );
				}
			}
		}

		/// <summary>
		/// Exceptions are traced rather than thrown, and any false result sets message. For
		/// example, a CD of 40 assets with a root error listing 3 passes, while one listing all 40
		/// fails.
		/// </summary>
		bool ValidateAssets()
		{
			bool validated = false;
			IHPODAIRootError rootError = null;

			try
			{
				try 
				{
					// validated starts as whether Disc.ValidateAssets(true) returned without
					// throwing. The root error is examined only on that path, and a root error
					// listing every asset of the CD clears it.
					rootError = Disc.ValidateAssets( true );
					validated = true;
				}
				catch( COMException ce )
				{
						
					Trace( "ValidateAssets(true) - Exception: {0}", ce.Message );
					discWriterException = ce;
				}
				catch( Exception e2 )
				{
					Trace( "{0}{1}", e2.Message, e2.StackTrace );	
				}

				if( rootError == null )
					Trace( "Root Error is null -- no information to glean." );
				else
				{
					int assetCount = assetsPerCd[ currentCd ].Count;
					if( rootError.ForegroundAssetList.Count == assetCount )
					{
						Trace( "Can't continue -- All {0} assets are invalid!", rootError.ForegroundAssetList.Count );
						validated = false;
					}
					else
					{
						Trace( "{0} assets are invalid, {1} are valid, so it should be okay to continue.", rootError.ForegroundAssetList.Count, assetCount - rootError.ForegroundAssetList.Count );
						validated = true;
					}
				}
			}
			catch ( Exception e3 )
			{
				Trace( "{0} {1}", e3.Message, e3.StackTrace );
			}

			if( validated == false )
				message = "Validation of assets failed.";
			return validated;
		}


		/// <summary>
		/// Goes back to the first CD and the first step, clears the error and message, and releases
		/// the server so that the next Disc access builds a new one. assetsPerCd is kept as it is.
		/// </summary>
		public override void Reset()
		{
			currentCd = 0;
			currentTask = BackupTask.JustStarted;
			startTimeOfCurrentBackupSet = 0;
			discWriterException = null;
			message = "";
			Disc = null;  //Setting this to null will free it.
		}

		/// <summary>
		/// Acts only while WorkInProgress. Burning, preparing and premastering have cancel calls;
		/// Encoding and all other steps have none. Failures are stored or traced, not thrown.
		/// </summary>
		public override void CancelProcess()
		{
			if( WorkInProgress )
			{
				try 
				{
					switch( CurrentTask )
					{
						case BackupTask.Burning: Disc.CancelBurn(); break;
						case BackupTask.Encoding: break;
						case BackupTask.Preparing: Disc.CancelPrepareAssets(); break;
						case BackupTask.Premastering: Disc.CancelPremaster(); break;
					}
				}
				catch( COMException ce )
				{
					Trace( "Cancelling process {1} failed. {0}", CurrentTask.ToString(), ce.ToString() );
					discWriterException = ce;
				}
				catch( NotImplementedException nie )
				{
					Trace( "Cancellation of this step is not implemented by Memories Disc Core ({0}).", nie.Message );
				}
			}
		}

		/// <summary>
		/// On a COMException it reports one byte over maxDiscSpaceUsed, so OverFilled reads true.
		/// </summary>
		public override long DiscSpaceUsed
		{
			get
			{
				try
				{
					return Disc.GetDiscSpaceUsed();
				}
				catch( COMException ce )
				{
					Trace( "Disc.GetDiscSpaceUsed() threw an exception: {0}.", ce.ToString() );
					return maxDiscSpaceUsed + 1;
				}
			}
		}

		public override bool OverFilled
		{
			get
			{
				return DiscSpaceUsed > maxDiscSpaceUsed;
			}
		}

		bool SkipCDBurning
		{
			// Read from the registry on every access. A value of 1 skips the disc request and
			// erase.
			get { return (int) Utils.GetHkcuValue( "Skip CD Burning", 0 ) == 1; }
		}

		/// <summary>
		/// Runs the base reset, then releases the server so the next CD gets a fresh one.
		/// </summary>
		public override void ResetCurrentCD()
		{
			base.ResetCurrentCD();
			Disc = null;  //Setting this to null will free it.
		}

		public override void EmptyBuffer()
		{
		}

		/// <summary>
		/// Sets the archive bit of the current disc's pictures once it is burned.
		/// </summary>
		public override void MarkCurrentCollectionAsBackedUp()
		{
			// currentAssetList must already be set by AddCurrentCDAssets; looping over null
			// throws.
			foreach( AssetInfoProxy asset in currentAssetList )
				asset.Archive = true;
		}

		public override int CDsNeeded
		{
			get
			{
				// Returns Int32.MaxValue whatever the assets; CdCount holds the computed CD count.
				return Int32.MaxValue;
			}
		}

		/// <summary>
		/// Matches the two-argument AddFile, so AddAncillaryFiles can take its file adder as a
		/// parameter.
		/// </summary>
		delegate void FileAdder( string srcFileAbsPath, string destFileRelPath );
	}
}
