/*
 * Tests the settings helpers that read and write values under the current user's registry key, the
 * catalog folder setting, the disc drive lists and the ini file class. The constructor saves each
 * named value and makes a temporary folder. Dispose puts each saved value back, deleting those
 * that were absent, and removes the folder. xUnit makes a new instance for each test, so every
 * test starts and ends with the user's own settings.
 */
using System;
using System.IO;
using IXVEVO.CUE.TALSALIA.Utilities;
using Microsoft.Win32;
using Xunit;
using DriveInfo = IXVEVO.CUE.TALSALIA.Utilities.DriveInfo;

[Collection("Settings")]
public class UtilitiesTests : IDisposable
{
	/// <summary>
	/// Key that Dispose restores; the tests expect the values Utils writes to land under it.
	/// </summary>
	const string TabKey = @"Software\MellaDor\DigitalImaging\Plus\Protect Tab";
	/// <summary>
	/// Unique per instance, so every test gets its own folder.
	/// </summary>
	readonly string tmp = Path.Combine(Path.GetTempPath(), "UtilitiesTests" + Guid.NewGuid().ToString("N"));
	readonly string[] names = { "Disc Drives", "Image Manager Directory", "UT int", "UT bool", "UT text" };
	/// <summary>
	/// Parallel to names; null marks a value that was absent and so is deleted again in Dispose.
	/// </summary>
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
		// Before any set, each getter gives back the default it was passed.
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
		// With the setting removed, the folder falls back to one under the user's application
		// data.
		Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MellaDor", "ImageCatalog"), Utils.ImgMgrDir);
	}

	[Fact]
	public void DiscDrivesAreTheSettingsFolders()
	{
		string blank = Path.Combine(tmp, "d1"), memDisc = Path.Combine(tmp, "d2"), imapi = Path.Combine(tmp, "d3");
		// The middle folder gets a trailing separator, yet the test expects it to be listed
		// without one.
		Utils.SetHkcuValue("Disc Drives", blank + ";" + memDisc + Path.DirectorySeparatorChar + ";" + imapi);
		Assert.Subset(new System.Collections.Generic.HashSet<string>(DriveInfo.CDDrives), new System.Collections.Generic.HashSet<string> { blank, memDisc, imapi });
		Assert.Contains(memDisc, DriveInfo.CDWriters);
		Assert.Contains(imapi, DriveInfo.DVDWriters);
		// A bare drive letter becomes upper case with a backslash, while a folder just gains a
		// separator.
		Assert.Equal(@"D:\", DriveInfo.ToThreeLetterDrive("d:"));
		Assert.Equal(blank + Path.DirectorySeparatorChar, DriveInfo.ToThreeLetterDrive(blank));
	}

	[Fact]
	public void IniFileWritesOnEachSetAndReadsBackIgnoringCase()
	{
		string path = Path.Combine(tmp, "Manifest.ini");
		IniFile ini = new IniFile(path);
		ini.SetString("Backup", "Name", "me Backup 1");
		// Each set writes the file, so a second reader sees all three values, with the number read
		// back as text.
		ini.SetValue("Backup", "Time", 42L);
		ini.SetValue("Environment", "Name", "x");
		Assert.Equal(path, ini.Info.FullName);
		IniFile back = new IniFile(path);
		// Section and key names match regardless of case.
		Assert.Equal("me Backup 1", back.GetString("backup", "name", ""));
		Assert.Equal("42", back.GetString("Backup", "Time", ""));
		Assert.Equal("x", back.GetString("Environment", "Name", ""));
		Assert.Equal("Unknown", back.GetString("Backup", "Label", "Unknown"));
		// A set still reaches the file when the object is disposed right after it.
		using (back)
			back.SetString("Backup", "Name", "changed");
		Assert.Equal("changed", new IniFile(path).GetString("Backup", "Name", ""));
		Assert.Equal("42", new IniFile(path).GetString("Backup", "Time", ""));
	}
}
