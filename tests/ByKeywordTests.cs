using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.TALSALIA;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.Localization;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// A menu panel's test setting: a fresh catalog in a folder that is also My Pictures, the run folder as working folder
/// (for the code's res\ paths) and the panel's first-use mark cleared; all put back after.
/// </summary>
public class PanelScope : CatalogScope, IDisposable
{
	readonly string key, name, pictures = Environment.GetEnvironmentVariable("XDG_PICTURES_DIR"), cwd = Environment.CurrentDirectory;
	readonly object mark;

	public PanelScope(string key, string name)
	{
		this.key = key;
		this.name = name;
		Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
		Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", Dir);
		mark = Mark(null);
	}

	object Mark(object value)
	{
		using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
		{
			object old = k.GetValue(name);
			if (value == null) k.DeleteValue(name, false); else k.SetValue(name, value);
			return old;
		}
	}

	public new void Dispose()
	{
		Mark(mark);
		Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", pictures);
		Environment.CurrentDirectory = cwd;
		base.Dispose();
	}
}

/// <summary>
/// The By Keyword panel and its dialogs.
/// </summary>
[Collection("Settings")]
public class ByKeywordTests : IDisposable
{
	readonly PanelScope catalog = new PanelScope(@"Software\MellaDor\Consumer Experience\Gallery\TALSALIA\ByKeywordButton", "KWSettings");
	readonly ByKeyword owner = new ByKeyword();

	public ByKeywordTests()
	{
		owner.OnSkinChanged(new GallerySkin("test"));
	}

	public void Dispose()
	{
		catalog.Dispose();
	}

	ByKeywordUICtrl Ui(int mode, params AssetInfoProxy[] selected)
	{
		catalog.Proxy.ClearSelectionList();
		foreach (AssetInfoProxy asset in selected)
			catalog.Proxy.SelectAsset(asset);
		ByKeywordUICtrl ui = new ByKeywordUICtrl(null, mode, owner);
		ui.ShowUI();
		return ui;
	}

	static string[] Titles(AssetInfoProxy asset) => asset.Keywords.Select(k => k.Title).OrderBy(t => t).ToArray();
	static string[] Items(Control ui, string list) => ((ListBox)ui.Controls.Find(list, true)[0]).Items.Cast<string>().ToArray();
	static string[] Names(AssetInfoProxy[] assets) => assets.Select(a => a.Filename).ToArray();

	static void Confirm(MsgDlg dlg, string name)
	{
		if (name != null)
			dlg.Controls.OfType<TextBox>().Single().Text = name;
		dlg.Show();
		dlg.DialogResult = DialogResult.OK;
		dlg.Close();
	}

	[Fact]
	public void PanelShowsItsLocalizedTexts()
	{
		Assert.Equal(GString.Instance["BK.ByKeywordTitle"], owner.LabelText);
		string[] ids = { "BK.SearchCttrl2Text", "BK.AssignCtrl2Text", "BK.ViewCtrlText", "BK.ClearCtrl2Text", "BK.TellMeCtrlText" };
		Assert.Equal(ids.Select(id => GString.Instance[id]), owner.Controls.Cast<Control>().OrderBy(c => c.Top).Select(c => c.Text));
	}

	[Fact]
	public void FirstUseCreatesTheKeywordsAndTagsTheSamplePicturesOnce()
	{
		AssetInfoProxy known = catalog.Add("IMG0.jpg")[0];
		File.WriteAllText(Path.Combine(catalog.Dir, "IMG13.jpg"), "13");
		MethodInfo seed = typeof(ByKeyword).GetMethod("PreDefinedSettings", BindingFlags.NonPublic | BindingFlags.Instance);
		seed.Invoke(owner, null);
		Assert.Equal(new[] { "Birthday", "Children", "Family", "Favorites", "Friends", "Parents", "Sample Images", "Vacation" },
			new ByKeywordUICtrl(null, 2, owner).KeywordList.OrderBy(t => t));
		Assert.Equal(new[] { "IMG0.jpg", "IMG13.jpg" }, Names(catalog.Proxy.AllAssets));
		Assert.All(catalog.Proxy.AllAssets, a => Assert.Equal(new[] { "Sample Images" }, Titles(a)));

		catalog.Proxy.DeleteKeyword(new KeywordProxy("Family"));
		seed.Invoke(owner, null);
		Assert.DoesNotContain("Family", new ByKeywordUICtrl(null, 2, owner).KeywordList);
	}

