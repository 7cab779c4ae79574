/*
 * Exercises the Protect tab's page, summary, preferences, About panel, backup reminder, vault
 * refresh, autoplay cancelling, self tests, Main entry point and tray markers. The constructor
 * saves and deletes every value under the tab's registry key. It also points the drive, vault and
 * catalog settings at a unique temp folder. Dispose closes the forms, waits for any vault refresh,
 * restores the saved values and deletes the folder. The class serves as the gallery framework, so
 * the tab's SetTitleBar call lands in title. Find, Field, Raise and Pump reach controls by name,
 * private fields, protected event raisers and the message loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AxQCALib;
using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.Gallery.Interfaces;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.AssetVault;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.ProtectTab;
using IXVEVO.CUE.TALSALIA.Utilities;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The Protect tab: the page, preferences, About, reminder, vault refresh, autoplay, self tests, resources, Main, tray
/// markers. Each test starts from the tab's settings as they were and puts them back.
/// </summary>
[Collection("Settings")]
public class ProtectTabTests : IDisposable, IGalleryFramework
{
	/// <summary>
	/// Every value under this key is moved aside before each test and put back after it.
	/// </summary>
	const string Key = @"Software\MellaDor\DigitalImaging\Plus\Protect Tab";
	/// <summary>
	/// The values found under Key at construction, restored by Dispose.
	/// </summary>
	readonly Dictionary<string, object> saved = new Dictionary<string, object>();
	readonly string dir = Path.Combine(Path.GetTempPath(), "pt" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Forms the tests create, disposed in Dispose.
	/// </summary>
	readonly List<Form> forms = new List<Form>();
	readonly GString gstr = GString.Instance;
	/// <summary>
	/// The last text the tab passed to SetTitleBar.
	/// </summary>
	string title;

	public ProtectTabTests()
	{
		using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
			foreach (string name in k.GetValueNames())
			{
				saved[name] = k.GetValue(name);
				k.DeleteValue(name);
			}
		Directory.CreateDirectory(Path.Combine(dir, "drive"));
		Utils.SetHkcuValue("Disc Drives", Path.Combine(dir, "drive"));
		Utils.SetHkcuValue("Vault Directory", Path.Combine(dir, "vault"));
		Utils.SetHkcuValue("Image Manager Directory", Path.Combine(dir, "catalog"));
		// Closed after the settings change, so that a catalog opened earlier is not kept.
		ImageManagerProxy.Instance.Close();
	}

	public void Dispose()
	{
		// Copied to an array first, because disposing forms changes Application.OpenForms while it
		// is being walked.
		foreach (Form f in forms.Concat(Application.OpenForms.OfType<SelfTests>()).ToArray())
			f.Dispose();
		// Waits for any refresh to end before the proxy is closed and the folder it works in is
		// deleted.
		while (Vault.Instance.BusyRefreshing)
			Thread.Sleep(10);
		ImageManagerProxy.Instance.Close();
		using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
		{
			// Values written by the test are removed before the saved ones are written back.
			foreach (string name in k.GetValueNames())
				k.DeleteValue(name);
			foreach (KeyValuePair<string, object> v in saved)
				k.SetValue(v.Key, v.Value);
		}
		Directory.Delete(dir, true);
	}

	public void SetTitleBar(string text) { title = text; }

	/// <summary>
	/// A minimal tray item carrying only a file name.
	/// </summary>
	class Marker : IGalleryImage { public string FileName { get; set; } }

	static T Find<T>(Control root, string name) where T : Control
	{
		// Searches child controls recursively and takes the first match; throws if none is found.
		return (T)root.Controls.Find(name, true)[0];
	}

	static object Field(object o, string name)
	{
		// Reads a non-public instance field by name from the object's runtime type.
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	static void Raise(Control c, string on)
	{
		// Invokes a protected Control method such as OnClick, which fires the event as user input
		// would.
		typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
	}

	static void Pump(Func<bool> done)
	{
		// Runs the message loop every 20 ms until done holds or ten seconds pass, then asserts
		// done.
		for (DateTime end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end; Thread.Sleep(20))
			Application.DoEvents();
		Assert.True(done());
	}

	/// <summary>A shown window holding the host's control area and work area, with the tab activated in them.</summary>
	ProtectTabForm Activated(out Panel control, out Panel work, ItemTray tray = null)
	{
		// The host is shown before activation, with a 230-wide control panel docked left and the
		// work area filling the rest.
		ProtectTabForm tab = new ProtectTabForm();
		Form host = new Form { ClientSize = new Size(900, 600) };
		control = new Panel { Dock = DockStyle.Left, Width = 230 };
		work = new Panel { Dock = DockStyle.Fill };
		host.Controls.AddRange(new Control[] { work, control });
		forms.Add(tab);
		forms.Add(host);
		host.Show();
		tab.SetTray(tray ?? new ItemTray());
		// Passing this test class lets the tab report its title through SetTitleBar.
		tab.Activate(this, control, work, "", new GallerySkin("Blue"));
		return tab;
	}
	[Fact]
	public void ProtectPageShowsTitleLocalizedTasksAndTheSummary()
	{
		Panel control, work;
		Activated(out control, out work);
		Assert.Equal(gstr["pt.tab title"], title);
		System.Resources.ResourceManager tabStrings = ProtectTab.ResourcesFactory.Resources.StringResourceManager;
		// The tab's resource strings give the same title and a fixed tab text.
		Assert.Equal(new[] { title, "Back up and recover My Images" }, new[] { tabStrings.GetString(ProtectTab.Resources.TabStringID), tabStrings.GetString(ProtectTab.Resources.TabText) });
		Label backup = Find<Label>(control, "labelBackupMyImagesToCD");
		Assert.Equal(gstr["B&R tasks.Command (user task).Left side.3"], backup.Text);
		Assert.Equal(gstr["bk.helpbtn"], Find<Label>(control, "labelHelp").Text);
		Raise(backup, "OnMouseEnter");
		// Hovering turns the task label gold, and leaving restores the blue.
		Assert.Equal(Color.FromArgb(192, 152, 37).ToArgb(), backup.ForeColor.ToArgb());
		Raise(backup, "OnMouseLeave");
		Assert.Equal(Color.FromArgb(65, 98, 168).ToArgb(), backup.ForeColor.ToArgb());
		Assert.True(Find<Control>(work, "summaryPanel1").Visible);
		Assert.Equal(gstr["B&R Summary.Text.right side.7"], Find<Label>(work, "labelLastFullBackup").Text);
		// A click turns the label black and swaps the summary for the backup progress panel.
		Raise(backup, "OnClick");
		Assert.Equal(Color.Black.ToArgb(), backup.ForeColor.ToArgb());
		Assert.True(Find<Control>(work, "backupProgressPanel1").Visible);
		Assert.False(Find<Control>(work, "summaryPanel1").Visible);
	}

	[Fact]
	public void SummaryShowsLastBackupsOrNoneAndTheVault()
	{
		using (CatalogScope s = new CatalogScope())
		{
			string[] paths = s.Add("a.png", "b.png").Select(a => a.Pathname).ToArray();
			// The vault is refreshed with the two pictures, and the loop waits until the refresh
			// finishes.
			Vault.Instance.RefreshVault(paths);
			while (Vault.Instance.BusyRefreshing)
				Thread.Sleep(10);
			SummaryPanel summary = new SummaryPanel();
			summary.UpdateStatusValues();
			// With no backup recorded the labels show the "none" text, and the tally shows two
			// originals.
			Assert.Equal(gstr["B&R Summary.Text.right side.8"], Find<Label>(summary, "labelLastIncrementalBackup").Text);
			Assert.Equal(gstr["B&R Summary.Text.right side.19", "2"], Find<Label>(summary, "labelOriginalsTally").Text);
			Assert.Equal(gstr["B&R Summary.Text.right side.11", gstr["B&R Summary.Text.right side.15"]], Find<Label>(summary, "labelVaultStatus").Text);

			DateTime full = new DateTime(2024, 5, 6), incremental = new DateTime(2024, 6, 7);
			// After the dates and names are stored, a new panel reads them into the date and
			// disc-name labels.
			BackupInfo.DateTimeLastBackup = full;
			BackupInfo.DateTimeLastIncrementalBackup = incremental;
			Utils.SetHkcuValue("Last Backup Name", "Full One");
			Utils.SetHkcuValue("Last Incremental Backup Name", "Inc Two");
			summary = new SummaryPanel();
			summary.UpdateStatusValues();
			Assert.Equal(gstr["B&R Summary.Text.right side.2", full.ToLongDateString()], Find<Label>(summary, "labelLastFullBackupDate").Text);
			Assert.Equal(gstr["pt.cd label", "Full One"], Find<Label>(summary, "labelLastFullBackupName").Text);
			Assert.Equal(gstr["B&R Summary.Text.right side.2", incremental.ToLongDateString()], Find<Label>(summary, "labelLastIncrementalBackupDate").Text);
			Assert.Equal(gstr["pt.cd label", "Inc Two"], Find<Label>(summary, "labelLastIncrementalBackupName").Text);
		}
	}

	static ProtectPreferencesForm Preferences(out TabControl tab)
	{
		ProtectPreferencesForm prefs = new ProtectPreferencesForm();
		tab = new TabControl();
		// A fresh TabControl receives the preference page, so its controls are found through it.
		prefs.Activate(tab, new GallerySkin("Blue"));
		return prefs;
	}

	[Fact]
	public void PreferencesOkStoresThemAndTheSummaryShowsThem()
	{
		using (CatalogScope s = new CatalogScope())
		{
			Vault.Instance.RefreshVault(s.Add("a.png").Select(a => a.Pathname).ToArray());
			while (Vault.Instance.BusyRefreshing)
				Thread.Sleep(10);
			TabControl tab;
			ProtectPreferencesForm prefs = Preferences(out tab);
			Find<NumericUpDown>(tab, "backupFrequency").Value = 3;
			Find<RadioButton>(tab, "radioButtonWeek").Checked = true;
			Find<RadioButton>(tab, "radioButtonVaultOff").Checked = true;
			Find<RadioButton>(tab, "radioButtonYesEmptyTheVault").Checked = true;
			prefs.UpdateData();
			// Three weeks are stored as 21 days.
			Assert.Equal(21, (int)Utils.GetHkcuValue("Days To Wait Before Backup Reminder", 0));
			// Turning the vault off and choosing to empty it leaves it inactive and holding no
			// files.
			Assert.False(Vault.Instance.Active);
			Assert.Equal(0, Vault.Instance.VaultFileCount);

			SummaryPanel summary = new SummaryPanel();
			summary.UpdateStatusValues();
			Assert.Equal(gstr["B&R Summary.Text.right side.11", gstr["B&R Summary.Text.right side.16"]], Find<Label>(summary, "labelVaultStatus").Text);
			// Reopening the preferences shows the stored values again.
			Preferences(out tab);
			Assert.True(Find<RadioButton>(tab, "radioButtonWeek").Checked);
			Assert.Equal(3, Find<NumericUpDown>(tab, "backupFrequency").Value);
			Assert.True(Find<RadioButton>(tab, "radioButtonVaultOff").Checked);
		}
	}

	[Fact]
	public void PreferencesShowTheIntervalInTheLargestWholeUnitAndKeepOrphanAndReminderChoices()
	{
		// Stored days are shown in the largest whole unit: 90 as 3 months, 21 as 3 weeks, and 10
		// as 10 days because it is not whole weeks.
		foreach (var c in new[] { Tuple.Create(90, "radioButtonMonth", 3), Tuple.Create(21, "radioButtonWeek", 3), Tuple.Create(10, "radioButtonDay", 10) })
		{
			Utils.SetHkcuValue("Days To Wait Before Backup Reminder", c.Item1);
			TabControl tab;
			Preferences(out tab);
			Assert.True(Find<RadioButton>(tab, c.Item2).Checked);
			Assert.Equal(c.Item3, Find<NumericUpDown>(tab, "backupFrequency").Value);
		}
		TabControl t;
		ProtectPreferencesForm prefs = Preferences(out t);
		// Checking delete orphans turns off orphan keeping. With the reminder unchecked, the new
		// value 5 is not stored and the earlier 10 days stays.
		Find<CheckBox>(t, "checkBoxDeleteOrphans").Checked = true;
		Find<CheckBox>(t, "checkBoxReminder").Checked = false;
		Find<NumericUpDown>(t, "backupFrequency").Value = 5;
		prefs.UpdateData();
		Assert.False(Vault.Instance.KeepingOrphans);
		Assert.Equal(0, (int)Utils.GetHkcuValue("Reminder Enabled", 1));
		Assert.Equal(10, (int)Utils.GetHkcuValue("Days To Wait Before Backup Reminder", 0));
		Preferences(out t);
		Assert.False(Find<CheckBox>(t, "checkBoxReminder").Checked);
		// With the reminder off, the interval group opens disabled.
		Assert.False(Find<GroupBox>(t, "groupBoxBackupIntervals").Enabled);
	}

	[Fact]
	public void AboutShowsTheInstallPackage()
	{
		const string plus = @"Software\MellaDor\DigitalImaging\Plus";
		// The key is written under HKLM, so the test notes whether the parent existed and removes
		// only what it added.
		bool existed = Registry.LocalMachine.OpenSubKey(@"Software\MellaDor") != null;
		using (RegistryKey k = Registry.LocalMachine.CreateSubKey(plus))
			k.SetValue("Install Package", "Protect 1.0 (test)");
		try
		{
			Form host = new Form();
			forms.Add(host);
			host.Controls.Add(new AboutProtectTab());
			host.Show();
			Label package = Find<Label>(host, "labelPackage");
			Assert.Equal("Protect 1.0 (test)", package.Text);
			Assert.True(package.Visible);
		}
		finally
		{
			if (existed)
				using (RegistryKey k = Registry.LocalMachine.CreateSubKey(plus))
					k.DeleteValue("Install Package");
			else
				Registry.LocalMachine.DeleteSubKeyTree(@"Software\MellaDor");
		}
	}

	string Reminder(DateTime lastBackup, DateTime lastReminded)
	{
		// The temp variable points at the test folder, so the reminder's ini file is written
		// there; the finally block restores it.
		string temp = Environment.GetEnvironmentVariable("temp");
		Environment.SetEnvironmentVariable("temp", dir);
		try
		{
			// The interval is 7 days and the program to run does nothing.
			Utils.SetHkcuValue("Days To Wait Before Backup Reminder", 7);
			Utils.SetHkcuValue("Reminder Program", "/bin/true");
			BackupInfo.DateTimeLastBackup = lastBackup;
			BackupInfo.DateTimeLastReminded = lastReminded;
			bool launched = BackupDisc.LaunchReminder();
			string ini = Directory.GetFiles(dir, "*.ini").SingleOrDefault();
			// An ini file exists exactly when LaunchReminder reports a launch.
			Assert.Equal(launched, ini != null);
			return ini;
		}
		finally
		{
			Environment.SetEnvironmentVariable("temp", temp);
		}
	}

	[Fact]
	public void ReminderWritesTheBalloonIniWhenTheLastBackupIsOlderThanTheInterval()
	{
		// A backup 8 days old is past the 7-day interval and no reminder was ever given, so the
		// ini is written.
		string ini = Reminder(DateTime.Now.AddDays(-8), DateTime.MinValue);
		IniFile f = new IniFile(ini);
		Assert.Equal(gstr["pt.backup my images"], f.GetString("default", "Title", null));
		Assert.Equal(Path.Combine(Utils.CueDir, "hpqthb08.exe"), f.GetString("default", "AppPath", null));
		Assert.Equal("/Activate ProtectTab /AddToTray LaunchBackup.jpg", f.GetString("default", "Parameter", null));
		// The launch also records the current time as the last reminder.
		Assert.True((DateTime.Now - BackupInfo.DateTimeLastReminded).TotalMinutes < 1);
	}

	[Fact]
	public void ReminderWaitsForTheIntervalSinceTheLastBackupAndTheLastReminder()
	{
		// No reminder when the backup is 6 days old, when a reminder went out 2 days ago, or when
		// reminders are disabled.
		Assert.Null(Reminder(DateTime.Now.AddDays(-6), DateTime.MinValue));
		Assert.Null(Reminder(DateTime.Now.AddDays(-30), DateTime.Now.AddDays(-2)));
		Utils.SetHkcuValue("Reminder Enabled", 0);
		Assert.Null(Reminder(DateTime.Now.AddDays(-30), DateTime.MinValue));
	}

	[Fact]
	public void VaultRefreshRunsWhenSetAndItsNotifyIconGoesWhenDone()
	{
		using (CatalogScope s = new CatalogScope())
		{
			s.Add("a.png", "b.png", "c.png");
			// With refreshing switched on, showing the tab starts a vault refresh whose tray icon
			// stays visible while it runs.
			Utils.SetHkcuValue("Perform Vault Refreshing", "true");
			ProtectTabForm tab = new ProtectTabForm();
			forms.Add(tab);
			NotifyIcon icon = (NotifyIcon)Field(tab, "notifyIconVaultRefresh");
			tab.Show();
			Assert.True(icon.Visible);
			// The icon hides when the refresh ends, by which time all three pictures are in the
			// vault.
			Pump(() => !icon.Visible);
			Assert.Equal(3, Vault.Instance.VaultFileCount);
		}
	}

	[Fact]
	public void AutoplayIsCancelledWhileTheTabShowsAndReleasedOnDeActivate()
	{
		Panel control, work;
		ProtectTabForm tab = Activated(out control, out work);
		// The autoplay controller lives on the tab's private autoplayDisabler form. The loop waits
		// for a cancel newer than the count taken here.
		AxQCA qca = Find<AxQCA>((Form)Field(tab, "autoplayDisabler"), "AutoplayController");
		int cancels = qca.CancelCount;
		Pump(() => qca.CancelCount > cancels);
		// The cancelled path is the configured drive, uppercased, with a trailing backslash.
		Assert.Equal(Path.Combine(dir, "drive").ToUpper() + "\\", qca.CancelledPaths);
		// Deactivating clears the cancelled paths, releases the controller once and empties the
		// control area.
		tab.DeActivate();
		Assert.Equal("", qca.CancelledPaths);
		Assert.Equal(1, qca.ReleaseCount);
		Assert.Empty(control.Controls);
	}

	[Fact]
	public void SelfTestsFromTheDebugMenuListSelectedPicturesWithTheirBackedUpBitsAndSetThem()
	{
		using (CatalogScope s = new CatalogScope())
		{
			AssetInfoProxy[] pics = s.Add("a.png", "b.png", "c.png");
			// Only the first picture is archived, and only the first two are selected.
			pics[0].Archive = true;
			s.Proxy.SelectAsset(pics[0]);
			s.Proxy.SelectAsset(pics[1]);
			// The debugging setting gives the summary picture a context menu whose first item
			// opens the self tests.
			Utils.SetHkcuValue("Debugging", 1);
			ContextMenu menu = Find<PictureBox>(new SummaryPanel(), "pictureBox1").ContextMenu;
			menu.MenuItems[0].PerformClick();
			SelfTests tests = Application.OpenForms.OfType<SelfTests>().Single();
			CheckedListBox list = Find<CheckedListBox>(tests, "assetListBox");
			// The list shows the selected pictures, checked where already archived.
			Assert.Equal(new[] { pics[0].ID, pics[1].ID }, list.Items.Cast<AssetInfoProxy>().Select(a => a.ID));
			Assert.Equal(new[] { 0 }, list.CheckedIndices.Cast<int>());
			Find<Button>(tests, "buttonSelectAll").PerformClick();
			// Select all and clear all change the archive bit of the listed pictures only; c.png
			// stays unarchived.
			Assert.Equal(new[] { true, true, false }, s.Proxy.AllArchives);
			Find<Button>(tests, "buttonClearAll").PerformClick();
			Assert.Equal(new[] { false, false, false }, s.Proxy.AllArchives);
		}
	}

	[Fact]
	public void MainOpensTheTabOnItsOwnWithTheSummary()
	{
		// backup starts true so that the false assertion proves the handler read the panel.
		bool summary = false, backup = true;
		string status = "";
		EventHandler idle = delegate
		{
			ProtectTabForm tab = Application.OpenForms.OfType<ProtectTabForm>().FirstOrDefault();
			// Main runs its own message loop; closing the first visible tab from an idle handler
			// ends it and returns control to the test.
			if (tab != null && tab.Visible)
			{
				summary = Find<Control>(tab, "summaryPanel1").Visible;
				Control page = Find<Control>(tab, "backupProgressPanel1");
				backup = page.Visible;
				status = Find<Label>(page, "labelSummary").Text;
				tab.Close();
			}
		};
		Application.Idle += idle;
		try
		{
			typeof(ProtectTabForm).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		}
		finally
		{
			Application.Idle -= idle;
		}
		Assert.True(summary);
		Assert.False(backup);
		Assert.NotEmpty(status);
	}

	[Fact]
	public void TrayMarkersOpenTheBackupOrRestorePanel()
	{
		// Each marker file name in the tray opens its panel once the tab is activated, and the
		// tray empties as the marker is consumed.
		Utils.SetHkcuValue("Complete Recover Launch", 0);
		foreach (var c in new[] { Tuple.Create("LaunchBackup.jpg", "backupProgressPanel1"), Tuple.Create("LaunchRestore.jpg", "restoreSummaryPanel1") })
		{
			ItemTray tray = new ItemTray();
			tray.AddToTray(new Marker { FileName = Path.Combine(dir, c.Item1) });
			Panel control, work;
			Activated(out control, out work, tray);
			Pump(() => tray.Count == 0);
			Assert.True(Find<Control>(work, c.Item2).Visible);
			Assert.False(Find<Control>(work, "summaryPanel1").Visible);
		}
	}
}
