using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AxDSK_WRITLib;
using IXVEVO.CUE.ImageManager.Interop;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.AssetVault;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.ProtectTab;
using IXVEVO.CUE.TALSALIA.UIControl;
using IXVEVO.CUE.TALSALIA.Utilities;
using Xunit;

/// <summary>Answers the "file already exists" warning from a list instead of asking; notes the files asked about.</summary>
class ScriptedWarning : RecoveryWarning
{
	public readonly Queue<DlgResult> Answers;
	public readonly List<string> Asked = new List<string>();
	public string SaveAs;

	public ScriptedWarning(params DlgResult[] answers)
	{
		Answers = new Queue<DlgResult>(answers);
	}

	public override DlgResult ShowDlg()
	{
		Asked.Add(CurrentImage);
		fileName = SaveAs;
		return dlgResult = Answers.Dequeue();
	}
}

[Collection("Settings")]
public class RecoverTests
{
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, Private).GetValue(o);
	}

	static void Call(object o, string name)
	{
		o.GetType().GetMethod(name, Private).Invoke(o, new object[] { null, EventArgs.Empty });
	}

	static void TickUntil(RecoverForm f, string state)
	{
		for (int tick = 0; Field(f, "currentState").ToString() != state; tick++)
		{
			Assert.True(tick < 20, "stuck in " + Field(f, "currentState"));
			Call(f, "timerWorker_Tick");
		}
	}

	/// <summary>Recovers every picture of the backups on the discs as the form's timer and its Select All and Restore do.</summary>
	static void Recover(RecoveryWarning warning)
	{
		RecoverSourceChooser chooser = new RecoverSourceChooser();
		using (RecoverForm f = new RecoverForm(chooser.GetAllRecoverSourcePaths(), chooser.MemDiscRecover))
		{
			typeof(RecoverForm).GetField("recoverWarningDlg", Private).SetValue(f, warning);
			f.Show();
			TickUntil(f, "ChoosingAssets");
			((ThumbnailCtrl) Field(f, "thumbsToRecover")).SelectAllAssets = true;
			Call(f, "buttonNext_Click");
			TickUntil(f, "FinishedRecovering");
		}
	}

	/// <summary>Takes pictures out of the catalog (as My Images' Remove does) and deletes their files.</summary>
	static void Lose(BackupScope s, params AssetInfoProxy[] assets)
	{
		string[] paths = assets.Select(a => a.Pathname).ToArray();
		ImageMgrClass catalog = new ImageMgrClass();
		catalog.UpdateCatalog(2, s.Proxy.GetCollection(assets));
		catalog.Term();
		s.Proxy.Close();
		Array.ForEach(paths, File.Delete);
	}

	static void WriteImapiDisc(BackupScope s)
	{
		ImapiBackupDisc disc = new ImapiBackupDisc { Incremental = false, AvailableDiscSpace = 650000000 };
		AxDSK_WRIT writer = new AxDSK_WRIT { Drive = s.Drive };
		disc.OnBackupFinished += (o, e) => { writer.Folder = disc.TempRootDir; writer.Write(); };
		disc.GenerateBackupSets();
		disc.AddCurrentCDAssets();
		disc.EmptyBuffer();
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
			BackupScope.WriteDisc(new MemDiscBackupDisc { Incremental = false });
			string[] lost = { all[0].Pathname, all[1].Pathname };
			Lose(s, all[0], all[1]);
			Vault.Instance.Clear();

			ScriptedWarning warning = new ScriptedWarning(RecoveryWarning.DlgResult.SKIP);
			Recover(warning);

			Assert.Equal(new[] { all[2].Pathname }, warning.Asked);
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
			WriteImapiDisc(s);
			Lose(s, all[0]);
			Vault.Instance.Clear();

			Recover(new ScriptedWarning(RecoveryWarning.DlgResult.SKIP));

			Assert.True(File.Exists(paths[0]));
			Assert.Contains(paths[0], s.Proxy.AssetFullPathList);
			Assert.NotNull(Vault.Instance.GetVaultFileNameOfAsset(paths[0]));

			RecoverMediaReader reader = new RecoverMediaReader(s.Drive);
			Assert.Equal(paths.OrderBy(p => p), reader.AssetPathnames.OrderBy(p => p));
			File.Delete(paths[1]);
			reader.RestoreAssetFile(paths[1]);
			Assert.Equal(File.ReadAllBytes(reader.GetBackupFile(paths[1]).FullName), File.ReadAllBytes(paths[1]));
		}
	}

	[Fact]
	public void WithNoBackupDiscTheFormAsksForOne()
	{
		using (BackupScope s = new BackupScope(0))
		using (RecoverForm f = new RecoverForm())
		{
			Call(f, "timerWorker_Tick");
			Call(f, "timerWorker_Tick");
			Assert.Equal("RequestingCD", Field(f, "currentState").ToString());
			Assert.Equal(GString.Instance["pt.insert cd"], ((System.Windows.Forms.Label) Field(f, "labelInstructions")).Text);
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

			Utils.SetHkcuValue("Disc Drives", empty + ";" + mem + ";" + imapi);
			RecoverSourceChooser chooser = new RecoverSourceChooser();
			Assert.Equal(new[] { Path.Combine(mem, "metadata") }, chooser.GetAllRecoverSourcePaths());
			Assert.True(chooser.MemDiscRecover && !chooser.ImapiRecover);

			Utils.SetHkcuValue("Disc Drives", imapi + ";" + mem);
			chooser = new RecoverSourceChooser();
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
			WriteImapiDisc(s);
			byte[] backedUp = File.ReadAllBytes(paths[0]), changed = new byte[] { 1, 2, 3 };
			Array.ForEach(paths, p => File.WriteAllBytes(p, changed));
			string saveAs = Path.Combine(s.Dir, "saved.bmp");

			ScriptedWarning warning = new ScriptedWarning(RecoveryWarning.DlgResult.SKIP, RecoveryWarning.DlgResult.SAVEAS,
				RecoveryWarning.DlgResult.REPLACE, RecoveryWarning.DlgResult.CANCEL) { SaveAs = saveAs };
			Recover(warning);
			Assert.Equal(4, warning.Asked.Count);
			Func<int, byte[]> bytes = i => File.ReadAllBytes(warning.Asked[i]);
			Assert.Equal(new[] { changed, changed, backedUp, changed }, Enumerable.Range(0, 4).Select(bytes));
			Assert.Equal(backedUp, File.ReadAllBytes(saveAs));
			Assert.DoesNotContain(saveAs, s.Proxy.AssetFullPathList);

			warning = new ScriptedWarning(RecoveryWarning.DlgResult.REPLACEALL);
			Recover(warning);
			Assert.Single(warning.Asked);
			Assert.All(paths, p => Assert.Equal(backedUp, File.ReadAllBytes(p)));

			Array.ForEach(paths, p => File.WriteAllBytes(p, changed));
			warning = new ScriptedWarning { dlgResult = RecoveryWarning.DlgResult.LIMITEDRECOVERY };
			Recover(warning);
			Assert.Empty(warning.Asked);
			Assert.All(paths, p => Assert.Equal(changed, File.ReadAllBytes(p)));
		}
	}
}