	[Fact]
	public void SearchShowsThePicturesWithTheKeywordsAndTellsThePanel()
	{
		AssetInfoProxy[] p = catalog.Add("a.jpg", "b.jpg", "c.jpg");
		Ui(1, p[0], p[1]).AssignKeywords(new[] { "Family" });
		Ui(1, p[2]).AssignKeywords(new[] { "Friends" });
		Ui(0).KeywordsSearch(new[] { "Family" });
		Assert.Equal(new[] { "a.jpg", "b.jpg" }, Names(catalog.Proxy.DisplayAssets));
		Assert.True(owner._bSearchActive);
		Assert.Equal(new[] { "Family" }, Items(Ui(0), "_ListBox2"));
	}

	[Fact]
	public void ClearSearchShowsAllPicturesAgain()
	{
		AssetInfoProxy[] p = catalog.Add("a.jpg", "b.jpg");
		Ui(1, p[0]).AssignKeywords(new[] { "Family" });
		Ui(0).KeywordsSearch(new[] { "Family" });
		Ui(0).ClearKeywordSearch();
		Assert.Equal(new[] { "a.jpg", "b.jpg" }, Names(catalog.Proxy.DisplayAssets));
		Assert.False(owner._bSearchActive);
		Assert.Null(owner._strKeywords);
	}

	[Fact]
	public void AssignAndRemoveChangeOnlyTheSelectedPictures()
	{
		AssetInfoProxy[] p = catalog.Add("a.jpg", "b.jpg");
		Assert.Empty(Ui(1).SelectedAssetInfo);
		ByKeywordUICtrl ui = Ui(1, p[0]);
		ui.AssignKeywords(new[] { "Family", "Pets" });
		Assert.Equal(new[] { "Family", "Pets" }, Titles(p[0]));
		Assert.Empty(Titles(p[1]));
		Assert.True(ui.SelectedValidKeyword("Pets"));
		ui.UnAssignKeywords(new[] { "Pets" });
		Assert.Equal(new[] { "Family" }, Titles(p[0]));
		Assert.False(ui.SelectedValidKeyword("Pets"));
	}

	[Fact]
	public void NewEditAndDeleteKeywordChangeTheCatalogAndTheLists()
	{
		AssetInfoProxy[] p = catalog.Add("a.jpg");
		ByKeywordUICtrl ui = Ui(1, p[0]);
		AssignKeyword assign = (AssignKeyword)ui._Panel.Controls[0];
		Confirm(new CreateKeyword(ui, assign), "Pets");
		Assert.Equal(new[] { "Pets" }, ui.KeywordList);
		Assert.Equal(new[] { "Pets" }, Items(assign, "_ListBox1"));
		ui.AssignKeywords(new[] { "Pets" });
		assign.KeywordNotify();

		Confirm(new EditKeyword(ui, assign, "Pets"), "Dogs");
		Assert.Equal(new[] { "Dogs" }, ui.KeywordList);
		Assert.Equal(new[] { "Dogs" }, Titles(p[0]));
		Assert.Equal(new[] { "Dogs" }, Items(assign, "_ListBox2"));

		Confirm(new DeleteKeyword(ui, assign, "Dogs"), null);
		Assert.Empty(ui.KeywordList);
		Assert.Empty(Titles(p[0]));
		Assert.Empty(Items(assign, "_ListBox1").Concat(Items(assign, "_ListBox2")));
	}

	[Fact]
	public void ViewListsKeywordsOnAllAndOnSomeOfTheSelectedPictures()
	{
		AssetInfoProxy[] p = catalog.Add("a.jpg", "b.jpg");
		Ui(1, p[0], p[1]).AssignKeywords(new[] { "Family" });
		Ui(1, p[1]).AssignKeywords(new[] { "Friends" });
		ByKeywordUICtrl view = Ui(2, p[0], p[1]);
		Assert.Equal(new[] { "Family" }, Items(view, "_ListBox2"));
		Assert.Equal(new[] { "Friends" }, Items(view, "_ListBox3"));
		Assert.Equal(new[] { "Family", "Friends" }, Items(view, "_ListBox1"));
	}
}
