using System;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// The times of the last full and incremental backups and of the last reminder, kept as settings;
	/// DateTime.MinValue until first set.
	/// </summary>
	public class BackupInfo
	{
		public static DateTime DateTimeLastBackup
		{
			get { return Get("Last Backup Time"); }
			set { Set("Last Backup Time", value); }
		}

		public static DateTime DateTimeLastIncrementalBackup
		{
			get { return Get("Last Incremental Backup Time"); }
			set { Set("Last Incremental Backup Time", value); }
		}

		public static DateTime DateTimeLastReminded
		{
			get { return Get("Last Reminded Time"); }
			set { Set("Last Reminded Time", value); }
		}

		private static DateTime Get(string name)
		{
			return new DateTime((long)Utils.GetHkcuValue(name, 0L));
		}

		private static void Set(string name, DateTime value)
		{
			Utils.SetHkcuValue(name, value.Ticks.ToString());
		}
	}
}
