/*
 * Tests the vault that keeps copies of original pictures, and the Protect tab's jobs built on it.
 * VaultScope points the shared Vault at a fresh folder through its directory setting and clears
 * the vault settings on Dispose. Its Refresh starts a refresh and then polls until the vault is no
 * longer busy, so assertions see finished work. VaultTests check copying, orphans and an inactive
 * vault. VaultJobsTests opens ProtectTabForm over a CatalogScope catalog, clicks each task's label
 * by reflection and presses the shown panel's buttons.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.ImageManager.Interop;
using IXVEVO.CUE.TALSALIA;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.AssetVault;
using IXVEVO.CUE.TALSALIA.ProtectTab;
using IXVEVO.CUE.TALSALIA.Utilities;
using IXVEVO.CUE.hpodai.interop;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// Points the vault at a fresh folder (and its settings at their defaults) for one test.
/// </summary>
public class VaultScope : IDisposable
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "vt" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// The process-wide vault, shared by every scope, which is why these tests run in the Settings
	/// collection.
	/// </summary>
	public readonly Vault Vault = Vault.Instance;

	public VaultScope()
	{
		Directory.CreateDirectory(Dir);
		// The vault folder lies inside Dir, so the delete in Dispose removes its copies too.
		Utils.SetHkcuValue("Vault Directory", Path.Combine(Dir, "vault"));
	}

	public string Picture(string name, string text)
	{
		string path = Path.Combine(Dir, name);
		File.WriteAllText(path, text);
		return path;
	}

	public void Refresh(params string[] paths)
	{
		Vault.RefreshVault(paths);
		Wait();
	}

	/// <summary>
	/// Polls every 10 ms with no time limit, so a refresh that never ends hangs the test.
	/// </summary>
	public void Wait()
	{
		while (Vault.BusyRefreshing)
			Thread.Sleep(10);
	}

	/// <summary>
	/// Deletes the vault settings the tests may change, so the next scope starts from the vault's
	/// defaults.
	/// </summary>
	public void Dispose()
	{
		using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\MellaDor\DigitalImaging\Plus\Protect Tab"))
			foreach (string name in new[] { "Vault Directory", "Vault Active", "Vault Keeps Orphans" })
				k.DeleteValue(name, false);
		Directory.Delete(Dir, true);
	}
}

[Collection("Settings")]
public class VaultTests
{
	[Fact]
	public void RefreshCopiesNewPicturesAndKeepsTheFirstOriginal()
	{
		using (VaultScope s = new VaultScope())
		{
			string a = s.Picture("a.jpg", "first"), b = s.Picture("b.jpg", "bee");
			s.Refresh(a);
			File.WriteAllText(a, "edited later");
			s.Refresh(a, b);
			// The second refresh leaves a's first copy as it was, not the edited text.
			Assert.Equal("first", File.ReadAllText(s.Vault.GetVaultFileNameOfAsset(a)));
			Assert.Equal("bee", File.ReadAllText(s.Vault.GetVaultFileNameOfAsset(b)));
			Assert.Equal(2, s.Vault.VaultFileCount);
			// Size is the bytes copied: 5 for "first" plus 3 for "bee", written without a
			// byte-order mark.
			Assert.Equal(8, s.Vault.Size);
			Assert.Equal(100, s.Vault.PercentDone);
			Assert.True(File.Exists(Path.Combine(Path.Combine(s.Dir, "vault"), "assetFiles.settings")));
		}
	}

	[Fact]
	public void OrphansAreKeptOrDroppedAsSet()
	{
		using (VaultScope s = new VaultScope())
		{
			string a = s.Picture("a.jpg", "a"), b = s.Picture("b.jpg", "b");
			s.Refresh(a, b);
			string copyOfA = s.Vault.GetVaultFileNameOfAsset(a);
			s.Refresh(b);
			// By default, a refresh that leaves out a still keeps its entry.
			Assert.Equal(new[] { a, b }, s.Vault.AssetPaths.OrderBy(p => p));
			s.Vault.KeepingOrphans = false;
			s.Refresh(b);
			Assert.Null(s.Vault.GetVaultFileNameOfAsset(a));
			Assert.False(File.Exists(copyOfA));
			Assert.Equal(new[] { b }, s.Vault.AssetPaths);
		}
	}

	[Fact]
	public void InactiveVaultTakesNoCopies()
	{
		using (VaultScope s = new VaultScope())
		{
			s.Vault.Active = false;
			s.Refresh(s.Picture("a.jpg", "a"));
			Assert.Equal(0, s.Vault.VaultFileCount);
		}
	}
}

/// <summary>
/// Lets a test put files on the tray by name alone.
/// </summary>
public class TrayPicture : IXVEVO.CUE.Gallery.Interfaces.IGalleryImage
{
	public string FileName { get; set; }
}

/// <summary>
/// The vault's jobs on the Protect tab: revert to original, restore deleted images, free up space.
/// </summary>
[Collection("Settings")]
public class VaultJobsTests : IDisposable
{
	readonly CatalogScope catalog = new CatalogScope();
	readonly VaultScope vault = new VaultScope();
	/// <summary>
	/// The two pictures added by the constructor, whose originals its refresh copies into the
	/// vault.
	/// </summary>
	readonly AssetInfoProxy[] p;

	public VaultJobsTests()
	{
		p = catalog.Add("a.png", "b.png");
		vault.Refresh(catalog.Proxy.AssetFullPathList);
	}

	public void Dispose()
	{
		// The tab, made only by Task, is closed before the vault and catalog folders are removed.
		tab?.Dispose();
		vault.Dispose();
		catalog.Dispose();
	}

	ProtectTabForm tab;

	/// <summary>Shows the tab on its own with the tray, clicks the task's label and gives the work-area panel it shows.</summary>
	Control Task(string label, string panel, ItemTray tray = null)
	{
		tab = new ProtectTabForm();
		tab.SetTray(tray);
		tab.Show();
		// Labels have no PerformClick, so their protected OnClick is called by reflection; Find
		// searches nested controls, and the first match is taken.
		typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab.Controls.Find(label, true)[0], new object[] { EventArgs.Empty });
		Control shown = tab.Controls.Find(panel, true)[0];
		Assert.True(shown.Visible);
		return shown;
	}

	static string Said(Control panel, string label = "labelResult") => panel.Controls.Find(label, true)[0].Text;
	static void Click(Control panel, string button) => ((Button)panel.Controls.Find(button, true)[0]).PerformClick();

	[Fact]
	public void RevertPutsTheOriginalBackAndUpdatesTheCatalog()
	{
		string a = p[0].Pathname;
		byte[] original = File.ReadAllBytes(a);
		using (Bitmap edited = new Bitmap(40, 30))
			edited.Save(a, ImageFormat.Png);
		ItemTray tray = new ItemTray();
		tray.AddToTray(new TrayPicture { FileName = a });
		// A tray file the vault has no original of; the result text is expected to name it.
		tray.AddToTray(new TrayPicture { FileName = Path.Combine(catalog.Dir, "new.png") });
		Control panel = Task("labelRevertToOriginalImage", "restoreOriginalPanel1", tray);
		Click(panel, "buttonRestore");
		Assert.Equal(original, File.ReadAllBytes(a));
		// The catalog must reread the restored file rather than keep the data of the 40 by 30
		// edit.
		Assert.Equal(new[] { 4, original.Length }, new[] { p[0].Width, p[0].FileSize });
		Assert.StartsWith("1 images restored", Said(panel));
		Assert.Contains("new.png", Said(panel));
	}

	[Fact]
	public void RestoreDeletedWritesTheChosenPicturesBackIntoTheCatalog()
	{
		string b = p[1].Pathname;
		IHPODAIAssetList gone = new HPODAIAssetListClass();
		// Builds a one-item list for b and sends it to the catalog with the same update call Lose
		// uses; with the file then deleted, b shows as a deleted image.
		gone.AddStillAudio(tagHPODAssetType.HPODAssetImage, b, b, "", "", true, "", true, "", 0, null, null, null, null);
		new ImageMgrClass().UpdateCatalog(2, gone);
		File.Delete(b);
		Control panel = Task("labelRestoreDeletedImages", "restoreOriginalPanel1");
		CheckedListBox list = (CheckedListBox)panel.Controls.Find("listDeleted", true)[0];
		Assert.Equal(new object[] { b }, list.Items.Cast<object>());
		list.SetItemChecked(0, true);
		Click(panel, "buttonRestore");
		Assert.True(File.Exists(b));
		// Restoring puts b back into the catalog as well as on disk, and takes it off the list.
		Assert.Equal(new[] { "a.png", "b.png" }, catalog.Proxy.AllAssets.Select(x => x.Filename));
		Assert.Empty(list.Items);
	}

	[Fact]
	public void FreeUpSpaceDeletesTheOriginalsOfBackedUpPictures()
	{
		// Marks a as backed up, so its original is one the task may delete.
		p[0].Archive = true;
		Control panel = Task("labelDeleteOriginalImage", "revertPanel1");
		Assert.Contains("2 original images", Said(panel, "labelUsage"));
		// The delete button waits on a modal confirmation; this timer keeps ticking inside that
		// dialog's loop and answers Yes to every open MsgDlg.
		var yes = new System.Windows.Forms.Timer { Interval = 50, Enabled = true };
		yes.Tick += delegate
		{
			foreach (MsgDlg dlg in Application.OpenForms.OfType<MsgDlg>().ToArray())
				dlg.DialogResult = DialogResult.Yes;
		};
		Click(panel, "buttonDelete");
		yes.Dispose();
		// A fresh refresh shows that a's original alone is gone.
		vault.Refresh(catalog.Proxy.AssetFullPathList);
		Assert.Null(vault.Vault.GetVaultFileNameOfAsset(p[0].Pathname));
		Assert.NotNull(vault.Vault.GetVaultFileNameOfAsset(p[1].Pathname));
		Assert.Contains("1 original images", Said(panel, "labelUsage"));
	}
}
