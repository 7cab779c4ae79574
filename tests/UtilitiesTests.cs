using System;
using System.Drawing;
using System.IO;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.Utilities;
using Microsoft.Win32;
using Xunit;
using DriveInfo = IXVEVO.CUE.TALSALIA.Utilities.DriveInfo;

[Collection("Settings")]
public class UtilitiesTests : IDisposable
{
	const string TabKey = @"Software\MellaDor\DigitalImaging\Plus\Protect Tab";
	readonly string tmp = Path.Combine(Path.GetTempPath(), "UtilitiesTests" + Guid.NewGuid().ToString("N"));
	readonly string[] names = { "Disc Drives", "Image Manager Directory", "UT int", "UT bool", "UT text" };
	readonly object[] saved;

	public UtilitiesTests()
	{
		Directory.CreateDirectory(tmp);
		using (RegistryKey k = Registry.CurrentUser.CreateSubKey(TabKey))
			saved = Array.ConvertAll(names, n => k.GetValue(n));
	}

	public void Dispose()
	{
		using (RegistryKey k = Registry.CurrentUser.CreateSubKey(TabKey))
			for (int i = 0; i < names.Length; i++)
				if (saved[i] == null) k.DeleteValue(names[i], false); else k.SetValue(names[i], saved[i]);
		Directory.Delete(tmp, true);
	}

	[Fact]
	public void SettingsGiveTheDefaultUntilSetThenTheValueInTheDefaultsType()
	{
		Assert.Equal(90, (int)Utils.GetHkcuValue("UT int", 90));
		Assert.Equal("0.2", Utils.GetSettingString("Protect Tab", "UT text", "0.2"));
		Utils.SetHkcuValue("UT int", 7);
		Utils.SetHkcuValue("UT text", "2,5");
		Utils.SetHkcuValue("UT bool", true);
		Assert.Equal(7, (int)Utils.GetHkcuValue("UT int", 90));
		Assert.Equal("2,5", Utils.GetSettingString("Protect Tab", "UT text", "0.2"));
		Assert.True((bool)Utils.GetHkcuValue("UT bool", false));
		Assert.Equal(System.Globalization.CultureInfo.InvariantCulture, Utils.GetSettingCultureInfo("Protect Tab", "UT text"));
	}

	[Fact]
	public void ImgMgrDirIsTheSettingOrTheDefaultAndExists()
	{
		string dir = Path.Combine(tmp, "catalog");
		Utils.SetHkcuValue("Image Manager Directory", dir);
		Assert.Equal(dir, Utils.ImgMgrDir);
		Assert.True(Directory.Exists(dir));
		using (RegistryKey k = Registry.CurrentUser.CreateSubKey(TabKey))
			k.DeleteValue("Image Manager Directory", false);
		Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MellaDor", "ImageCatalog"), Utils.ImgMgrDir);
	}

