using System;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.IO ;	// Streams are defined in IO namespace


using Microsoft.Win32;

using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// DiscWriterComponent -  really a CD burner component used to figure out which if any
	/// drives support burning CDs.
	/// Designer support - Erase CD dialog needs it, latest and greatest hardware needs it - no writable drives different message.
	/// Limitation on function - writable checks happen asynchrounously, should only happen when necessary
	/// to keep time lag and creating new threads and new AxDSK_WRIT objects down
	/// </summary>
	public class DiscWriterComponent: System.ComponentModel.Component
	{
		
		#region Shared Code for reading and writing the writable drives to the registry.
		private static string keyName = @"SOFTWARE\MellaDor\DigitalImaging\Plus\DiscWriter";
		private static string writablesItemName = "writables";  // The registry key name to store written string values
		/// <summary>
		/// Reads the semicolon-separated drive list written by SaveWritablesToReg.
		/// </summary>
		private static string[] GetWritablesFromReg()
		{
			string WritableDrives = "";
			RegistryKey regKey;
			try 
			{
				regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName);
				if (regKey != null) 
				{
					WritableDrives = regKey.GetValue(writablesItemName, "") as string; 
					regKey.Close();
				}
			}
			catch (System.Exception e) 
			{
				Utils.Trace(null, "{0}", e);
			}
			// A missing key or value gives an empty array, as does an empty stored list.
			return WritableDrives.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);
		}
		private static void SaveWritablesToReg(string [] writersArray)
		{
			try 
			{
				using (RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName, true))
				{
					// OpenSubKey does not create the key, so nothing is saved until the key exists. An
					// empty list also leaves the stored value unchanged. Opening this key for writing
					// can fail without sufficient rights; that is logged, not thrown.
					if ((regKey != null) && (writersArray != null) && (writersArray.Length > 0)) 
					{
						// Uses the same separator that GetWritablesFromReg splits on.
						string writables = Utils.JoinString(writersArray, ";");
						regKey.SetValue(writablesItemName, writables);
						regKey.Close();
					}
				}
			}
			catch (System.Exception e)
			{
				Utils.Trace(null, "{0}", e);
			}
		}
		#endregion Shared Code for reading and writing the writable drives to the registry.
		
		/// <summary>
		/// Used with return value from discWriteObject.Status( DSK_WRITLib.statusid.statusidHResult );
		/// </summary>
		private enum statusid 
		{
			/// <summary>
			/// These numbers are cast to int and passed to the control's Status, so they must not
			/// be renumbered.
			/// </summary>
			statusidNone               = 0, 
			statusidQueryCancel        = 1, 
			statusidNotifyPnPActivity  = 2, 
			statusidCompletedSteps     = 3, 
			statusidTotalSteps         = 4, 
			statusidCompleted          = 5, 
			statusidTotal              = 6, 
			statusidCurrentTrack       = 7,
			statusidTotalTracks        = 8, 
			statusidBurnSeconds        = 9,
			statusidClosingSeconds     = 10,
			statusidBurnResult         = 11, 
			statusidEraseResult        = 12, 
			statusidHResult            = 13
		}

		private System.ComponentModel.Container components = null;
		
		private bool	finishedGathering = false;		// set after gathering is done.
		/// <summary>
		/// Field initializers read the registry for every instance, before either constructor body
		/// runs.
		/// </summary>
		private DateTime lastTimeOfRealCheck = DiscWriterComponent.GetLastTimeOfRealCheckFromReg(); 
		private string[] writables = DiscWriterComponent.GetWritablesFromReg();	// all writables, regardless if they are writable just for erasing
		

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="container"></param>
		public DiscWriterComponent(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
			GatherWritables();
		}


		/// <summary>
		/// True iff any writables have been gathered.
		/// </summary>
		public bool LiveData=>finishedGathering;

		private void GatherWritables()
		{
			writables = null;
			System.Threading.Thread gatherer = new System.Threading.Thread( new System.Threading.ThreadStart( UpdateWritablesInTheBackground ) );
			gatherer.IsBackground = true;
			gatherer.Start();
		}

		/// <summary>
		/// Given a DSK_WRITLib object, and a drive path, set the objects drive + subfolder member, then
		/// call the .Write method via Status - see if it a valid check.
		/// Known successful calls return values:
		/// -2147220977, -2147220976, -2147220975, -2147220974, -2147220973, -2147220954, 0 - not 
		/// writable for media
		/// To figure out what the above numbers mean, see: 
		/// http://support.microsoft.com/default.aspx?scid=kb;en-us;q291596
		/// </summary>
		public static bool IsDriveWritable(AxDSK_WRITLib.AxDSK_WRIT discWriteObject, string driveSpec) 
		{
			bool ret = false;
			// store original writer settings
			string originalDrive = discWriteObject.Drive;
			string originalFolder = discWriteObject.Folder;
			try
			{
				// DSK_WRIT.DSK_CONFIG.DevicePath expects strings like "G:\\" - backslash alone not enough
				// and never the less "G" returns bogus - as in no error returned
				string threeLetterDrive = ToThreeLetterDrive(driveSpec);
				// set to test drive
				discWriteObject.Drive = threeLetterDrive;
				// Drive and Folder were saved above so the caller's settings on the control
				// survive the probe; both are set back afterwards. An empty folder points the
				// probe at the drive root.
				discWriteObject.Folder = "";
				discWriteObject.Write(); // no call to check the drive except to call the write operation
				// The outcome of Write is read back as an HRESULT through Status.
				int driveStatus = discWriteObject.Status((int)DiscWriterComponent.statusid.statusidHResult);
				// Each listed code maps to writable or not writable; any unlisted code counts as
				// not writable.
				switch (driveStatus) 
				{
					case (int) HRESULT.IMAPI_E_MEDIUM_NOTPRESENT:
					case (int) HRESULT.IMAPI_E_DEVICE_STILL_IN_USE:
					case (int) HRESULT.IMAPI_E_CANNOT_WRITE_TO_MEDIA:
					case 0:
						ret = true;
						break;
					case (int) HRESULT.IMAPI_E_MEDIUM_INVALIDTYPE:
					case (int) HRESULT.IMAPI_E_DEVICE_NOPROPERTIES:
					case (int) HRESULT.IMAPI_E_DEVICE_NOTACCESSIBLE:
					case (int) HRESULT.IMAPI_E_DEVICE_NOTPRESENT:
					case (int) HRESULT.IMAPI_E_DEVICE_INVALIDTYPE:
					case (int) HRESULT.IMAPI_E_FILEEXISTS:
					case (int) HRESULT.IMAPI_E_NOACTIVERECORDER:
						ret = false;
						break;
					case -2147024894:  // File not found, but a drive exists.
						ret = true;
						break;
					default:
						ret = false;
						break;
				}
			}
			catch (System.Exception e)
			{
				// Any exception makes the drive count as not writable.
				Utils.Trace(null, "{0}", e);
			}
			finally
			{
				// set back to the original settings
				discWriteObject.Drive = originalDrive;
				discWriteObject.Folder = originalFolder;
			}
			return ret;
		}

		/// <summary>
		/// So slow, it should kick off a thread and go in the background to do this.
		/// </summary>
		private void UpdateWritablesInTheBackground()
		{
			finishedGathering = false;	// reset the gate
			ArrayList checkedWritables= new ArrayList();
			AxDSK_WRITLib.AxDSK_WRIT discWriteObject = new AxDSK_WRITLib.AxDSK_WRIT();
			((System.ComponentModel.ISupportInitialize)(discWriteObject)).BeginInit();
			discWriteObject.SingleSession = 0;
			discWriteObject.Enabled = true;
			discWriteObject.Name = "dsk_writ_ComControl";
			discWriteObject.Visible = false;
			((System.ComponentModel.ISupportInitialize)(discWriteObject)).EndInit();
			foreach (string driveSpec in Utilities.DriveInfo.CDDrives)
				if (IsDriveWritable(discWriteObject, driveSpec)) 
					checkedWritables.Add(driveSpec);
			discWriteObject.Dispose();
			if (checkedWritables.Count > 0) 
				writables = (string[])checkedWritables.ToArray(typeof(string));
			else 
				writables = new string[0];
			DiscWriterComponent.SaveWritablesToReg(writables);
			this.finishedGathering = true;
		}

		private static string ToThreeLetterDrive(string driveString) 
		{
			string threeLetterDrive = driveString;
			// Null or empty input comes back unchanged. Otherwise "g" and "g:" both become "G:\",
			// and "g:\temp" is cut to "G:\".
			if ((threeLetterDrive != null) && (threeLetterDrive.Length > 0)) 
			{
				char PathSeparator = Path.DirectorySeparatorChar;
				// stretch to three letters
				if (threeLetterDrive.Length == 1) threeLetterDrive += ":";
				if (threeLetterDrive.Length == 2) threeLetterDrive += PathSeparator;
				// truncate to three letters
				if (threeLetterDrive.Length > 3) threeLetterDrive = threeLetterDrive.Substring(0, 3);
				// normalize 
				threeLetterDrive = threeLetterDrive.ToUpper();
				// These checks run only in Debug builds; release builds return malformed input as
				// it stands.
				Debug.Assert(char.IsLetter(threeLetterDrive[0]), "Bad drive letter!");
				Debug.Assert(threeLetterDrive[1]==':', "Bad drive character");
				Debug.Assert(threeLetterDrive[2]==PathSeparator, "Bad path separator!");
			}
			return threeLetterDrive;
		}
		/// <summary>
		/// This constructor neither joins a container nor gathers drives. The drive list still
		/// comes from the registry through the field initializers.
		/// </summary>
		public DiscWriterComponent() 
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Writable drives returns list of writable CD drive names.  The list is empty for 
		/// systems that have no writable drives and it is NULL when the search
		/// is still going on.  Design the UI carefully around NULL vs. Empty
		/// cases.
		/// NULL - Search in progress
		/// Empty - Search complete, no writer
		/// Non-Empty - Search complete, at least one writer
		/// </summary>
		public string[] WritableDrives => writables;

		/// <summary>
		/// Looks up this components last start time (record of when the last writble check
		/// was done)
		/// </summary>
		/// <remarks>(As opposed to all of the components available on a form.)</remarks>
		/// <returns>DateTime.MinValue or the DateTime of the last recorded check for writable
		/// drives.</returns>
		private static DateTime GetLastTimeOfRealCheckFromReg()
		{
			// DateTime.MinValue is returned when the key is missing or reading fails.
			DateTime t = DateTime.MinValue;
			try
			{
				RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName);
				if (regKey != null)
				{
					t = (DateTime)regKey.GetValue(DiscWriterComponent.writablesItemName, DateTime.MinValue);
					regKey.Close();
				}
			}
			catch (System.Exception e)
			{
				Utils.Trace(null, "{0}", e);
			}
			return t;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}
		#endregion
	}

	public class FileInfoComparer : IComparer {
		public int Compare(Object x, Object y) {
			FileInfo a = x as FileInfo;
			FileInfo b = y as FileInfo;
			// Nulls and non-FileInfo items throw, so every item being sorted must be a FileInfo.
			if ((a == null) || (b == null)) 
				throw new NullReferenceException("Both objects must be FileInfo objects!");
			// Only Length is compared. Files of equal size compare as 0 and may end up in any
			// order.
			if (descendingSort) 
				return b.Length.CompareTo(a.Length);
			else
				return a.Length.CompareTo(b.Length);
		}
		public bool descendingSort = true;
	}
}
