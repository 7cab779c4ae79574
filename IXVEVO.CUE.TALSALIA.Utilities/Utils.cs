using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace IXVEVO.CUE.TALSALIA.Utilities
{
	/// <summary>
	/// Settings (registry under Software\MellaDor\DigitalImaging\Plus), places, tracing and small helpers.
	/// </summary>
	public static class Utils
	{
		private const string PlusKey = @"Software\MellaDor\DigitalImaging\Plus";
		private const string TabSection = "Protect Tab";
		private static long hexCounter;

		#region Settings
		private static object GetValue(RegistryKey hive, string key, string name, object defaultValue)
		{
			object value;
			using (RegistryKey k = hive.OpenSubKey(key))
				value = (k == null) ? null : k.GetValue(name);
			if (value == null)
				return defaultValue;
			// Callers cast to the type of their default (a bool comes back from the registry as a string).
			if (defaultValue != null && value.GetType() != defaultValue.GetType() && value is IConvertible)
				return Convert.ChangeType(value, defaultValue.GetType(), CultureInfo.InvariantCulture);
			return value;
		}

		public static object GetHkcuValue(string name, object defaultValue)
		{
			return GetValue(Registry.CurrentUser, PlusKey + @"\" + TabSection, name, defaultValue);
		}

		public static void SetHkcuValue(string name, object value)
		{
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(PlusKey + @"\" + TabSection))
			{
				k.SetValue(name, value);
				k.Flush();
			}
		}

		public static object GetHklmValue(string name, object defaultValue)
		{
			return GetValue(Registry.LocalMachine, PlusKey, name, defaultValue);
		}

		public static string GetSettingString(string section, string key, string defaultValue)
		{
			return GetValue(Registry.CurrentUser, PlusKey + @"\" + section, key, defaultValue).ToString();
		}

		/// <summary>
		/// The culture a setting was written in: the value "&lt;key&gt; Culture" (a culture name), invariant when absent.
		/// </summary>
		public static CultureInfo GetSettingCultureInfo(string section, string key)
		{
			return CultureInfo.GetCultureInfo(GetSettingString(section, key + " Culture", ""));
		}

		public static bool Debugging
		{
			get { return Convert.ToInt32(GetHkcuValue("Debugging", 0)) != 0; }
		}

		public static bool Verbose
		{
			get { return Convert.ToInt32(GetHkcuValue("Verbose", 0)) != 0; }
		}

		public static bool Logging
		{
			get { return Convert.ToInt32(GetHkcuValue("Logging", 0)) != 0; }
		}
		#endregion

		#region Places
		/// <summary>
		/// The folder of this assembly: the run directory.
		/// </summary>
		public static string CueDir
		{
			get { return Path.GetDirectoryName(typeof(Utils).Assembly.Location); }
		}

		/// <summary>
		/// The image catalog's folder (created when missing).
		/// </summary>
		public static string ImgMgrDir
		{
			get
			{
				string dir = (string)GetHkcuValue("Image Manager Directory",
					Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MellaDor"), "ImageCatalog"));
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		/// <summary>
		/// Joins two path parts; a leading separator of the second does not make it absolute.
		/// </summary>
		public static string PathJoin(string path1, string path2)
		{
			return Path.Combine(path1, path2.TrimStart('\\', '/'));
		}

		/// <summary>
		/// Copies a file over any older copy, making the target folder and clearing read-only (files off a disc).
		/// </summary>
		public static void UsefulCopy(string source, string destination)
		{
			FileInfo dest = new FileInfo(destination);
			dest.Directory.Create();
			if (dest.Exists)
				dest.Attributes &= ~FileAttributes.ReadOnly;
			File.Copy(source, destination, true);
			File.SetAttributes(destination, File.GetAttributes(destination) & ~FileAttributes.ReadOnly);
		}
		#endregion

		#region Trace and log
		public static string Trace(object source, string msg, params object[] things)
		{
			string text = (things != null && things.Length > 0) ? string.Format(msg, things) : msg;
			System.Diagnostics.Trace.WriteLine(text, source == null ? "" : source.GetType().Name);
			return text;
		}

		/// <summary>
		/// Appends a line to the log file (setting "Log File", default Protect.log in the temp folder).
		/// </summary>
		public static void Log(string text)
		{
			File.AppendAllText((string)GetHkcuValue("Log File", Path.Combine(Path.GetTempPath(), "Protect.log")),
				DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
		}
		#endregion

		#region Text
		public static string JoinString(string[] items, string separator)
		{
			return string.Join(separator, items);
		}

		/// <summary>
		/// A hex string unique in this process and, through the clock, across runs.
		/// </summary>
		public static string NextHex
		{
			get { return (DateTime.Now.Ticks + Interlocked.Increment(ref hexCounter)).ToString("X"); }
		}

		public static string SecsToHms(int seconds)
		{
			return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		}

		public static string FormatSystemError(int errorCode)
		{
			return new Win32Exception(errorCode).Message;
		}

		public static string GetFileVersionInfo(string file, string infoName)
		{
			if (!File.Exists(file))
				return "";
			PropertyInfo p = typeof(FileVersionInfo).GetProperty(infoName);
			return (p == null) ? "" : Convert.ToString(p.GetValue(FileVersionInfo.GetVersionInfo(file), null));
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr LoadLibraryEx(string file, IntPtr reserved, int flags);
		[DllImport("kernel32.dll")]
		private static extern bool FreeLibrary(IntPtr module);
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern int LoadString(IntPtr module, int id, StringBuilder buffer, int size);

		/// <summary>
		/// A string resource of a Windows module; "" when the module is missing or there is no Windows loader.
		/// </summary>
		public static string LoadResourceString(string moduleFile, int resourceId)
		{
			if (!File.Exists(moduleFile) || Environment.OSVersion.Platform != PlatformID.Win32NT)
				return "";
			IntPtr module = LoadLibraryEx(moduleFile, IntPtr.Zero, 2);	// LOAD_LIBRARY_AS_DATAFILE
			if (module == IntPtr.Zero)
				return "";
			StringBuilder sb = new StringBuilder(1024);
			int n = LoadString(module, resourceId, sb, sb.Capacity);
			FreeLibrary(module);
			return sb.ToString(0, n);
		}
		#endregion

		public static Size ResizeToFrameMaintainingAspectRatio(Size imageSize, Size frameSize)
		{
			double scale = Math.Min((double)frameSize.Width / imageSize.Width, (double)frameSize.Height / imageSize.Height);
			return new Size(Math.Max(1, (int)(imageSize.Width * scale)), Math.Max(1, (int)(imageSize.Height * scale)));
		}
	}
}
