/*
 * Backs up a catalog to disc and checks what the disc then holds. BackupScope adds BMP pictures to
 * a fresh catalog, refreshes the vault with them and sets the drive folder named in "Disc Drives".
 * BackUp drives the backup wizard from Application.Idle, pressing through each form while a test
 * callback sees the form first, so the test can cancel, answer a question or swap discs.
 * DiscPictures reads the album manifest a backup wrote to the drive and lists the originals it
 * names. Other tests call the IMAPI engine, the disc statistics, the image builder, the drive list
 * and the progress smoother directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AxDSK_WRITLib;
using IXVEVO.CUE.TALSALIA;
using IXVEVO.CUE.hpodai.interop;
using IXVEVO.CUE.hpodmpv_md.interop;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.AssetVault;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.ProtectTab;
using IXVEVO.CUE.TALSALIA.Utilities;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// A catalog of pictures (BMPs of 396,054 bytes), a vault holding their originals and a blank disc in the one drive
/// folder of "Disc Drives", all in a temp folder; the settings it changes are removed afterwards.
/// </summary>
public class BackupScope : CatalogScope, IDisposable
{
	/// <summary>
	/// Dispose deletes each of these values, including the ones that individual tests set, such as
	/// maxBytesPerCd.
	/// </summary>
	static readonly string[] Settings = { "Disc Drives", "Vault Directory", "maxBytesPerCd", "Last Backup Time", "Last Backup Name",
		"Last Incremental Backup Time", "Last Incremental Backup Name", "Taskmaster Interval" };
	public readonly string Drive;

	public BackupScope(int pictures)
	{
		Drive = Path.Combine(Dir, "drive");
		Directory.CreateDirectory(Drive);
		Utils.SetHkcuValue("Disc Drives", Drive);
		Utils.SetHkcuValue("Vault Directory", Path.Combine(Dir, "vault"));
		// Set only when missing, so a value that is already there is left alone.
		if (Environment.GetEnvironmentVariable("temp") == null)
			Environment.SetEnvironmentVariable("temp", Path.GetTempPath());
		AddPictures(pictures);
	}

	public string[] AddPictures(int count)
	{
		// Numbering starts at the current picture count, so a later call does not overwrite
		// earlier files: with three pictures already in the catalog, AddPictures(1) writes p3.bmp.
		string[] names = Enumerable.Range(Proxy.AllAssets.Length, count).Select(i => "p" + i + ".bmp").ToArray();
		// Each BMP is 400 × 330 at 3 bytes a pixel, which gives 1200-byte rows with no padding.
		// That is 396000 bytes of pixels plus a 54-byte header, the 396,054 bytes the size checks
		// use.
		foreach (string name in names)
			using (Bitmap b = new Bitmap(400, 330, PixelFormat.Format24bppRgb))
				b.Save(Path.Combine(Dir, name), ImageFormat.Bmp);
		string[] paths = Add(names).Select(a => a.Pathname).ToArray();
		// The vault is refreshed with the whole catalog, not just the new paths, and the loop
		// polls every 10 ms until the refresh is done.
		Vault.Instance.RefreshVault(Proxy.AssetFullPathList);
		while (Vault.Instance.BusyRefreshing)
			Thread.Sleep(10);
		return paths;
	}

	/// <summary>Takes the disc out (keeping it as drive + n) and puts a blank one in.</summary>
	public void NewBlankDisc(int n)
	{
		// The previous disc's contents stay under drive1, drive2 and so on, for DiscPictures to
		// read after the next backup.
		Directory.Move(Drive, Drive + n);
		Directory.CreateDirectory(Drive);
	}

	/// <summary>The original files of the pictures on a disc-server disc, as its album manifest lists them.</summary>
	public static string[] DiscPictures(string drive)
	{
		IHPODAlbumInfo album = new HPODAlbumInfoClass();
		new HPODAIMapperClass().extractFromManifestAbsolutized(Path.Combine(drive, "MEMDISC", "ALBUM_A", "ALBUM.PVM"), album);
		// The foreground asset list is indexed from 1 to Count.
		IHPODAIStillAudio[] stills = Enumerable.Range(1, album.ForegroundAssetList.Count).Select(i => (IHPODAIStillAudio) album.ForegroundAssetList[i]).ToArray();
		// Every listed original must match its source file byte for byte before the paths are
		// returned.
		Assert.All(stills, a => Assert.Equal(File.ReadAllBytes(a.StillOriginalFile), File.ReadAllBytes(a.StillSourceFile)));
		// The paths are sorted so they can be compared with the sorted catalog path list
		// regardless of order.
		return stills.Select(a => a.StillOriginalFile).OrderBy(p => p).ToArray();
	}

	/// <summary>Backs up in the backup panel's wizard: type, Next, Write (each disc), OK, Finish (Cancel after a minute);
	/// <paramref name="user"/> sees each form first. Gives the wizard's engine.</summary>
	public BackupDisc BackUp(bool incremental, Action<Form> user = null)
	{
		BackupDisc disc = null;
		DateTime deadline = DateTime.Now.AddMinutes(1);
		Utils.SetHkcuValue("Taskmaster Interval", 20);
		// Runs one step each time the wizard's message loop goes idle, after the callback has seen
		// the topmost visible form. Any other form, such as a message box, is answered with its
		// accept button. In the backup form the wanted type is chosen first; then Next, or else
		// Write, is pressed until the Cancel button shows the finish text or a minute has passed,
		// and Cancel then closes the wizard.
		EventHandler idle = delegate
		{
			Form top = Top;
			user?.Invoke(top);
			if (!(top is BackupForm))
			{
				top?.AcceptButton.PerformClick();
				return;
			}
			// The engine is read from the form on each step, so the last one seen is returned.
			disc = (BackupDisc) Field(top, "backupDisc");
			RadioButton type = Find<RadioButton>(top, "radioButton" + (incremental ? "Incremental" : "Full") + "Backup");
			Button next = Find<Button>(top, "buttonNext"), write = Find<Button>(top, "buttonWrite"), finish = Find<Button>(top, "buttonCancel");
			if (!type.Checked)
				type.PerformClick();
			else if (finish.Text == GString.Instance["un.finishbtn"] || DateTime.Now > deadline)
				finish.PerformClick();
			else
				(next.Visible ? next : write).PerformClick();
		};
		Application.Idle += idle;
		// The handler is removed in finally so that a backup which throws does not leave it
		// pressing buttons on forms in later tests.
		try
		{
			using (BackupProgressPanel panel = new BackupProgressPanel())
				panel.StartBackupToCurrentCD();
		}
		finally
		{
			Application.Idle -= idle;
		}
		// Null if no backup form was ever shown.
		return disc;
	}

	/// <summary>Backs up with the IMAPI engine and the writer, which marks the pictures.</summary>
	public ImapiBackupDisc WriteImapiDisc()
	{
		// No wizard here: the engine is set for a full backup with 650,000,000 bytes of space.
		ImapiBackupDisc disc = new ImapiBackupDisc { Incremental = false, AvailableDiscSpace = 650000000 };
		AxDSK_WRIT writer = new AxDSK_WRIT { Drive = Drive };
		// Both handlers are attached before the sets are generated. When the engine finishes
		// staging, the writer burns TempRootDir, and only a burn reporting status 0 marks the
		// pictures as backed up.
		writer.NotifyBurnComplete += (o, e) => { if (e.status == 0) disc.MarkCurrentCollectionAsBackedUp(); };
		disc.OnBackupFinished += (o, e) => { writer.Folder = disc.TempRootDir; writer.Write(); };
		disc.GenerateBackupSets();
		disc.AddCurrentCDAssets();
		return disc;
	}

	/// <summary>
	/// OpenForms lists forms in the order they were opened, so the last visible one is the newest.
	/// </summary>
	public static Form Top => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);

	/// <summary>
	/// Reads a private instance field by name; a name with no such field throws.
	/// </summary>
	public static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

	public static T Find<T>(Control root, string name) where T : Control
	{
		// Searches child controls at every depth and takes the first match; no match throws.
		return (T) root.Controls.Find(name, true)[0];
	}

	/// <summary>
	/// BackupScope lists IDisposable again, so using statements call this method. It deletes the
	/// backup settings, then the base method removes the catalog setting and the folder.
	/// </summary>
	public new void Dispose()
	{
		using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\MellaDor\DigitalImaging\Plus\Protect Tab"))
			foreach (string name in Settings)
				k.DeleteValue(name, false);
		base.Dispose();
	}
}

[Collection("Settings")]
public class BackupTests
{
	[Fact]
	public void FullBackupPutsPicturesDataAndOriginalsOnTheDiscAndMarksThemBackedUp()
	{
		using (BackupScope s = new BackupScope(3))
		{
			// Cancel while writing, answered No: the backup goes on and the writer's host form stays.
			bool declined = false, kept = false;
			BackupDisc disc = s.BackUp(false, f =>
			{
				// Making No the accept button means the idle handler's click answers the cancel
				// question with No.
				if (f is MsgDlg && BackupScope.Find<Button>(f, "_No").Visible)
					f.AcceptButton = BackupScope.Find<Button>(f, "_No");
				else if (f is BackupForm && !declined && BackupScope.Find<Label>(f, "labelCurrentTask").Text == GString.Instance["pt.writingCdxOfx", 1, 1])
				{
					// The host form is read before Cancel and compared after it, so kept is true
					// only if the same non-null host survives the declined cancel.
					object host = BackupScope.Field(f, "dskWriteHostForm");
					declined = true;
					BackupScope.Find<Button>(f, "buttonCancel").PerformClick();
					kept = host != null && host == BackupScope.Field(f, "dskWriteHostForm");
				}
			});
			Assert.True(kept);
			// The disc holds an original for every catalog picture.
			Assert.Equal(s.Proxy.AssetFullPathList.OrderBy(p => p), BackupScope.DiscPictures(s.Drive));
			string metadata = Path.Combine(s.Drive, "metadata");
			foreach (string file in new[] { "ImageCatalog.mdb", "Manifest.ini", "vault/assetFiles.settings", "vault/vaultFiles.settings" })
				Assert.True(File.Exists(Path.Combine(metadata, file)), file);
			using (FileStream data = File.OpenRead(Path.Combine(metadata, "AssetData.bin")))
				Assert.Equal(3, ((AssetData[]) new BinaryFormatter().Deserialize(data)).Length);
			Assert.Equal(3, Directory.GetFiles(Path.Combine(metadata, "vault"), "*.orig").Length);
			Assert.All(s.Proxy.AllAssets, a => Assert.True(a.Archive));
			// The finished backup records its time and its name as the last full backup.
			Assert.Equal(disc.BackupTime, BackupDisc.LastBackupTime);
			Assert.Equal(disc.ToString(), BackupDisc.LastFullBackupName);
		}
	}

	[Fact]
	public void IncrementalBackupWritesOnlyThePicturesAddedOrChangedSinceTheLastBackup()
	{
		using (BackupScope s = new BackupScope(2))
		{
			s.BackUp(false);
			// Right after a full backup, no picture is due for an incremental one.
			Assert.Equal(0, new BackupCDStatsCalculator().IncrementalBackupAssetCount);
			string changed = Path.Combine(s.Dir, "p0.bmp");
			// Moving the write time a minute ahead and adding the file again makes p0 count as
			// changed; with one new picture, the count becomes 2.
			File.SetLastWriteTime(changed, DateTime.Now.AddMinutes(1));
			s.Add("p0.bmp");
			string[] added = s.AddPictures(1);
			Assert.Equal(2, new BackupCDStatsCalculator().IncrementalBackupAssetCount);
			// The full backup's disc moves to drive1, so the drive now holds only the incremental
			// disc.
			s.NewBlankDisc(1);
			BackupDisc disc = s.BackUp(true);
			Assert.Equal(added.Prepend(changed).OrderBy(p => p), BackupScope.DiscPictures(s.Drive));
			Assert.Equal(disc.BackupTime, BackupDisc.LastIncrementalBackupTime);
			Assert.Equal(disc.ToString(), BackupDisc.LastIncrementalBackupName);
		}
	}

	[Fact]
	public void ABackupLargerThanADiscAsksForABlankDiscForTheNextOne()
	{
		using (BackupScope s = new BackupScope(4))
		{
			// A limit of one byte per disc forces the backup past a single disc.
			Utils.SetHkcuValue("maxBytesPerCd", 1);
			int asked = 0;
			// Each request for a blank disc moves the written disc to the drive name plus its
			// number. Exactly one request means two discs, which together hold every picture.
			s.BackUp(false, f => { if (f is MsgDlg) s.NewBlankDisc(++asked); });
			Assert.Equal(1, asked);
			Assert.Equal(s.Proxy.AssetFullPathList.OrderBy(p => p),
				BackupScope.DiscPictures(s.Drive + "1").Concat(BackupScope.DiscPictures(s.Drive)).OrderBy(p => p));
		}
	}

	[Fact]
	public void WithoutADiscItAsksForOneAndCancelLeavesTheMarksAsTheyWere()
	{
		using (BackupScope s = new BackupScope(1))
		{
			// With no drive folder, the wizard asks for a disc, and the callback creates the
			// folder when it does.
			Directory.Delete(s.Drive);
			bool asked = false;
			s.BackUp(false, f =>
			{
				asked |= f is MsgDlg && Directory.CreateDirectory(s.Drive).Exists;
				// Cancelling while disc 1 of 1 is being written is confirmed by the default
				// answer, and the picture stays unmarked.
				if (f is BackupForm && BackupScope.Find<Label>(f, "labelCurrentTask").Text == GString.Instance["pt.writingCdxOfx", 1, 1])
					BackupScope.Find<Button>(f, "buttonCancel").PerformClick();
			});
			Assert.True(asked);
			Assert.False(s.Proxy.AllAssets[0].Archive);
			// The disc taken out before the burn: the failed burn stops the backup, which waits for Write;
			// Write, with the disc back in, writes it.
			s.NewBlankDisc(1);
			bool waits = false;
			// Removes the drive once, between encoding the slide show and burning. When Write
			// shows while the drive is gone, waits records that the task timer has stopped and
			// puts the drive back; the idle handler then presses Write.
			s.BackUp(false, f =>
			{
				BackupDisc disc = f is BackupForm ? (BackupDisc) BackupScope.Field(f, "backupDisc") : null;
				if (!waits && disc?.CurrentTask >= BackupTask.EncodingSlideShow && disc.CurrentTask < BackupTask.Burning && Directory.Exists(s.Drive))
					Directory.Delete(s.Drive);
				else if (disc != null && !Directory.Exists(s.Drive) && BackupScope.Find<Button>(f, "buttonWrite").Visible)
					waits = !((System.Windows.Forms.Timer) BackupScope.Field(f, "timerTaskMaster")).Enabled && Directory.CreateDirectory(s.Drive).Exists;
			});
			Assert.True(waits);
			Assert.Equal(s.Proxy.AssetFullPathList.OrderBy(p => p), BackupScope.DiscPictures(s.Drive));

			bool prompted = false;	// closing it before writing asks nothing
			s.BackUp(false, f => { prompted |= f is MsgDlg; if (f is BackupForm) BackupScope.Find<Button>(f, "buttonCancel").PerformClick(); });
			Assert.False(prompted);

			Directory.Delete(s.Drive, true);	// the picture's file goes while it asks for a disc: the disc fails validation
			string picture = Path.Combine(s.Dir, "p0.bmp");
			bool retry = false;
			BackupDisc disc = s.BackUp(false, f =>
			{
				// When the wizard asks for a disc, the folder is recreated and the picture file
				// deleted, so validation fails. retry records that Write is offered again before
				// Cancel ends the backup.
				if (f is MsgDlg && !Directory.Exists(s.Drive) && Directory.CreateDirectory(s.Drive).Exists)
					File.Delete(picture);
				if (f is BackupForm && !File.Exists(picture) && (retry = BackupScope.Find<Button>(f, "buttonWrite").Visible))
					BackupScope.Find<Button>(f, "buttonCancel").PerformClick();
			});
			Assert.True(retry);
			Assert.Equal("Validation of assets failed.", disc.Message);
		}
	}

	[Fact]
	public void ImapiEngineStagesTheBackupSetAndTheWriterPutsItOnTheDisc()
	{
		using (BackupScope s = new BackupScope(2))
		{
			ImapiBackupDisc disc = s.WriteImapiDisc();
			Assert.Equal(1, disc.CDsNeeded);
			// TempDir sits under TempRootDir, which the writer put on the drive, so the relative
			// part of TempDir names the set's folder on the disc.
			string set = Path.Combine(s.Drive, disc.TempDir.Substring(disc.TempRootDir.Length + 1));
			foreach (string file in new[] { "AssetList.bin", "AssetData.bin", "Manifest.ini", "ImageCatalog.mdb", "pages/index.html" })
				Assert.True(File.Exists(Path.Combine(set, file)), file);
			// One original per picture is staged under images.
			Assert.Equal(2, Directory.GetFiles(Path.Combine(set, "images"), "*.orig").Length);
			Assert.True(disc.BackupCompleted);
			Assert.All(s.Proxy.AllAssets, a => Assert.True(a.Archive));
			Assert.False(disc.OverFilled);
			Assert.True(disc.GetAndPrepareBlankCD());
			Utils.SetHkcuValue("maxBytesPerCd", 1);
			// A fresh engine under the one-byte limit reports 1 disc until it is set to full; then
			// it reports 2, with a single set of 2 entries.
			ImapiBackupDisc counter = new ImapiBackupDisc();
			Assert.Equal(1, counter.CDsNeeded);
			counter.Incremental = false;
			Assert.Equal(new[] { 2, 2 }, new[] { counter.CDsNeeded, counter.GenerateBackupSets().Single().Count });
			disc.EmptyBuffer();
		}
	}

	[Fact]
	public void RulesDiscCountsBlocksAndWritableDrives()
	{
		using (BackupScope s = new BackupScope(3))
		{
			s.Proxy.AllAssets[0].Archive = true;
			// At 1,000,000 bytes a disc, a full backup of 3 × 396,054 = 1,188,162 bytes needs 2
			// discs. The incremental backup skips the archived picture: 792,108 bytes on 1 disc.
			BackupCDStatsCalculator stats = new BackupCDStatsCalculator(1000000);
			Assert.Equal(new long[] { 3, 3 * 396054, 2 }, new long[] { stats.FullBackupAssetCount, stats.FullBackupByteCount, stats.FullBackupCDsNeeded });
			Assert.Equal(new long[] { 2, 2 * 396054, 1 }, new long[] { stats.IncrementalBackupAssetCount, stats.IncrementalBackupByteCount, stats.IncrementalBackupCDsNeeded });

			File.WriteAllBytes(Path.Combine(s.Dir, "5000"), new byte[5000]);
			// An image of 10,000 bytes with 2048-byte blocks: the 5000-byte file takes 6144 bytes,
			// three whole blocks, so a second copy would pass the limit and is refused. 6144 of
			// 10000 gives 61 percent, truncated.
			CDImageBuilder builder = new CDImageBuilder(10000, Path.Combine(s.Dir, "image"), 2048);
			Assert.True(builder.AddFile(Path.Combine(s.Dir, "5000"), "a/one"));
			Assert.False(builder.AddFile(Path.Combine(s.Dir, "5000"), "a/two"));
			Assert.Equal(new long[] { 6144, 61 }, new long[] { builder.BytesUsed, builder.PercentFull });
			Assert.True(File.Exists(Path.Combine(s.Dir, "image", "a", "one")));
			// The descending comparer puts the 5000-byte file after p0.bmp.
			Assert.True(new FileInfoComparer { descendingSort = true }.Compare(new FileInfo(Path.Combine(s.Dir, "5000")), new FileInfo(Path.Combine(s.Dir, "p0.bmp"))) > 0);

			// Without a container the component reports no writable drives. With one, the loop
			// waits up to 5 seconds (500 × 10 ms) for live data before looking for the drive
			// folder.
			Assert.Empty(new DiscWriterComponent().WritableDrives);
			DiscWriterComponent writers = new DiscWriterComponent(new Container());
			for (int i = 0; !writers.LiveData && i < 500; i++)
				Thread.Sleep(10);
			Assert.Contains(s.Drive, writers.WritableDrives);
		}
	}

	[Fact]
	public void ProgressEnhancerLeavesRoomForFinishingAndNotifiesAtMostOnceASecond()
	{
		// A report of 60 out of 100 reads as 48 percent, below the raw 60, and the second event
		// right after the first raises no further notice.
		ProgressEnhancer enhancer = new ProgressEnhancer(0.25, 0, 10);
		int notices = 0;
		enhancer.OnProgressEvent += (o, e) => notices++;
		enhancer.IncomingProgressEvent(0, 100);
		Assert.Equal(1250, enhancer.EstimatedTotalTime.TotalMilliseconds);
		enhancer.IncomingProgressEvent(60, 100);
		Assert.Equal(48, enhancer.CurrentProgressPercentage);
		Assert.Equal(1, notices);
	}
}
