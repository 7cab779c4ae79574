using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Web;

using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	public delegate bool GetDiscCallback();

	public abstract class BackupDisc
	{
		/// <summary>
		/// These statics are shared by every BackupDisc instance. They start as the current time
		/// until a stored value is read.
		/// </summary>
		protected static bool lastBackupTimeWasRetrieved = false;
		protected static DateTime lastBackupTime = DateTime.Now;
		protected static DateTime lastIncrementalBackupTime = DateTime.Now;
		protected bool cancelled = false;

		protected bool backupTimeWasSet = false;
		protected DateTime backupTime = DateTime.Now;
		
		protected int startTimeOfCurrentBackupSet;
		protected int stopTimeOfCurrentBackupSet;

		// Keep track of time during a full disc write so that we can estimate the time remaining.
		// We must track this time for each major task.
		protected int startTimeOfCurrentTask;
		protected int startTimeOfCurrentCD;

		protected string message = ""; // Allow us to pass messages to the UI on a per method basis.

		// Handle Exception that may be thrown by DiscMaster Pro 7 (IX)
		public COMException discWriterException;
		protected BackupTask currentTask = BackupTask.JustStarted;
		/// <summary>
		/// This count is 0-based, and CurrentCD adds one for display.
		/// </summary>
		protected int currentCd = 0; // Allows BackupManager to scan for new assets as each new CD is written.
		protected int cdCount = 0;


		protected GString gstr = GString.Instance; // Localization

		protected string backupName = null;
		protected string genericTitle = null;
		protected string genericCdLabel = null;

		// Delegate to track callback method provided by user to track progress.
		private ProgressEventDelegate progressHandlers; // Will hold method provided by user.
		public event ProgressEventDelegate OnBackupProgress {
			add {
				// Synchronized allows for multi-threaded apps to access, or manipulate the following
				// block of code in a synchronized fashion to ensure that local values are consistent
				// amongst all threads.  Sure keeps things safe.  Can also be accomplished by using
				// a locking mechanism in C# using the lock command.
				lock(this) { progressHandlers += value; } }
			remove {
				lock(this) { progressHandlers -= value; } }
		}

		// Delegate to track callback method provided by user to return results.
		private DiscCompletedEventDelegate finishedHandlers; // Will hold method provided by user.
		public event DiscCompletedEventDelegate OnBackupFinished {
			add {
				lock(this) { finishedHandlers += value; } }
			remove {
				lock(this) { finishedHandlers -= value; } }
		}




		// Members to be overridden by child BackupDisc objects.
		
		
		public GetDiscCallback GetDisc;
		public abstract void AddAncillaryFiles(); // Some of the backup processes do their own thing about this point.
		public abstract void AddFile(string sourceFilename, string destFilename);
		public virtual void Reset() {}
		public virtual void ReInit() {}


		public virtual void CancelProcess() {
			// Keep track of this status through the NotifyProgress event - back out gracefully.
			cancelled = true;
		}


		public abstract int CDsNeeded { get; }
		public virtual void SelectCdAssets(int cdNumber) {
			// Display upcoming CD Assets within Viewer but stop short of proceeding with backup.
			// Eject disc if necessary - assign backup manager event handlers.  This allows us
			// to review assets for each CD,
		}

		public virtual ArrayList[] GenerateBackupSets() { return null; }
		public virtual long DiscSpaceUsed { get { return 0; } }
		public virtual bool OverFilled { get { return false; } }
		public virtual void AddCurrentCDAssets() {}
		public virtual void AddSelectedAssets() {} // Add assets that have been "checked" in select mode
		/// <summary>
		/// The setter ignores its value. Subclasses that need to set the disc must override it.
		/// </summary>
		public virtual int CurrentCD { get { return currentCd + 1; } set {} } // Because it is 0 based.
		public virtual bool CompletedCurrentTask { get { return true; } }
		public virtual int ProgressPercentage { get { return 0; } }
		public virtual void Eject() {}
		public virtual bool StartNextTask() { return true; }
		public abstract void EmptyBuffer();
		
		

		/// <summary>
		/// Launches the Backup Reminder ballon window.
		/// </summary>
		/// <returns>true if the reminder launched; otherwise, false.</returns>
		public static bool LaunchReminder() {
			bool launchedReminder = false;
			int daysToWait;
			// Both registry values default when missing: reminders are on (1) and the wait is 90
			// days. Both are cast straight to int.
			if ((int)Utils.GetHkcuValue("Reminder Enabled",1) == 1) {
				daysToWait = (int)Utils.GetHkcuValue("Days To Wait Before Backup Reminder", 90);

				// check the last backup and see if we need to launch the backup check
				if (System.DateTime.Now.Subtract(BackupInfo.DateTimeLastBackup).TotalDays > daysToWait) {
					// check the time elapsed since last reminded and see if it exceeds the period between reminders
					if (System.DateTime.Now.Subtract(BackupInfo.DateTimeLastReminded).TotalDays > daysToWait) {
						launchedReminder = true;
					}
				}

				// launch BalloonMsg.exe now
				if (launchedReminder) {
					// The reminder time is stored before anything is launched. If a later step
					// throws, the exception reaches the caller, and no new reminder appears until
					// the period passes again.
					BackupInfo.DateTimeLastReminded = System.DateTime.Now;
					string prog = (string)Utils.GetHkcuValue("Reminder Launch", Utils.PathJoin(Utils.CueDir, "hpqthb08.exe"));
					string param = (string)Utils.GetHkcuValue("Reminder Params", "/Activate ProtectTab /AddToTray LaunchBackup.jpg");
					string extIcon = (string)Utils.GetHkcuValue("Reminder Icon", "c:\\windows\\system32\\shell32.dll,10");
					GString gstr = GString.Instance;
					string title = gstr["pt.backup my images"];
					string text = gstr["pt.backup all images"];

					// Get the music note icon and append to the text string
					try {
						string sharedPath = Environment.GetFolderPath(System.Environment.SpecialFolder.System);
						text = text + "  " + Utils.LoadResourceString(Utils.PathJoin(sharedPath,"shell32.dll"),12569);
					} 
					catch {
					}

					// set the time to display the balloon window
					int displayTime = (int)Utils.GetHkcuValue("Reminder Balloon Display Time", 7 * 24 * 60 * 60);

					string stanza = "default";
					string tempPath = System.Environment.GetEnvironmentVariable("temp");
					// The balloon program receives only the path of this ini file. Every setting
					// it shows comes from the "default" section written below.
					IniFile ifle = new IniFile(Utils.PathJoin(tempPath,Utils.NextHex + ".ini"));
					ifle.SetString(stanza, "Icon", extIcon);
					ifle.SetString(stanza, "Title", title);
					ifle.SetString(stanza, "Description", text);
					ifle.SetString(stanza, "AppPath", prog);
					ifle.SetString(stanza, "Parameter", param);
					ifle.SetString(stanza, "Time", displayTime.ToString());

					// launch balloon window
					string balloonCmd = (string)Utils.GetHkcuValue("Reminder Program", Utils.PathJoin(Utils.CueDir, "BalloonMsg.exe"));
					Process.Start(balloonCmd, ifle.Info.FullName);
				}
			}			
			return launchedReminder;
		}



		
		
		/// <summary>
		/// The name of the backup data set.
		/// </summary>
		public virtual string BackupName {
			get {
				// Name the backup after the user name to make an effort
				// to keep each backup set unique - another way to discern backups
				// from other user's data assets.
				if (backupName == null)
					backupName = Environment.UserName + " " + gstr["pt.backup"] + " " + BackupTime;
				return backupName;
			}
		}

		public static string LastFullBackupName {
			get {
				return (string)Utils.GetHkcuValue("Last Backup Name", "");
			}
		}

		public static string LastIncrementalBackupName {
			get {
				return (string)Utils.GetHkcuValue("Last Incremental Backup Name", "");
			}
		}





		/// <summary>
		/// The time of the last backup.
		/// </summary>
		public static DateTime LastBackupTime {
			get {
				if (!lastBackupTimeWasRetrieved) {
					// If the stored date can't be read, the current time is used. That makes an
					// unreadable date look like a backup that just ran.
					try { // Don't let this screw up an entire backup.
						lastBackupTime = BackupInfo.DateTimeLastBackup;
					} catch (Exception e) {
						Utils.Trace(null, "Failed to get last backup date from registry: {0}", e);
						lastBackupTime = System.DateTime.Now;
					}
				}
				return lastBackupTime;
			}
		}
		public static DateTime LastIncrementalBackupTime {
			get {
				if (!lastBackupTimeWasRetrieved) {
					try { // Don't let this screw up an entire backup.
						lastIncrementalBackupTime = BackupInfo.DateTimeLastIncrementalBackup;
					} catch (Exception e) {
						Utils.Trace(null, "Failed to get last backup date from registry: {0}", e);
						lastIncrementalBackupTime = System.DateTime.Now;
					}
				}
				return lastIncrementalBackupTime;
			}
		}

		/// <summary>
		/// The time of this backup for the incremental backup.
		/// </summary>
		public DateTime BackupTime {
			get {
				// The time is fixed on first read. BackupName, TempDir and SaveBackupTime all use
				// it, so they share one timestamp for the life of this object.
				if (!backupTimeWasSet) {
					backupTime = System.DateTime.Now;
					backupTimeWasSet = true;
				}
				return backupTime;
			}
		}
		/// <summary>
		/// Protect the preference setting and sets the current value.
		/// </summary>
		public void SaveBackupTime() {
			try {
				// The incremental flag chooses which date and name pair is written. It is true
				// unless a caller or subclass clears it.
				if (incremental) {
					BackupInfo.DateTimeLastIncrementalBackup = BackupTime;
					Utils.SetHkcuValue("Last Incremental Backup Name", ToString());
				} else {
					BackupInfo.DateTimeLastBackup = BackupTime;
					Utils.SetHkcuValue("Last Backup Name", ToString());
				}
			}
			catch {
				Trace("Failed to save backup time.");
			}

		}

		private string Trace(string msg, params object[] things) {
			return Utils.Trace(this, msg, things);
		}

		public bool Croaked {
			get {
				// This stays true once an exception is stored, until the current CD is reset for a retry.
				if (discWriterException != null)
					return true;
				else
					return false;
			}
		}

		public string Message {
			get { return message; }
		}

		public virtual void ResetCurrentCD() {
			currentTask = BackupTask.JustStarted;
			discWriterException = null;
			startTimeOfCurrentBackupSet = 0;
		}

		public virtual int CdCount {
			get { return -1; }	// DEFAULT
		}

		public virtual bool WorkInProgress {
			get {
				// realBackup is true when "Fake Backup with Selection" is 0 or missing.
				if (realBackup) {
					// for the first CD, we say that no backup is in progress before we start writing it!
					// for the last CD, we say that the backup is in progress, before we close the final session!
					if (CurrentCD == 1 && CurrentTask == BackupTask.JustStarted) {
						return false;
					}
					if (CurrentCD == CdCount) {
						return !( CurrentTask == BackupTask.Finished );
					}
				} else {
					// Outside a real backup, a stored disc writer exception also ends the work in
					// progress.
					return !(
						CurrentTask == BackupTask.JustStarted 
						|| CurrentTask == BackupTask.Finished 
						|| discWriterException != null 
						);
				}
				return true;
			}
		}

		public virtual BackupTask CurrentTask {
			get { return currentTask; }
		}
		
		// thumbnail message in backup
		public virtual string CurrentCdLabel {
			get {
				if (genericCdLabel == null) return "";
				// genericCdLabel is a format string. Its {0} receives the 1-based CD number.
				return String.Format(genericCdLabel,CurrentCD);
			}
		}

		public virtual int TimeRemaining {
			get { return 0; }
		}
		protected void StartingTask() {
			startTimeOfCurrentTask = Environment.TickCount;
		}


		
		public virtual bool BackupCompleted {
			get { return true; } // Always OK for the base implementation.
		}
		
		
		public virtual int TimeElapsed	{
			// The result is in milliseconds. Unchecked int subtraction keeps it correct across a
			// TickCount wraparound, as long as the interval is shorter than about 24.9 days.
			get { return Environment.TickCount - startTimeOfCurrentTask; }
		}
		
		

		// Create the asset data file that is accompanied with the backup data.
		protected void CreateAssetDataFile(AssetInfoProxy[] assets, string filepath) {
			Trace("There are {0} assets going into \"{1}\"",assets.Length,filepath);
			FileStream assetDataFile = new FileStream(filepath,FileMode.Create);
			AssetData[] assetData;
			assetData = new AssetData[assets.Length];
			for (int i = 0; i < assets.Length; i++) assetData[i] = new AssetData(assets[i]);
			// The "Use Soap" registry flag picks the serializer. Whatever reads this file back
			// must use the same formatter.
			if ((int)Utils.GetHkcuValue("Use Soap",0) == 1) new SoapFormatter().Serialize(assetDataFile,assetData);
			else new BinaryFormatter().Serialize(assetDataFile,assetData);
			assetDataFile.Close();
		}


		protected void CreateAssetDataFile(AssetData[] assetData,string filepath) {
			Trace("There are {0} assets going into \"{1}\"",assetData.Length,filepath);

			// Any failure is traced and swallowed, so a missing data file does not stop the
			// backup.
			try {
				FileInfo fi = new FileInfo(filepath);
				if (!Directory.Exists(fi.DirectoryName)) {
					Directory.CreateDirectory(fi.DirectoryName);
					Trace("The directory {0} was missing, so I created it.",fi.DirectoryName);
				}
				// This check runs again after CreateDirectory, so the write is attempted only when
				// the folder really exists.
				if (Directory.Exists(fi.DirectoryName)) {
					FileStream assetDataFile = new FileStream(filepath,FileMode.Create);
					if ((int)Utils.GetHkcuValue("Use Soap",0) == 1) new SoapFormatter().Serialize(assetDataFile,assetData);
					else new BinaryFormatter().Serialize(assetDataFile,assetData);
					assetDataFile.Close();
				} else Trace ("Couldn't create asset data file, because {0} doesn't exist.",fi.DirectoryName);

			} catch (Exception e) {
				Trace("Bronk!  {0}",e);
			}
		}

		public string TempRootDir {
			get {
				// This is rooted at the %temp% environment variable, which can differ between user
				// accounts.
				return Path.Combine(System.Environment.GetEnvironmentVariable("temp"),"HPIZBackup");
			}
		}

		public string TempDir {
			get {
				string tempDir = Path.Combine(TempRootDir,imageZoneRootDir);
				// The folder name puts year-month-day before hour.minute.second, with two-digit
				// zero padding, so a time of 9:05:03 ends in "_09.05.03". It uses no colons
				// because Windows folder names can't contain them.
				return Path.Combine(tempDir,
					String.Format(
						"{0}-{1}-{2}_{3}.{4}.{5}",
						this.BackupTime.Year,
						this.BackupTime.Month.ToString("00"),
						this.BackupTime.Day.ToString("00"),
						this.BackupTime.Hour.ToString("00"),
						this.BackupTime.Minute.ToString("00"),
						this.BackupTime.Second.ToString("00")
					)
				);
			}
		}

		// trying this out for incremental backups
		private string UrlEncode(string s) {
			return HttpUtility.UrlEncode(s);
		}

		private string UrlDecode(string s) {
			return HttpUtility.UrlDecode(s);
		}



		private bool AddManifestAssetEntry(string manifestFile,string sourceFile, string hashName) {
			IniFile ifle = new IniFile(manifestFile);

			ifle.SetString("Assets",UrlEncode(sourceFile),hashName);
			if (manifestFile == null || manifestFile.Length > 0) throw new NotImplementedException("Not ready for action, Jackson!");
			return true;

		}
		private string GetManifestAssetEntry(string manifestFile, string sourceFile) {
			IniFile ifle = new IniFile(manifestFile);

			return ifle.GetString("Assets",UrlEncode(sourceFile),"");
		}

		/// <summary>
		/// This call will fire the OnBackupProgress event only when
		/// nextProgressNotificationTick has been satisfied.  Call it
		/// in a loop.  This allows the main loop to run at its normal speed
		/// while maintaining the intervals for the update periods.
		/// </summary>
		/// <param name="args"></param>
		protected void SendProgressNotification(BackupProgressEventArgs args)
		{
			// No sense in dictating how often the user fires client event.  Do the
			// client a favor and do the checking internally.  No sense in having client
			// checks for if (backupTicks > nextTick);
			if (Environment.TickCount - nextProgressNotificationTick >= 0) {
				nextProgressNotificationTick = Environment.TickCount + progressNotificationFrequency;
				try {
					// A handler that throws is only traced, so a failing UI callback can't abort
					// the backup.
					if (progressHandlers != null) progressHandlers(this,args);
				} catch (Exception e) {
					Trace("Unable to update progress.  {0}",e);
				}
			}
		}
		private int nextProgressNotificationTick = Environment.TickCount;
		private int progressNotificationFrequency = 1000; // 500 seemed too fast and the progress estimates were jumpy.
		protected void SendFinishedNotification(BackupFinishedEventArgs args) {
			try {
				// As with progress, exceptions from the finished handler are traced and swallowed.
				if (finishedHandlers != null) finishedHandlers(this,args);
			} catch (Exception e) {
				Trace("Unable to send finished notification.  {0}",e);
			}
		}


		// Oh yeah, incremental backups.
		protected bool incremental = true;
		public virtual bool Incremental {
			get { return incremental;  }
			set { incremental = value; }
		}


		private long availableDiscSpace = 0;
		public long AvailableDiscSpace {
			get { return availableDiscSpace; }
			set { availableDiscSpace = value; } 
		}

		/// <summary>
		/// This is read once, when each instance is created. Later registry changes don't affect an
		/// existing object.
		/// </summary>
		protected bool realBackup = ((int)Utils.GetHkcuValue("Fake Backup with Selection",0) == 0);
		protected string imageZoneRootDir = @"IXVEVO Image Zone Backups";


		public virtual void MarkCurrentCollectionAsBackedUp() {
		}

	}




	// escapsulate args passed in EventHandler
	public class BackupFinishedEventArgs : EventArgs
	{
		int cdNo = 0;
		bool finishedWithAllCDs = false;

		public BackupFinishedEventArgs(bool finishedAll, int cdNo) {
			finishedWithAllCDs = finishedAll;
			this.cdNo = cdNo;
		}

		public bool FinishedWithAllCDs {
			get { return finishedWithAllCDs; }
			set { finishedWithAllCDs = value; }
		}

	}


}
