/*
 * Exercises the picture catalog through its proxy. Each test builds a CatalogScope, which points
 * the catalog setting at a new temp folder, writes small PNG files and adds them to the catalog.
 * The tests then drive keywords, picture fields, keyword and place searches, and snapshot restores
 * against that private catalog. They share the singleton proxy and a per-user registry value, so
 * the "Settings" collection runs them one after another with the other classes in that collection.
 * Coordinates are given in milliseconds of arc, and a last test checks GPS packing and formatting
 * without a catalog.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using IXVEVO.CUE.hpodai.interop;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.Utilities;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// Points the catalog (the setting "Image Manager Directory") at a fresh folder for one test and adds pictures to it.
/// </summary>
public class CatalogScope : IDisposable
{
	/// <summary>
	/// A GUID in the folder name gives each scope its own folder, so no files left from another
	/// scope are picked up by Add.
	/// </summary>
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "am" + Guid.NewGuid().ToString("N"));
	public ImageManagerProxy Proxy;

	public CatalogScope()
	{
		Directory.CreateDirectory(Dir);
		// The catalog itself lives in the "catalog" sub-folder, apart from the picture files,
		// which are written straight into Dir.
		Point("catalog");
	}

	/// <summary>Switches to the catalog in the sub-folder: the proxy re-reads the setting after Close.</summary>
	public void Point(string folder)
	{
		Utils.SetHkcuValue("Image Manager Directory", Path.Combine(Dir, folder));
		Proxy = ImageManagerProxy.Instance;
		// Without this Close, a proxy left open by an earlier scope would go on using its previous
		// catalog folder.
		Proxy.Close();
	}

	/// <summary>Makes a small PNG (width = 4 + its index) for each new name and adds the files; gives the new pictures.</summary>
	public AssetInfoProxy[] Add(params string[] names)
	{
		IHPODAIAssetList list = new HPODAIAssetListClass();
		for (int i = 0; i < names.Length; i++)
		{
			string path = Path.Combine(Dir, names[i]);
			// An existing file is kept as it is but still added again, which lets a test re-add a
			// picture whose file it changed. Widths grow with the index: the first name gets a 4×3
			// image and the third a 6×3 one.
			if (!File.Exists(path))
				using (Bitmap b = new Bitmap(4 + i, 3))
					b.Save(path, ImageFormat.Png);
			list.AddStillAudio(tagHPODAssetType.HPODAssetImage, path, path, "", "", true, "", true, "", 0, null, null, null, null);
		}
		// The new pictures are taken as the tail of AllAssets past its earlier length, so this
		// depends on AddAssets appending them in order.
		int before = Proxy.AllAssets.Length;
		Proxy.AddAssets(list);
		return Proxy.AllAssets.Skip(before).ToArray();
	}

	public static int[] Ids(AssetInfoProxy[] assets)
	{
		return assets.Select(a => a.ID).ToArray();
	}

	public void Dispose()
	{
		// The proxy is closed before the folder is deleted, and the setting is removed rather than
		// put back to any earlier value.
		Proxy.Close();
		using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\MellaDor\DigitalImaging\Plus\Protect Tab"))
			k.DeleteValue("Image Manager Directory", false);
		Directory.Delete(Dir, true);
	}
}

[Collection("Settings")]
public class AssetManagementTests
{
	static GPSPoint Deg(double lat, double lon)
	{
		// Degrees become milliseconds of arc (3600 seconds × 1000), so Deg(-33.5, 151.25) gives
		// (-120600000, 544500000); the int cast truncates toward zero.
		return new GPSPoint((int) (lat * 3600000), (int) (lon * 3600000));
	}

	[Fact]
	public void KeywordsAreCreatedFoundRenamedAndDeleted()
	{
		using (CatalogScope s = new CatalogScope())
		{
			KeywordProxy beach = s.Proxy.CreateNewKeyword("Beach");
			// Lookup by title ignores case: "bEACH" finds the keyword just created as "Beach".
			Assert.Equal(beach.ID, new KeywordProxy("bEACH").ID);
			beach.Title = "Shore";
			beach.Description = "sand";
			KeywordProxy hills = new KeywordProxy("Hills");
			// Keywords come back in creation order, and the rename shows through the proxy that
			// was already held.
			Assert.Equal(new[] { "Shore", "Hills" }, s.Proxy.Keywords.Select(k => k.Title));
			Assert.Equal("sand", new KeywordProxy("shore").Description);
			s.Proxy.DeleteKeyword(beach);
			Assert.Equal(new[] { hills.ID }, s.Proxy.Keywords.Select(k => k.ID));
		}
	}

	[Fact]
	public void PictureFieldsKeepTheirRules()
	{
		using (CatalogScope s = new CatalogScope())
		{
			AssetInfoProxy a = s.Add("a.png")[0];
			a.Archive = true;
			a.PhotographicOriginal = true;
			a.TimeSource = Tags.IMS_EXIF;
			a.GPSSource = Tags.IMS_USER;
			// A filesystem source set after a user source leaves the user source in place, as the
			// assertion below shows.
			a.GPSSource = Tags.IMS_FILESYSTEM;
			DateTime taken = new DateTime(2004, 7, 1, 12, 30, 0);
			a.EXIFDate = taken;
			a.GPS = Deg(-33.5, 151.25);
			// An out-of-range time source throws ArgumentException and leaves the EXIF source set
			// above.
			Assert.Throws<ArgumentException>(() => a.TimeSource = 7);
			Assert.Equal(new object[] { true, true, (short) Tags.IMS_EXIF, (short) Tags.IMS_USER, taken, Deg(-33.5, 151.25) },
				new object[] { a.Archive, a.PhotographicOriginal, a.TimeSource, a.GPSSource, a.EXIFDate, a.GPS });
			// AllArchives holds one flag per picture in the catalog.
			Assert.Equal(new[] { true }, s.Proxy.AllArchives);
		}
	}

	[Fact]
	public void UnknownPictureGivesNullKeywordsAndMinimumDates()
	{
		using (CatalogScope s = new CatalogScope())
		{
			// No picture 999 exists in the fresh catalog: its keyword list reads as null and its
			// dates as DateTime.MinValue, while Pathname throws.
			AssetInfoProxy ghost = new AssetInfoProxy(999);
			Assert.Null(ghost.Keywords);
			Assert.Equal(DateTime.MinValue, ghost.PresentationDateTime);
			Assert.Equal(DateTime.MinValue, ghost.EXIFDate);
			Assert.ThrowsAny<Exception>(() => ghost.Pathname);
		}
	}

	[Fact]
	public void KeywordSearchTakesTheAndOrOperator()
	{
		using (CatalogScope s = new CatalogScope())
		{
			AssetInfoProxy[] p = s.Add("a.png", "b.png", "c.png", "d.png");
			KeywordProxy sea = new KeywordProxy("Sea"), sun = new KeywordProxy("Sun");
			p[0] += sea;
			p[1] += sea;
			p[1] += sun;
			p[2] += sun;
			s.Proxy.AddToSearch(sea);
			s.Proxy.AddToSearch(sun);
			// With AND, only b carries both keywords. With OR, given in lower case, a, b and c
			// match but the untagged d does not.
			s.Proxy.KeywordSearchOperator = "AND";
			Assert.Equal(new[] { p[1].ID }, CatalogScope.Ids(s.Proxy.DisplayAssets));
			s.Proxy.KeywordSearchOperator = "or";
			Assert.Equal(CatalogScope.Ids(p.Take(3).ToArray()), CatalogScope.Ids(s.Proxy.DisplayAssets));
			s.Proxy.ClearKeywordSearch();
			Assert.Equal(CatalogScope.Ids(p), CatalogScope.Ids(s.Proxy.DisplayAssets));
			// A null operator is not taken as a default; it throws NullReferenceException.
			Assert.Throws<NullReferenceException>(() => s.Proxy.KeywordSearchOperator = null);
		}
	}

	[Fact]
	public void PlaceSearchesFindPicturesInsideTheCornersOrWithoutPlace()
	{
		using (CatalogScope s = new CatalogScope())
		{
			AssetInfoProxy[] p = s.Add("in.png", "out.png", "none.png");
			p[0].GPS = Deg(10, -20);
			p[1].GPS = Deg(-10, -20);
			p[0].GPSSource = p[1].GPSSource = Tags.IMS_USER;
			// The two user sources read back as 2 and the untouched picture as 0.
			Assert.Equal(new short[] { 2, 2, 0 }, s.Proxy.AllGpsSources);
			// The corners are not given as min/max pairs (longitude -15 comes before -25). p[0] at
			// (10, -20) lies between them, while p[1] at latitude -10 does not.
			s.Proxy.SearchByPlace(Deg(5, -15), Deg(15, -25));
			Assert.Equal(new[] { p[0].ID }, CatalogScope.Ids(s.Proxy.DisplayAssets));
			// The no-place search replaces the place filter, so only the picture that has no GPS
			// is shown.
			s.Proxy.SearchByNoPlace();
			Assert.Equal(new[] { p[2].ID }, CatalogScope.Ids(s.Proxy.DisplayAssets));
			s.Proxy.ClearPlaceSearch();
			Assert.Equal(3, s.Proxy.DisplayAssets.Length);
		}
	}

	[Fact]
	public void SearchesCombineAndTheWholeCatalogListsKeepThem()
	{
		using (CatalogScope s = new CatalogScope())
		{
			AssetInfoProxy[] p = s.Add("a.png", "b.png");
			KeywordProxy sea = new KeywordProxy("Sea");
			p[0] += sea;
			p[1] += sea;
			p[0].GPS = Deg(1, 1);
			s.Proxy.AddToSearch(sea);
			// The keyword and place filters combine: b has the keyword but no place, so only a is
			// displayed.
			s.Proxy.SearchByPlace(Deg(0, 0), Deg(2, 2));
			Assert.Equal(new[] { p[0].ID }, CatalogScope.Ids(s.Proxy.DisplayAssets));
			// The whole-catalog lists ignore the searches, and reading them leaves DisplayAssets
			// filtered, as the repeated check below shows.
			Assert.Equal(2, s.Proxy.AssetFullPathList.Length);
			Assert.Equal(2, s.Proxy.AllAssets.Length);
			Assert.Equal(new[] { p[0].ID }, CatalogScope.Ids(s.Proxy.DisplayAssets));
		}
	}

	[Fact]
	public void SnapshotsAreRestoredIntoAnotherCatalogAndMatchedByPath()
	{
		using (CatalogScope s = new CatalogScope())
		{
			AssetInfoProxy a = s.Add("a.png")[0] + new KeywordProxy("Trip");
			a.GPS = Deg(45, 7);
			a.GPSSource = Tags.IMS_USER;
			a.Hidden = a.Archive = true;
			// The snapshot is taken before switching catalogs, so it carries the fields and the
			// keyword title of the first catalog's picture.
			AssetData snapshot = new AssetData(a);

			s.Point("second");
			// Restoring into the empty second catalog recreates the picture with its fields and
			// creates "Trip" there; width 4 comes from the 4×3 PNG that Add wrote.
			AssetInfoProxy r = snapshot.RestoreAssetToCatalog();
			Assert.Equal(new object[] { a.Pathname, 4, Deg(45, 7), (short) Tags.IMS_USER, true, true, "Trip" },
				new object[] { r.Pathname, r.Width, r.GPS, r.GPSSource, r.Hidden, r.Archive, r.Keywords.Single().Title });

			// With the path upper-cased and the live width changed, CreateAssets still finds the
			// existing picture by path. It keeps the picture's ID, writes width 4 back from the
			// snapshot, and adds neither a picture nor a keyword.
			snapshot.Pathname = snapshot.Pathname.ToUpper();
			r.Width = 1;
			AssetInfoProxy[] again = s.Proxy.CreateAssets(new[] { snapshot });
			Assert.Equal(new object[] { r.ID, 4, 1 }, new object[] { again[0].ID, again[0].Width, s.Proxy.AllAssets.Length });
			Assert.Single(s.Proxy.Keywords);
			// An empty catalog path is rejected by the wrapper's constructor.
			Assert.Throws<ArgumentException>(() => new ImageManagerWrapper(""));
		}
	}

	[Fact]
	public void GpsValuesPackIntoOneRawValueAndFormatByHemisphere()
	{
		GPSPoint p = new GPSPoint(-34200000, 5400000);
		// RawValue carries both coordinates in one value, and building a point from it gives an
		// equal point.
		Assert.Equal(p, new GPSPoint(p.RawValue));
		Assert.True(p != new GPSPoint(34200000, 5400000));
		// -34200000 ms is 9.5 degrees, shown as 9:30:00.000 with S; 5400000 ms is 1.5 degrees,
		// shown as 1:30:00.000.
		Assert.Equal("9:30:00.000 S, 1:30:00.000 W", p.ToString());
		// The sign of the degrees applies to the whole value: -(10 × 3600000 + 30 × 60000) =
		// -37800000.
		Assert.Equal(-37800000, new GPSValue(-10, 30, 0, 0).RawMilliseconds);
		// The equality operators take a null right operand without throwing.
		Assert.True(p != null && !(p == null));
		Assert.Equal(5400000, new GPSValue(1.5f).RawMilliseconds);
		Assert.Equal(-9.5, p.Lat.RawDegrees);
		// Equals is false for an object of another type, even a string that matches the latitude
		// part of ToString.
		Assert.False(p.Equals("9:30:00.000 S"));
	}
}
