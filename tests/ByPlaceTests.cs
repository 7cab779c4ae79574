/*
 * Drives the By Place panel and its assign, search and view dialogs against a three-picture
 * catalog that each test builds fresh. The constructor gives the panel a skin and an item tray,
 * then adds the pictures. Dispose releases the catalog after the test. Dialogs open through
 * ByPlaceUICtrl in a numbered mode. The Assign and Search helpers set the map location and invoke
 * the private click handlers. The tests then check the pictures' GPS values and sources, the
 * displayed assets, the map spots and the vault count.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.TALSALIA;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.Localization;
using Xunit;
using static PanelScope;

/// <summary>
/// The By Place panel and its dialogs on a fresh catalog of three pictures.
/// </summary>
[Collection("Settings")]
public class ByPlaceTests : IDisposable
{
	readonly PanelScope catalog = new PanelScope(@"Software\MellaDor\HPPicGallery\Place", "GPSSettings");
	readonly ByPlace owner = new ByPlace();
	/// <summary>
	/// The picture proxies in the order they were added: IMG0.jpg, IMG1.jpg, far.jpg.
	/// </summary>
	readonly AssetInfoProxy[] p;
	/// <summary>
	/// In the search test, Near and AlsoNear both fall inside the area searched around Near at zoom
	/// 0.5, while Far falls outside it.
	/// </summary>
	static readonly GPSPoint Near = new GPSPoint(36000000, 72000000), AlsoNear = new GPSPoint(39600000, 75600000), Far = new GPSPoint(-108000000, -360000000);

	public ByPlaceTests()
	{
		owner.OnSkinChanged(new GallerySkin("test"));
		owner.SetTray(new ItemTray());
		p = catalog.Add("IMG0.jpg", "IMG1.jpg", "far.jpg");
	}

	public void Dispose() => catalog.Dispose();

	/// <summary>
	/// Mode 0 opens the search dialog, 1 opens assign and 2 opens view, as the tests below use
	/// them.
	/// </summary>
	T Open<T>(int mode, params AssetInfoProxy[] selected) => catalog.Open<T>(new ByPlaceUICtrl(null, mode, owner), selected);

	/// <summary>Assign with the map on the place, answered OK.</summary>
	static string Assign(AssignPlace assign, GPSPoint place)
	{
		assign.GPSLocation = place.RawValue;
		// Answer runs the click and returns the dialogs it answered, which the tests compare with
		// "Confirmation " or "MsgDlg ".
		return Answer(() => Call(assign, "_customAssign_clicked"));
	}

	/// <summary>Search on the map zoomed in half way around the place.</summary>
	SearchPlace Search(GPSPoint centre)
	{
		SearchPlace search = Open<SearchPlace>(0);
		search.GPSLocation = centre.RawValue;
		// The zoom sets the size of the area searched; only pictures placed inside it stay
		// displayed.
		search.axMAP_WRAP1.Zoom = 0.5;
		Call(search, "_customSearch_clicked");
		return search;
	}

	[Fact]
	public void PanelShowsItsTextsAndFirstUseGivesTheSamplePicturesTheirPlacesOnce()
	{
		Assert.Equal(GString.Instance["BP.ByPlaceTitle"], owner.LabelText);
		Assert.Equal(GString.Instance["BP.SearchCttrl2Text"], owner.Controls["_Search"].Text);
		// The first run gives the first two pictures a fixed point with source IMS_USER and leaves
		// far.jpg's source at 0.
		Run(owner, "PreDefinedSettings");
		Assert.All(p.Take(2), a => Assert.Equal(new GPSPoint(76551784, -568267238), a.GPS));
		Assert.Equal(new short[] { Tags.IMS_USER, Tags.IMS_USER, 0 }, p.Select(a => a.GPSSource));
		p[0].GPS = Far;
		// A second run must not overwrite a place already set, so p[0] keeps Far.
		Run(owner, "PreDefinedSettings");
		Assert.Equal(Far, p[0].GPS);
	}

	[Fact]
	public void AssignGivesOnlyTheSelectedPicturesThePlaceThenNeedsANewSelection()
	{
		AssignPlace assign = Open<AssignPlace>(1, p[0], p[1]);
		Assert.Equal("Confirmation ", Assign(assign, Near));
		Assert.Equal(new[] { Near, Near }, new[] { p[0].GPS, p[1].GPS });
		Assert.Equal(0, p[2].GPSSource);
		// The same dialog used again no longer acts on its selection: it shows a message box and
		// p[0] keeps Near.
		Assert.Equal("MsgDlg ", Assign(assign, Far));
		Assert.Equal(Near, p[0].GPS);
	}

	[Fact]
	public void SearchShowsOnlyThePicturesInTheAreaAndTellsThePanel()
	{
		Assign(Open<AssignPlace>(1, p[0]), Near);
		Assign(Open<AssignPlace>(1, p[1]), AlsoNear);
		Assign(Open<AssignPlace>(1, p[2]), Far);
		Search(Near);
		Assert.Equal(new[] { "IMG0.jpg", "IMG1.jpg" }, catalog.Proxy.DisplayAssets.Select(a => a.Filename));
		// The search also hands its centre to the panel.
		Assert.Equal(Near, owner._GPS);
	}

	[Fact]
	public void ClearSearchShowsAllPicturesAgain()
	{
		Assign(Open<AssignPlace>(1, p[0]), Near);
		Call(Search(Near), "_customClearSearch_clicked");
		Assert.Equal(3, catalog.Proxy.DisplayAssets.Length);
		Assert.False(owner._bSearchActive);
	}

	[Fact]
	public void ViewShowsTheSelectedPicturesPlacesOnTheMap()
	{
		Assign(Open<AssignPlace>(1, p[0]), Near);
		Assign(Open<AssignPlace>(1, p[2]), Far);
		// Only p[2] has a place, so the map gets Far's raw value alone; p[1] adds no spot. The
		// spots are read from the map's private field.
		AssignPlace view = Open<AssignPlace>(2, p[2], p[1]);
		Call(view, "AssignPlace_Load");
		Assert.Equal(new[] { Far.RawValue }, ((ArrayList)typeof(AxMAP_WRAPLib.AxMAP_WRAP).GetField("spots", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.axMAP_WRAP1)).Cast<ulong>());
	}

	[Fact]
	public void TimerRefreshesTheVaultWithTheCatalogsPictures()
	{
		using (VaultScope vault = new VaultScope())
		{
			// Load comes before Tick; the tick refreshes the vault in the background, hence the
			// Wait before counting.
			Call(owner, "ByPlace_Load");
			Call(owner, "_Timer_Tick");
			vault.Wait();
			Assert.Equal(3, vault.Vault.VaultFileCount);
		}
	}
}