	[Fact]
	public void DiscDrivesAreTheSettingsFoldersAndBackupDiscsThoseWithABackupsLayout()
	{
		string blank = Path.Combine(tmp, "d1"), memDisc = Path.Combine(tmp, "d2"), imapi = Path.Combine(tmp, "d3");
		Utils.SetHkcuValue("Disc Drives", blank + ";" + memDisc + Path.DirectorySeparatorChar + ";" + imapi);
		Assert.Subset(new System.Collections.Generic.HashSet<string>(DriveInfo.CDDrives), new System.Collections.Generic.HashSet<string> { blank, memDisc, imapi });
		Assert.Contains(memDisc, DriveInfo.CDWriters);
		Assert.Contains(imapi, DriveInfo.DVDWriters);
		Assert.Empty(DriveInfo.BackupCDs);

		Directory.CreateDirectory(Path.Combine(memDisc, "MEMDISC", "ALBUM_A"));
		File.WriteAllText(Path.Combine(memDisc, "MEMDISC", "ALBUM_A", "ALBUM.PVM"), "");
		Directory.CreateDirectory(Path.Combine(imapi, "IXVEVO Image Zone Backups"));
		Directory.CreateDirectory(Path.Combine(blank, "MEMDISC"));
		Assert.Equal(new[] { memDisc, imapi }, DriveInfo.BackupCDs);
		// The callers append backslash paths to a backup disc's root.
		Assert.True(File.Exists(Utils.PathJoin(DriveInfo.BackupCDs[0], "\\MEMDISC\\ALBUM_A\\ALBUM.PVM")));

		Assert.Equal(@"D:\", DriveInfo.ToThreeLetterDrive("d:"));
		Assert.Equal(blank + Path.DirectorySeparatorChar, DriveInfo.ToThreeLetterDrive(blank));
	}

	[Fact]
	public void IniFileWritesOnEachSetAndReadsBackIgnoringCase()
	{
		string path = Path.Combine(tmp, "Manifest.ini");
		IniFile ini = new IniFile(path);
		ini.SetString("Backup", "Name", "me Backup 1");
		ini.SetValue("Backup", "Time", 42L);
		ini.SetValue("Environment", "Name", "x");
		Assert.Equal(path, ini.Info.FullName);
		IniFile back = new IniFile(path);
		Assert.Equal("me Backup 1", back.GetString("backup", "name", ""));
		Assert.Equal("42", back.GetString("Backup", "Time", ""));
		Assert.Equal("x", back.GetString("Environment", "Name", ""));
		Assert.Equal("Unknown", back.GetString("Backup", "Label", "Unknown"));
		using (back)
			back.SetString("Backup", "Name", "changed");
		Assert.Equal("changed", new IniFile(path).GetString("Backup", "Name", ""));
		Assert.Equal("42", new IniFile(path).GetString("Backup", "Time", ""));
	}

	[Fact]
	public void GStringFormatsItsArgsAndGivesEmptyForAnUnknownId()
	{
		GString g = GString.Instance;
		Assert.Equal("Writing CD 2 of 3...", g["pt.writingCdxOfx", 2, 3]);
		Assert.Equal("Selection Error", g["BPK.Text3"]);
		Assert.True(g.Contains("pt.SpeedCaveat"));
		Assert.False(g.Contains("No such animal"));
		Assert.Equal("", g["No such animal"]);
		// BackupForm swaps these digits for its own figures.
		Assert.Equal("Video files larger than 300 MB will not be backed up.", g["NoBurnMessage1"].Replace("5", "30"));
		Assert.Equal("Each disc takes about 4 to 7 minutes to write.", g["pt.cd time estimate"].Replace("6", "4").Replace("15", "7"));
	}

	[Fact]
	public void TextAndSizeHelpers()
	{
		Assert.Equal("0:00:59", Utils.SecsToHms(59));
		Assert.Equal("1:02:05", Utils.SecsToHms(3725));
		Assert.Equal(new Size(100, 50), Utils.ResizeToFrameMaintainingAspectRatio(new Size(400, 200), new Size(100, 100)));
		Assert.Equal(new Size(50, 200), Utils.ResizeToFrameMaintainingAspectRatio(new Size(100, 400), new Size(200, 200)));
		Assert.NotEqual(Utils.NextHex, Utils.NextHex);
		Assert.Equal("a 1 b", Utils.Trace(this, "a {0} b", 1));
		Assert.Equal("{braces}", Utils.Trace(null, "{braces}"));
		Assert.Equal("", Utils.LoadResourceString(@"c:\windows\system32\shell32.dll", 12599));
		Assert.Equal("", Utils.GetHklmValue("UT none", ""));
		Assert.Equal("", Utils.GetFileVersionInfo(Path.Combine(tmp, "none.dll"), "FileVersion"));
		Assert.True(FileType.IsImage("a.JPG") && FileType.IsVideo("b.avi") && FileType.IsAudio("c.mp3") && !FileType.IsImage("d.txt"));
	}

	[Fact]
	public void UsefulCopyMakesTheFolderAndOverwritesAReadOnlyCopy()
	{
		string src = Path.Combine(tmp, "a.jpg"), dest = Path.Combine(tmp, "x", "y", "a.jpg");
		File.WriteAllText(src, "one");
		File.SetAttributes(src, FileAttributes.ReadOnly);
		Utils.UsefulCopy(src, dest);
		Assert.False(new FileInfo(dest).IsReadOnly);
		File.SetAttributes(dest, FileAttributes.ReadOnly);
		File.WriteAllText(src + "2", "two");
		Utils.UsefulCopy(src + "2", dest);
		Assert.Equal("two", File.ReadAllText(dest));
		Assert.False(new FileInfo(dest).IsReadOnly);
		File.SetAttributes(src, FileAttributes.Normal);
	}
}
