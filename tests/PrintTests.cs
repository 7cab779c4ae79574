using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using IXVEVO.CUE.TALSALIA.ProtectTab;
using Xunit;

public class PrintTests : IDisposable
{
	readonly string set = Path.Combine(Path.GetTempPath(), "print" + Guid.NewGuid().ToString("N"), "2021-01-02_03.04.05");

	public void Dispose()
	{
		Directory.Delete(Path.GetDirectoryName(set), true);
	}

	/// <summary>Red thumbnails in the backup's thumbs folder, as the backup names them (&lt;hash&gt;.jpg).</summary>
	string[] Thumbs(int count)
	{
		string dir = Path.Combine(set, "thumbs");
		Directory.CreateDirectory(dir);
		return Enumerable.Range(0, count).Select(i =>
		{
			string thumb = Path.Combine(dir, "H" + i + ".jpg.jpg");
			using (Bitmap b = new Bitmap(80, 60))
			{
				using (Graphics g = Graphics.FromImage(b))
					g.Clear(Color.Red);
				b.Save(thumb, ImageFormat.Jpeg);
			}
			return thumb;
		}).ToArray();
	}

	static PrintLabel Label(PrintLabel.Template template, int section, string[] thumbs)
	{
		return new PrintLabel { TemplateStyle = template, Section = section, ImageFileList = thumbs, BackupList = new[] { "me Backup 1/2/2021|Full" },
			NumberOfImages = thumbs.Length };
	}

	/// <summary>Draws the label's next page on a white letter-size page (hundredths of an inch) as the print document does.</summary>
	static Bitmap Page(PrintLabel label, out bool more)
	{
		Bitmap page = new Bitmap(850, 1100);
		using (Graphics g = Graphics.FromImage(page))
		{
			g.Clear(Color.White);
			PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(50, 50, 750, 1000), new Rectangle(0, 0, 850, 1100), new PageSettings());
			label.PrintPage(null, e);
			more = e.HasMorePages;
		}
		return page;
	}

	static int Count(Bitmap b, Rectangle r, Func<Color, bool> what)
	{
		int n = 0;
		for (int y = r.Top; y < r.Bottom; y++)
			for (int x = r.Left; x < r.Right; x++)
				if (what(b.GetPixel(x, y)))
					n++;
		return n;
	}

	static bool Red(Color c) { return c.R > 200 && c.G < 80 && c.B < 80; }
	static bool Ink(Color c) { return c.R < 128 && c.G < 128 && c.B < 128; }
	static readonly Rectangle Top = new Rectangle(0, 0, 850, 550), Bottom = new Rectangle(0, 550, 850, 550);

	[Fact]
	public void ACdLabelSheetHasTheTextAndThumbnailsOnTheSectionsChosen()
	{
		string[] thumbs = Thumbs(3);
		bool more;
		Bitmap top = Page(Label(PrintLabel.Template.MEDIATEMPLATE, 0, thumbs), out more);
		Assert.True(Count(top, Top, Red) > 1000 && Count(top, Top, Ink) > 200);
		Assert.Equal(0, Count(top, Bottom, c => c.ToArgb() != Color.White.ToArgb()));
		Bitmap bottom = Page(Label(PrintLabel.Template.MEDIATEMPLATE, 1, thumbs), out more);
		Assert.True(Count(bottom, Top, Red) == 0 && Count(bottom, Bottom, Red) > 1000);
		Bitmap full = Page(Label(PrintLabel.Template.MEDIATEMPLATE, 3, thumbs), out more);
		Assert.True(Count(full, Top, Red) > 1000 && Count(full, Bottom, Red) > 1000);
		Assert.False(more);
	}

	[Fact]
	public void RulesEachCaseInsertHasItsSize()
	{
		string[] thumbs = Thumbs(1);
		bool more;
		Func<PrintLabel.Template, Bitmap> page = t => Page(Label(t, 0, thumbs), out more);
		Rectangle right = new Rectangle(600, 100, 250, 100), low = new Rectangle(60, 600, 400, 440);
		Bitmap slim = page(PrintLabel.Template.SLIMLINETEMPLATE), regular = page(PrintLabel.Template.CDTEMPLATE), dvd = page(PrintLabel.Template.DVDTEMPLATE);
		Assert.True(Count(slim, new Rectangle(60, 60, 400, 400), Red) > 1000);
		Assert.Equal(new[] { 0, 0 }, new[] { Count(slim, right, Ink), Count(slim, low, c => c.ToArgb() != Color.White.ToArgb()) });
		Assert.True(Count(regular, low, c => c.ToArgb() != Color.White.ToArgb()) > 0 && Count(regular, right, Ink) == 0);
		Assert.True(Count(dvd, new Rectangle(760, 100, 20, 100), c => c.ToArgb() != Color.White.ToArgb()) > 0);
	}

	[Fact]
	public void AnIndexSheetRunsOverPagesAndCaptionsThumbnailsWithThePictureNames()
	{
		string[] thumbs = Thumbs(60);
		PrintLabel index = Label(PrintLabel.Template.INDEXTEMPLATE, 0, thumbs);
		bool more;
		Bitmap first = Page(index, out more);
		Assert.True(more);
		Page(index, out more);
		Assert.False(more);

		Func<int> caption = () => Count(Page(Label(PrintLabel.Template.INDEXTEMPLATE, 0, thumbs.Take(1).ToArray()), out more), new Rectangle(60, 0, 121, 1100), Ink);
		int unlisted = caption();
		File.WriteAllText(Path.Combine(set, "AssetList.txt"), "H0.jpg|/pictures/WWWWWWWWWWWWWWWWWWWW.jpg\n");
		Assert.True(caption() > unlisted + 50);
	}

	[Fact]
	public void RulesTheLabelCountsImagesAndVideosOfEveryBackupBesideTheFirst()
	{
		File.WriteAllText(Path.Combine(Directory.CreateDirectory(set).FullName, "AssetList.txt"), "h1|a.jpg\nh2|b.avi\nnot a pair\nh3|c|d.jpg\nh4|e.txt\n");
		File.WriteAllText(Path.Combine(Directory.CreateDirectory(set + "x").FullName, "AssetList.txt"), "h5|f.JPG\n");
		object[] args = { 0, 0, Path.GetDirectoryName(set) };
		typeof(PrintLabelsPanel).GetMethod("GetTotalImagesVideos", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
		Assert.Equal(new object[] { 2, 1 }, args.Take(2));
	}
}
