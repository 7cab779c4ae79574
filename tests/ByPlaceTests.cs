using System;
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

/// <summary>
/// The By Place panel and its dialogs on a fresh catalog of three pictures, with My Pictures in its folder.
/// </summary>
[Collection("Settings")]
public class ByPlaceTests : IDisposable
{
	const string PlaceKey = @"Software\MellaDor\HPPicGallery\Place";
	readonly CatalogScope catalog = new CatalogScope();
	readonly string savedPictures = Environment.GetEnvironmentVariable("XDG_PICTURES_DIR"), savedCwd = Environment.CurrentDirectory;
	readonly ByPlace owner = new ByPlace();
	readonly AssetInfoProxy[] p;
	readonly object savedSeed;
	static readonly GPSPoint Near = new GPSPoint(36000000, 72000000), AlsoNear = new GPSPoint(39600000, 75600000), Far = new GPSPoint(-108000000, -360000000);

	public ByPlaceTests()
	{
		Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
		Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", catalog.Dir);
		using (RegistryKey k = Registry.CurrentUser.CreateSubKey(PlaceKey))
		{
			savedSeed = k.GetValue("GPSSettings");
			k.DeleteValue("GPSSettings", false);
		}
		owner.OnSkinChanged(new GallerySkin("test"));
		owner.SetTray(new ItemTray());
		p = catalog.Add("IMG0.jpg", "IMG1.jpg", "far.jpg");
	}

	public void Dispose()
	{
		using (RegistryKey k = Registry.CurrentUser.CreateSubKey(PlaceKey))
			if (savedSeed == null) k.DeleteValue("GPSSettings", false); else k.SetValue("GPSSettings", savedSeed);
		Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", savedPictures);
		Environment.CurrentDirectory = savedCwd;
		catalog.Dispose();
	}

	static void Call(object o, string method)
	{
		o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { o, EventArgs.Empty });
	}

	ByPlaceUICtrl Ui(int mode, params AssetInfoProxy[] selected)
	{
		catalog.Proxy.ClearSelectionList();
		foreach (AssetInfoProxy asset in selected)
			catalog.Proxy.SelectAsset(asset);
		ByPlaceUICtrl ui = new ByPlaceUICtrl(null, mode, owner);
		ui.ShowUI();
		return ui;
	}

	/// <summary>As Assign does: the selected pictures get the place the map shows.</summary>
	void Assign(GPSPoint place, params AssetInfoProxy[] selected)
	{
		ByPlaceUICtrl ui = Ui(1, selected);
		AssignPlace assign = (AssignPlace)ui._Panel.Controls[0];
		assign.GPSLocation = place.RawValue;
		ui.SetGPSForSelectedAssets(new GPSPoint(assign.GPSLocation));
	}

	/// <summary>Search on the map zoomed in half way around the place.</summary>
	ByPlaceUICtrl Search(GPSPoint centre)
	{
		ByPlaceUICtrl ui = Ui(0);
		SearchPlace search = (SearchPlace)ui._Panel.Controls[0];
		search.GPSLocation = centre.RawValue;
		search.axMAP_WRAP1.Zoom = 0.5;
		Call(search, "_customSearch_clicked");
		return ui;
	}

	string[] Shown()
	{
		return catalog.Proxy.DisplayAssets.Select(a => a.Filename).ToArray();
	}

	[Fact]
	public void PanelShowsItsTextsAndFirstUseGivesTheSamplePicturesTheirPlacesOnce()
	{
		Assert.Equal(GString.Instance["BP.ByPlaceTitle"], owner.LabelText);
		Assert.Equal(GString.Instance["BP.SearchCttrl2Text"], owner.Controls["_Search"].Text);
		MethodInfo seed = typeof(ByPlace).GetMethod("PreDefinedSettings", BindingFlags.NonPublic | BindingFlags.Instance);
		seed.Invoke(owner, null);
		Assert.Equal(new GPSPoint(76551784, -568267238), p[0].GPS);
		Assert.Equal(new GPSPoint(76551784, -568267238), p[1].GPS);
		Assert.Equal(new short[] { Tags.IMS_USER, Tags.IMS_USER, 0 }, p.Select(a => a.GPSSource));
		Assign(Far, p[0]);
		seed.Invoke(owner, null);
		Assert.Equal(Far, p[0].GPS);
	}

	[Fact]
	public void AssignGivesOnlyTheSelectedPicturesThePlaceAndNeedsASelection()
	{
		Assert.Empty(Ui(1).SelectedAssetInfo);
		Assign(Near, p[0], p[1]);
		Assert.Equal(new[] { Near, Near }, new[] { p[0].GPS, p[1].GPS });
		Assert.Equal(0, p[2].GPSSource);
		Assert.True(Ui(1, p[0]).ClearSelections());
	}

	[Fact]
	public void SearchShowsOnlyThePicturesInTheAreaAndTellsThePanel()
	{
		Assign(Near, p[0]);
		Assign(AlsoNear, p[1]);
		Assign(Far, p[2]);
		ByPlaceUICtrl ui = Search(Near);
		Assert.Equal(new[] { "IMG0.jpg", "IMG1.jpg" }, Shown());
		Assert.True(ui._bSearchActive && owner._bSearchActive);
		Assert.Equal(Near, owner._GPS);
		Search(Far);
		Assert.Equal(new[] { "far.jpg" }, Shown());
	}

	[Fact]
	public void ClearSearchShowsAllPicturesAgain()
	{
		Assign(Near, p[0]);
		Search(Near);
		new ByPlaceUICtrl(null, 0, owner).ClearPlaceSearch();
		Assert.Equal(3, Shown().Length);
		Assert.False(owner._bSearchActive);
	}

	[Fact]
	public void ViewGivesTheSelectedPicturesPlacesAndSearchEveryPlace()
	{
		Assign(Near, p[0]);
		Assign(Far, p[2]);
		ByPlaceUICtrl view = Ui(2, p[2], p[1]);
		Assert.IsType<AssignPlace>(view._Panel.Controls[0]);
		Assert.Equal(new[] { Far.RawValue, 0UL }, view.AllGPSPoints.Select(g => g.RawValue));
		Assert.Equal(new short[] { Tags.IMS_USER, 0 }, view.AllGPSSources);
		Assert.Equal(new short[] { Tags.IMS_USER, 0, Tags.IMS_USER }, Ui(0).AllGPSSources);
	}

	[Fact]
	public void TimerRefreshesTheVaultWithTheCatalogsPictures()
	{
		using (VaultScope vault = new VaultScope())
		{
			Call(owner, "ByPlace_Load");
			Call(owner, "_Timer_Tick");
			vault.Wait();
			Assert.Equal(3, vault.Vault.VaultFileCount);
		}
	}
}
