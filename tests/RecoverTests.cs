/*
 * Tests recovering pictures from backups. Each test builds a catalog with BackupScope, backs it
 * up, and removes pictures from the catalog and the disk. It then drives RecoverForm through its
 * private timer handler and Next button by reflection. Dialogs raised during a run are answered
 * from Application.Idle, by clicking the button tagged with the next queued answer or by filling
 * in the Save As dialog. Other tests cover how the source chooser picks the kind of backup from
 * the configured drive folders, the media reader restoring single files, data files holding types
 * that no backup writes, and the thumbnail list control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using IXVEVO.CUE.ImageManager.Interop;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.AssetVault;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.ProtectTab;
using IXVEVO.CUE.TALSALIA.UIControl;
using IXVEVO.CUE.TALSALIA.Utilities;
using Xunit;
using static IXVEVO.CUE.TALSALIA.ProtectTab.RecoveryWarning;

[Collection("Settings")]
public class RecoverTests
{
	/// <summary>
	/// Flags for reaching the form's non-public instance fields and handlers by reflection.
	/// </summary>
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	/// <summary>
	/// Reads a private field by name; a misspelled name makes GetField return null and the call
	/// fail with a NullReferenceException.
	/// </summary>
	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, Private).GetValue(o);
	}

	/// <summary>
	/// Calls a private event handler as a control would, with a null sender and empty EventArgs.
	/// </summary>
	static void Call(object o, string name)
	{
		o.GetType().GetMethod(name, Private).Invoke(o, new object[] { null, EventArgs.Empty });
	}

	/// <summary>
	/// Runs the timer handler by hand until the state field prints as the given name. The state is
	/// checked before each tick, so nothing runs if the form is already there. A form still
	/// elsewhere after 20 ticks fails with the state it is stuck in.
	/// </summary>
	static void TickUntil(RecoverForm f, string state)
	{
		for (int tick = 0; Field(f, "currentState").ToString() != state; tick++)
		{
			Assert.True(tick < 20, "stuck in " + Field(f, "currentState"));
			Call(f, "timerWorker_Tick");
		}
	}

	/// <summary>Recovers all on the discs as the form's timer, Select All and Restore do; answers each warning by the next button
	/// (Save As names saveAs; LIMITEDRECOVERY, on none, stands from the start). Gives the files asked about.</summary>
	static List<string> Recover(string saveAs, params DlgResult[] answers)
	{
		// The image of each warning, in the order shown; this list is what Recover returns.
		List<string> asked = new List<string>();
		// One answer per warning; a LIMITEDRECOVERY answer is dequeued before the form shows, so
		// it must come first.
		Queue<DlgResult> next = new Queue<DlgResult>(answers);
		Stopwatch looked = new Stopwatch();
		// Runs whenever a message loop goes idle, including a modal dialog's, so it can answer
		// dialogs that block the form's own code.
		EventHandler idle = delegate
		{
			Form top = BackupScope.Top;
			RecoveryWarning warning = top as RecoveryWarning;
			if (warning != null)
			{
				asked.Add(warning.CurrentImage);
				DlgResult answer = next.Dequeue();
				// Single needs exactly one button whose Tag equals the answer; a warning with no
				// answer left makes Dequeue throw.
				warning.Controls.OfType<Button>().Single(b => answer.Equals(b.Tag)).PerformClick();
			}
			else if (top?.Owner is RecoveryWarning)
			{
				looked.Start();	// Mono's file dialog hangs on a Save while it makes thumbnails: look first.
				top.ActiveControl.Text = saveAs;
				// Start on a running stopwatch does nothing, so this counts from the first idle
				// that saw the dialog.
				if (looked.Elapsed.TotalSeconds > 1)
					top.AcceptButton.PerformClick();
			}
		};
		RecoverSourceChooser chooser = new RecoverSourceChooser();
		// Subscribed before the form exists so that dialogs raised during Show or the ticks are
		// answered. The finally removes it so this static event can't answer other tests' forms.
		Application.Idle += idle;
		try
		{
			using (RecoverForm f = new RecoverForm(chooser.GetAllRecoverSourcePaths(), chooser.MemDiscRecover))
			{
				if (answers.Contains(DlgResult.LIMITEDRECOVERY))
					((RecoveryWarning) Field(f, "recoverWarningDlg")).dlgResult = next.Dequeue();
				f.Show();
				TickUntil(f, "ChoosingAssets");
				((ThumbnailCtrl) Field(f, "thumbsToRecover")).SelectAllAssets = true;
				Call(f, "buttonNext_Click");
				TickUntil(f, "FinishedRecovering");
			}
		}
		finally
		{
			Application.Idle -= idle;
		}
		return asked;
	}

	/// <summary>Takes pictures out of the catalog (as My Images' Remove does) and deletes their files.</summary>
	static void Lose(BackupScope s, params AssetInfoProxy[] assets)
	{
		// Paths are read before the proxy is closed, and the files are deleted only after the
		// catalog update.
		string[] paths = assets.Select(a => a.Pathname).ToArray();
		ImageMgrClass catalog = new ImageMgrClass();
		catalog.UpdateCatalog(2, s.Proxy.GetCollection(assets));
		catalog.Term();
		s.Proxy.Close();
		Array.ForEach(paths, File.Delete);
	}

	[Fact]
	public void RecoverFromADiscServerBackupBringsBackFilesKeywordsPlacesAndOriginals()
	{
		using (BackupScope s = new BackupScope(3))
		{
			AssetInfoProxy[] all = s.Proxy.AllAssets;
			KeywordProxy beach = s.Proxy.CreateNewKeyword("Beach");
			GPSPoint place = new GPSPoint(180000000, 36000000);
			foreach (AssetInfoProxy a in all)
			{
				AssetInfoProxy b = a + beach;
				a.GPS = place;
				a.GPSSource = Tags.IMS_USER;
			}
			s.BackUp(false);
			string[] lost = { all[0].Pathname, all[1].Pathname };
			Lose(s, all[0], all[1]);
			// With the vault emptied, any original found there afterwards must have come from the
			// backup.
			Vault.Instance.Clear();

			// Only all[2] still has its file, so it alone is asked about; SKIP leaves it, and the
			// two lost pictures must return with keyword, place and vault original.
			Assert.Equal(new[] { all[2].Pathname }, Recover(null, DlgResult.SKIP));
			AssetInfoProxy[] back = s.Proxy.AllAssets.Where(a => lost.Contains(a.Pathname)).ToArray();
			Assert.Equal(2, back.Length);
			Assert.All(back, a => Assert.Equal(new[] { "Beach" }, a.Keywords.Select(k => k.Title)));
			Assert.All(back, a => Assert.Equal(place.RawValue, a.GPS.RawValue));
			Assert.All(lost, p => Assert.True(File.Exists(p)));
			Assert.All(lost, p => Assert.NotNull(Vault.Instance.GetVaultFileNameOfAsset(p)));
		}
	}

	[Fact]
	public void RecoverFromAnImapiBackupAndItsMediaReader()
	{
		using (BackupScope s = new BackupScope(2))
		{
			AssetInfoProxy[] all = s.Proxy.AllAssets;
			string[] paths = s.Proxy.AssetFullPathList;
			s.WriteImapiDisc().EmptyBuffer();
			Lose(s, all[0]);
			Vault.Instance.Clear();

			Recover(null, DlgResult.SKIP);

			Assert.True(File.Exists(paths[0]));
			Assert.Contains(paths[0], s.Proxy.AssetFullPathList);
			Assert.NotNull(Vault.Instance.GetVaultFileNameOfAsset(paths[0]));

			RecoverMediaReader reader = new RecoverMediaReader(s.Drive);
			Assert.Equal(paths.OrderBy(p => p), reader.AssetPathnames.OrderBy(p => p));
			File.Delete(paths[1]);
			reader.RestoreAssetFile(paths[1]);
			Assert.Equal(File.ReadAllBytes(reader.GetBackupFile(paths[1]).FullName), File.ReadAllBytes(paths[1]));

			// The backup's asset files bring back only the types a backup writes into them.
			string set = new RecoverSourceChooser().GetAllRecoverSourcePaths()[0];
			foreach (string file in new[] { "AssetList.bin", "AssetData.bin" })
				using (FileStream data = File.Create(Path.Combine(set, file)))
					new BinaryFormatter().Serialize(data, new ArrayList { new NotOfABackup() });
			using (RecoverForm f = new RecoverForm(new[] { set }, false))
			{
				Func<string, object> call = name => typeof(RecoverForm).GetMethod(name, Private).Invoke(f, null);
				Assert.ThrowsAny<Exception>(() => call("LoadAssetArrayFromImapi"));
				call("LoadAssetData");
			}
			Assert.Equal(0, NotOfABackup.Read);
		}
	}

	[Serializable]
	public class NotOfABackup
	{
		public static int Read;
		/// <summary>
		/// Counts each instance the formatter builds; Read is static, so it spans the whole test
		/// run.
		/// </summary>
		[OnDeserialized] void Count(StreamingContext c) { Read++; }
	}

	[Fact]
	public void WithNoBackupDiscTheFormAsksForOne()
	{
		using (BackupScope s = new BackupScope(0))
		using (RecoverForm f = new RecoverForm())
		{
			TickUntil(f, "RequestingCD");
			// One more tick after reaching the state is needed before the prompt shows on the
			// label.
			Call(f, "timerWorker_Tick");
			Assert.Equal(GString.Instance["pt.insert cd"], ((Label) Field(f, "labelInstructions")).Text);
		}
	}

	[Fact]
	public void RulesTheChooserTakesTheKindOfTheFirstBackupFound()
	{
		using (BackupScope s = new BackupScope(0))
		{
			string mem = Path.Combine(s.Dir, "mem"), imapi = Path.Combine(s.Dir, "imapi"), empty = Path.Combine(s.Dir, "empty");
			Directory.CreateDirectory(Path.Combine(mem, "MEMDISC", "ALBUM_A"));
			File.WriteAllText(Path.Combine(mem, "MEMDISC", "ALBUM_A", "ALBUM.PVM"), "");
			string[] sets = new[] { "2020-01-02_03.04.05", "2021-01-02_03.04.05" }.Select(n => Path.Combine(imapi, "IXVEVO Image Zone Backups", n)).ToArray();
			Array.ForEach(sets, d => Directory.CreateDirectory(d));
			Directory.CreateDirectory(empty);

			// The empty folder is passed over, and the memory-disc folder, found first, decides
			// the kind; the backup sets in the later folder are then not listed.
			Utils.SetHkcuValue("Disc Drives", empty + ";" + mem + ";" + imapi);
			RecoverSourceChooser chooser = new RecoverSourceChooser();
			Assert.Equal(new[] { Path.Combine(mem, "metadata") }, chooser.GetAllRecoverSourcePaths());
			Assert.True(chooser.MemDiscRecover && !chooser.ImapiRecover);

			Utils.SetHkcuValue("Disc Drives", imapi + ";" + mem);
			chooser = new RecoverSourceChooser();
			// Sets may come back in any order, hence the sort.
			Assert.Equal(sets, chooser.GetAllRecoverSourcePaths().OrderBy(p => p));
			Assert.True(chooser.ImapiRecover && !chooser.MemDiscRecover);

			Utils.SetHkcuValue("Disc Drives", empty);
			chooser = new RecoverSourceChooser();
			Assert.Empty(chooser.GetAllRecoverSourcePaths());
			Assert.False(chooser.ImapiRecover || chooser.MemDiscRecover);
		}
	}

	[Fact]
	public void RulesAFileThatIsThereIsSkippedSavedAsReplacedOrTheRecoveryCancelled()
	{
		using (BackupScope s = new BackupScope(4))
		{
			string[] paths = s.Proxy.AssetFullPathList;
			s.WriteImapiDisc().EmptyBuffer();
			byte[] backedUp = File.ReadAllBytes(paths[0]), changed = new byte[] { 1, 2, 3 };
			Array.ForEach(paths, p => File.WriteAllBytes(p, changed));
			string saveAs = Path.Combine(s.Dir, "saved.bmp");

			// Each file asked about is read after the run. Only REPLACE brings back the backed-up
			// bytes, Save As writes them to saveAs instead, and after CANCEL the last file keeps
			// its changed bytes.
			Assert.Equal(new[] { changed, changed, backedUp, changed },
				Recover(saveAs, DlgResult.SKIP, DlgResult.SAVEAS, DlgResult.REPLACE, DlgResult.CANCEL).Select(File.ReadAllBytes));
			Assert.Equal(backedUp, File.ReadAllBytes(saveAs));
			Assert.DoesNotContain(saveAs, s.Proxy.AssetFullPathList);

			// REPLACEALL answers the first warning for all the rest, so only one file is asked
			// about.
			Assert.Single(Recover(null, DlgResult.REPLACEALL));
			Assert.All(paths, p => Assert.Equal(backedUp, File.ReadAllBytes(p)));

			Array.ForEach(paths, p => File.WriteAllBytes(p, changed));
			// With the answer preset, no file is asked about and none changes.
			Assert.Empty(Recover(null, DlgResult.LIMITEDRECOVERY));
			Assert.All(paths, p => Assert.Equal(changed, File.ReadAllBytes(p)));
		}
	}

	[Fact]
	public void ThePictureListChecksTheRowClickedShowsMadeThumbnailsAndCountsWholePages()
	{
		using (CatalogScope s = new CatalogScope())
		using (Form f = new Form())
		{
			string[] paths = s.Add("a.png", "b.png", "c.png").Select(a => a.Pathname).ToArray();
			ThumbnailCtrl thumbs = new ThumbnailCtrl { ShowTooltip = true, ThumbnailsExists = true };
			f.Controls.Add(thumbs);
			// The text after the bar becomes the row's text, so the rows read c, b, a for the
			// three paths in order.
			thumbs.AddAssets(new[] { paths[0] + "|c", paths[1] + "|b", paths[2] + "|a" });
			thumbs.ShowListView();
			f.Show();
			// Lets the shown form process its pending messages before the list is inspected.
			Application.DoEvents();
			ListView list = thumbs.Controls.OfType<ListView>().Single();
			list.Items.Cast<ListViewItem>().Single(i => i.Text == "a").Checked = true;
			Assert.Equal(new[] { paths[2] }, thumbs.SelectedItems);
			Assert.Equal(3, list.LargeImageList.Images.Count);

			// Thirty more entries still count as a single page.
			thumbs.AddAssets(Enumerable.Repeat(paths[0] + "|", 30).ToArray());
			Assert.Equal(1, thumbs.NumberOfPages);
		}
	}
}
