using System;
using System.Collections;
using System.IO;

namespace IXVEVO.CUE.TALSALIA.Utilities
{
	/// <summary>
	/// Disc drives: the machine's optical drives and the folders of the setting "Disc Drives" (';'-separated).
	/// A folder drive writes; a backup disc is a drive holding a backup's layout.
	/// </summary>
	public static class DriveInfo
	{
		private static System.IO.DriveInfo[] OpticalDrives
		{
			get { return Array.FindAll(System.IO.DriveInfo.GetDrives(), d => d.DriveType == DriveType.CDRom); }
		}

		/// <summary>
		/// Drive specs without a trailing separator ("D:" or a folder).
		/// </summary>
		public static string[] CDDrives
		{
			get
			{
				ArrayList drives = new ArrayList();
				foreach (System.IO.DriveInfo d in OpticalDrives)
					drives.Add(d.Name.TrimEnd('\\', '/'));
				foreach (string folder in ((string)Utils.GetHkcuValue("Disc Drives", "")).Split(';'))
					if (folder.Trim().Length > 0)
						drives.Add(folder.Trim().TrimEnd('\\', '/'));
				return (string[])drives.ToArray(typeof(string));
			}
		}

		/// <summary>
		/// Every drive counts as a writer (nothing here tells a reader from a writer).
		/// </summary>
		public static string[] CDWriters
		{
			get { return CDDrives; }
		}

		public static string[] DVDWriters
		{
			get { return CDDrives; }
		}

		public static string DefaultCDWriter
		{
			get { string[] writers = CDWriters; return writers.Length > 0 ? writers[0] : null; }
		}

		public static int DefaultCDWriterSpeed
		{
			get { return Convert.ToInt32(Utils.GetHkcuValue("Default Burn Speed", 8)); }
		}

		/// <summary>
		/// The volume label of the disc in a machine drive; "" for a folder or an empty drive.
		/// </summary>
		public static string GetWriterDescription(string drive)
		{
			string root = ToThreeLetterDrive(drive);
			foreach (System.IO.DriveInfo d in OpticalDrives)
				if (string.Equals(ToThreeLetterDrive(d.Name), root, StringComparison.OrdinalIgnoreCase) && d.IsReady)
					return d.VolumeLabel;
			return "";
		}

		/// <summary>
		/// "d" or "d:" gives "D:\"; a folder gives its path with a trailing separator.
		/// </summary>
		public static string ToThreeLetterDrive(string drive)
		{
			string d = drive.TrimEnd('\\', '/');
			if (d.Length == 1 || (d.Length == 2 && d[1] == ':'))
				return char.ToUpper(d[0]) + @":\";
			return d + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Drives holding a backup: MEMDISC\ALBUM_A\ALBUM.PVM or the IMAPI backups folder.
		/// </summary>
		public static string[] BackupCDs
		{
			get
			{
				return Array.FindAll(CDDrives, d => File.Exists(Path.Combine(Path.Combine(Path.Combine(ToThreeLetterDrive(d), "MEMDISC"), "ALBUM_A"), "ALBUM.PVM"))
					|| Directory.Exists(Path.Combine(ToThreeLetterDrive(d), "IXVEVO Image Zone Backups")));
			}
		}
	}
}
