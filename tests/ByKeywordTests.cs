/*
 * Tests the By Keyword menu panel against a fresh catalog. PanelScope points the pictures folder
 * at the scope's folder, makes the run folder the working folder and deletes the panel's first-use
 * registry mark, saving each old value to put back on Dispose. Open selects pictures and shows a
 * panel; Run, Call and Answer reach private handlers and answer the message boxes those handlers
 * raise, through Application.Idle. Each ByKeywordTests instance builds its own scope and panel
 * owner.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.TALSALIA;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.Localization;
using Microsoft.Win32;
using Xunit;
using static PanelScope;

/// <summary>
/// A menu panel's test setting: a fresh catalog in a folder that is also My Pictures, the run folder as working folder
/// (for the code's res\ paths) and the panel's first-use mark cleared; all put back after.
/// </summary>
public class PanelScope : CatalogScope, IDisposable
{
	/// <summary>
	/// Field initializers read these before the constructor changes anything, so Dispose gets the
	/// earlier values.
	/// </summary>
	readonly string key, name, pictures = Environment.GetEnvironmentVariable("XDG_PICTURES_DIR"), cwd = Environment.CurrentDirectory;
	readonly object mark;

	public PanelScope(string key, string name)
	{
		this.key = key;
		this.name = name;
		Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
		Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", Dir);
		// The previous mark is kept and the value deleted, so the panel behaves as on first use.
		mark = Mark(null);
	}

	/// <summary>
	/// Deletes the value when given null and otherwise writes it, returning what was there before;
	/// Dispose passes the saved value, which deletes the value again if none existed.
	/// </summary>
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

	/// <summary>Opens the dialog's panel on these selected pictures.</summary>
	public T Open<T>(PanelDialog ui, params AssetInfoProxy[] selected)
	{
		// The selection is cleared first so that only the given pictures are selected when the
		// panel opens.
		Proxy.ClearSelectionList();
		foreach (AssetInfoProxy asset in selected)
			Proxy.SelectAsset(asset);
		// ShowUI is looked up by name at run time, and the panel is taken as the first control
		// placed in _Panel; the cast through object lets T be any type.
		ui.GetType().GetMethod("ShowUI").Invoke(ui, null);
		return (T)(object)ui._Panel.Controls[0];
	}

	public static object Run(object o, string method, params object[] args) => o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
	/// <summary>
	/// Invokes a private event handler with the control itself as sender and empty event args.
	/// </summary>
	public static void Call(object o, string handler) => Run(o, handler, o, EventArgs.Empty);

	/// <summary>Runs the click, typing the name into each message box it opens and pressing OK; gives their kinds.</summary>
	public static string Answer(Action click, string name = null)
	{
		string shown = "";
		EventHandler idle = delegate
		{
			// Only boxes still without a result are handled, so a box already answered is not
			// counted again before it closes.
			foreach (MsgDlg dlg in Application.OpenForms.OfType<MsgDlg>().Where(f => f.DialogResult == DialogResult.None).ToArray())
			{
				// Each box adds its type name and a space, giving strings such as "MsgDlg ".
				shown += dlg.GetType().Name + " ";
				foreach (TextBox box in dlg.Controls.OfType<TextBox>())
					box.Text = name;
				((Button)dlg.AcceptButton).PerformClick();
			}
		};
		Application.Idle += idle;
		click();
		Application.Idle -= idle;
		return shown;
	}
}

/// <summary>
/// The By Keyword panel and its dialogs.
/// </summary>
[Collection("Settings")]
public class ByKeywordTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new instance for each test, so every test starts with an empty catalog and a
	/// new owner.
	/// </summary>
	readonly PanelScope catalog = new PanelScope(@"Software\MellaDor\Consumer Experience\Gallery\TALSALIA\ByKeywordButton", "KWSettings");
	readonly ByKeyword owner = new ByKeyword();

	public ByKeywordTests()
	{
		owner.OnSkinChanged(new GallerySkin("test"));
		owner.SetTray(new ItemTray());
	}

	public void Dispose() => catalog.Dispose();

	/// <summary>
	/// Mode 0 opens the search panel, 1 the assign panel and 2 the view, as the tests below use
	/// them.
	/// </summary>
	T Open<T>(int mode, params AssetInfoProxy[] selected) => catalog.Open<T>(new ByKeywordUICtrl(null, mode, owner), selected);

	static void Tag(string keyword, params AssetInfoProxy[] assets)
	{
		// With no assets, this only creates the keyword.
		KeywordProxy k = new KeywordProxy(keyword);
		for (int i = 0; i < assets.Length; i++)
			assets[i] += k;
	}

	/// <summary>Searches by the keyword.</summary>
	SearchKeyword Search(string keyword)
	{
		SearchKeyword search = Open<SearchKeyword>(0);
		// The keyword is moved to the search side, then the search button's handler runs.
		Pick(search, "_ListBox1", keyword, "_MoveRight_Click");
		Call(search, "_customSearch_clicked");
		return search;
	}

	/// <summary>Selects the item alone in the list and clicks the button.</summary>
	static void Pick(Control panel, string list, string item, string handler)
	{
		// Clearing first leaves the one item as the whole selection, even in a list that allows
		// several.
		List(panel, list).ClearSelected();
		List(panel, list).SelectedItem = item;
		Call(panel, handler);
	}

	string[] Keywords => Titles(catalog.Proxy.Keywords);
	static string[] Titles(KeywordProxy[] keywords) => keywords.Select(k => k.Title).OrderBy(t => t).ToArray();
	static ListBox List(Control ui, string list) => (ListBox)ui.Controls.Find(list, true)[0];
	static string[] Items(Control ui, string list) => List(ui, list).Items.Cast<string>().ToArray();
	static string[] Names(AssetInfoProxy[] assets) => assets.Select(a => a.Filename).ToArray();

	[Fact]
	public void PanelShowsItsLocalizedTexts()
	{
		Assert.Equal(GString.Instance["BK.ByKeywordTitle"], owner.LabelText);
		string[] ids = { "BK.SearchCttrl2Text", "BK.AssignCtrl2Text", "BK.ViewCtrlText", "BK.ClearCtrl2Text", "BK.TellMeCtrlText" };
		// Sorted by Top, the controls give the five texts in top-to-bottom order.
		Assert.Equal(ids.Select(id => GString.Instance[id]), owner.Controls.Cast<Control>().OrderBy(c => c.Top).Select(c => c.Text));
	}

	[Fact]
	public void FirstUseCreatesTheKeywordsAndTagsTheSamplePicturesOnce()
	{
		catalog.Add("IMG0.jpg");
		// A file in the pictures folder that the catalog does not hold yet.
		File.WriteAllText(Path.Combine(catalog.Dir, "IMG13.jpg"), "13");
		// The first run creates eight keywords, adds the loose file and tags both pictures "Sample
		// Images". A second run, after Family is deleted, does not bring Family back.
		Run(owner, "PreDefinedSettings");
		Assert.Equal(new[] { "Birthday", "Children", "Family", "Favorites", "Friends", "Parents", "Sample Images", "Vacation" }, Keywords);
		Assert.Equal(new[] { "IMG0.jpg", "IMG13.jpg" }, Names(catalog.Proxy.AllAssets));
		Assert.All(catalog.Proxy.AllAssets, a => Assert.Equal(new[] { "Sample Images" }, Titles(a.Keywords)));

		catalog.Proxy.DeleteKeyword(new KeywordProxy("Family"));
		Run(owner, "PreDefinedSettings");
		Assert.DoesNotContain("Family", Keywords);
	}

	[Fact]
	public void SearchShowsThePicturesWithTheKeywordsAndTellsThePanel()
	{
		AssetInfoProxy[] p = catalog.Add("a.jpg", "b.jpg", "c.jpg");
		Tag("Family", p[0], p[1]);
		Tag("Friends", p[2]);
		Search("Family");
		Assert.Equal(new[] { "a.jpg", "b.jpg" }, Names(catalog.Proxy.DisplayAssets));
		// The owner keeps the searched keywords; clearing the search sets them back to null.
		Assert.Equal(new[] { "Family" }, owner._strKeywords);
	}

	[Fact]
	public void ClearSearchShowsAllPicturesAgain()
	{
		Tag("Family", catalog.Add("a.jpg", "b.jpg")[0]);
		Call(Search("Family"), "_customClearSearch_clicked");
		Assert.Equal(2, catalog.Proxy.DisplayAssets.Length);
		Assert.Null(owner._strKeywords);
	}

	[Fact]
	public void AssignAndRemoveChangeOnlyTheSelectedPicturesThenNeedANewSelection()
	{
		AssetInfoProxy[] p = catalog.Add("a.jpg", "b.jpg");
		// With no pictures given, Tag only creates Family, so the assign list offers it.
		Tag("Family");
		Tag("Pets", p[0]);
		AssignKeyword assign = Open<AssignKeyword>(1, p[0]);
		Pick(assign, "_ListBox1", "Family", "_MoveRight_Click");
		Pick(assign, "_ListBox2", "Pets", "_MoveLeft_Click");
		// One click confirms the removal, then the assignment, and changes only the selected
		// a.jpg. A second click without a new selection shows a plain message box.
		Assert.Equal("RemoveConfirmation Confirmation ", Answer(() => Call(assign, "_customAssign_clicked")));
		Assert.Equal(new[] { "Family" }, Titles(p[0].Keywords));
		Assert.Empty(p[1].Keywords);
		Assert.Equal("MsgDlg ", Answer(() => Call(assign, "_customAssign_clicked")));
	}

	[Fact]
	public void NewEditAndDeleteKeywordChangeTheCatalogAndTheLists()
	{
		AssetInfoProxy[] p = catalog.Add("a.jpg");
		Tag("Family");
		Tag("Pets", p[0]);
		AssignKeyword assign = Open<AssignKeyword>(1, p[0]);
		// Answer types Garden into the new-keyword box; the new keyword is then selected in the
		// left list.
		Answer(() => Call(assign, "_New_Click"), "Garden");
		Assert.Equal(new[] { "Family", "Garden", "Pets" }, Keywords);
		Assert.Equal("Garden", List(assign, "_ListBox1").SelectedItem);

		// Renaming Pets carries over to the picture and to the right-hand list.
		Answer(() => Pick(assign, "_ListBox1", "Pets", "_Edit_Click"), "Dogs");
		Assert.Equal(new[] { "Dogs" }, Titles(p[0].Keywords));
		Assert.Equal(new[] { "Dogs" }, Items(assign, "_ListBox2"));
		// Renaming Garden to an existing name leaves both keywords as they were.
		Answer(() => Pick(assign, "_ListBox1", "Garden", "_Edit_Click"), "Family");
		Assert.Equal(new[] { "Dogs", "Family", "Garden" }, Keywords);

		// Deleting removes the keyword from the catalog, from the picture and from both lists.
		Answer(() => Pick(assign, "_ListBox1", "Dogs", "_Delete_Click"));
		Assert.Equal(new[] { "Family", "Garden" }, Keywords);
		Assert.Empty(p[0].Keywords);
		Assert.DoesNotContain("Dogs", Items(assign, "_ListBox1").Concat(Items(assign, "_ListBox2")));
	}

	[Fact]
	public void ViewListsKeywordsOnAllAndOnSomeOfTheSelectedPictures()
	{
		AssetInfoProxy[] p = catalog.Add("a.jpg", "b.jpg");
		Tag("Family", p[0], p[1]);
		Tag("Friends", p[1]);
		AssignKeyword view = Open<AssignKeyword>(2, p[0], p[1]);
		// The second list shows keywords on every selected picture, and the third those on only
		// some of them.
		Assert.Equal(new[] { "Family" }, Items(view, "_ListBox2"));
		Assert.Equal(new[] { "Friends" }, Items(view, "_ListBox3"));
	}
}
