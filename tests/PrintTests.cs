/*
 * Tests label printing in two ways. PrintLabelsPanel.OpenPrintItem runs on backups made through
 * BackupScope. Separately, PrintLabel pages are rendered into bitmaps and their pixels are
 * counted. Each test instance creates a unique temporary folder holding a "set" directory, where
 * thumbnails and AssetList.txt files are written, and Dispose deletes the whole folder. Page
 * invokes the label's private PrintPage handler and stores HasMorePages in a field. Calling Page
 * again on the same label therefore renders its next page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA;
using IXVEVO.CUE.TALSALIA.ProtectTab;
using IXVEVO.CUE.TALSALIA.Utilities;
using Xunit;
using static IXVEVO.CUE.TALSALIA.ProtectTab.PrintLabel.Template;

[Collection("Settings")]
public class PrintTests : IDisposable
{
	/// <summary>
	/// The folder sits inside a unique temp folder; Dispose deletes that parent, which also removes
	/// sibling folders such as set + "x".
	/// </summary>
	readonly string set = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "print" + Guid.NewGuid(), "set")).FullName;
	/// <summary>
	/// HasMorePages from the most recent Page call.
	/// </summary>
	bool more;

	public void Dispose()
	{
		Directory.Delete(Path.GetDirectoryName(set), true);
	}

	[Fact]
	public void PreviewOfAWizardBackupOpensThePrintItemTheDiscServerWrote()
	{
		using (BackupScope s = new BackupScope(2))
		using (StringWriter trace = new StringWriter())
		{
			s.BackUp(false);
			string shown = null;
			// Any message box that appears is closed and its text kept; the test expects none.
			EventHandler idle = (o, e) => Application.OpenForms.OfType<MsgDlg>().ToList().ForEach(d => { shown = d.Controls["_Text"].Text; d.Close(); });
			Application.Idle += idle;
			// The listener is named so it can be removed by name once the print item has opened.
			Trace.Listeners.Add(new TextWriterTraceListener(trace, "print"));
			PrintLabelsPanel.OpenPrintItem("insert", true);
			Trace.Listeners.Remove("print");
			Application.Idle -= idle;
			Assert.Null(shown);
			Assert.Contains("insert.PDF", trace.ToString());
			string pdf = File.ReadAllText(Path.Combine(s.Drive, "MEMDISC/ALBUM_A/PRINT/PDF/insert.PDF"));
			// The PDF on the backup drive must name both thumbnails and contain the last backup
			// time as text.
			Assert.All(new[] { "p0.bmp", "p1.bmp", BackupDisc.LastBackupTime.ToString() }, t => Assert.Contains(t, pdf));
		}
	}

	[Fact]
	public void AnIndexSheetOfEachImapiBackupHasItsThumbnailsAndItsNameLessTheTime()
	{
		using (BackupScope s = new BackupScope(1))
		{
			// Two IMAPI discs: the first with one picture, the second on a new blank disc after
			// one more picture is added.
			s.WriteImapiDisc().EmptyBuffer();
			s.NewBlankDisc(1);
			s.AddPictures(1);
			s.WriteImapiDisc().EmptyBuffer();
			// Listing both drives makes the print item produce one index sheet per disc.
			Utils.SetHkcuValue("Disc Drives", s.Drive + ";" + s.Drive + "1");
			List<int> thumbnails = new List<int>();
			bool timeInName = false;
			EventHandler idle = delegate
			{
				// A source chooser is accepted; a preview is inspected for the label behind its
				// document and then closed.
				Form top = BackupScope.Top;
				if (top is RecoverSourceChooser)
					top.AcceptButton.PerformClick();
				else if (top is PrintPreviewDialog)
				{
					PrintDocument document = ((PrintPreviewDialog) top).Document;
					// The PrintLabel is the target of the delegate stored in the document's
					// private PrintPage field.
					PrintLabel label = (PrintLabel) ((Delegate) typeof(PrintDocument).GetField("PrintPage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(document)).Target;
					thumbnails.Add(label.ImageFileList.Length);
					// Records whether the first heading contains the second heading.
					timeInName |= label.Heading1.Contains(label.Heading2);
					top.Close();
				}
			};
			Application.Idle += idle;
			PrintLabelsPanel.OpenPrintItem("contact", true);
			Application.Idle -= idle;
			// Sorted because the order in which the two sheets appear is not fixed; the expected
			// counts are 1 and 2 thumbnails.
			Assert.Equal(new[] { 1, 2 }, thumbnails.OrderBy(n => n));
			Assert.False(timeInName);
		}
	}

	string[] Thumbs(int count)
	{
		// One 80x60 solid red thumbnail is saved and repeated count times. The caption test's
		// AssetList entry "H0.jpg" goes with this file name.
		string thumb = Path.Combine(Directory.CreateDirectory(Path.Combine(set, "thumbs")).FullName, "H0.jpg.jpg");
		using (Bitmap b = new Bitmap(80, 60))
		{
			using (Graphics g = Graphics.FromImage(b))
				g.Clear(Color.Red);
			b.Save(thumb);
		}
		return Enumerable.Repeat(thumb, count).ToArray();
	}

	static PrintLabel Label(PrintLabel.Template template, string[] thumbs, int section = 0)
	{
		return new PrintLabel { TemplateStyle = template, Section = section, ImageFileList = thumbs };
	}

	/// <summary>The label's next page on a letter-size page (hundredths of an inch).</summary>
	Bitmap Page(PrintLabel label)
	{
		// 850x1100 is letter size at one pixel per hundredth of an inch. The margin bounds run
		// from 50,50 to 800,1050.
		Bitmap page = new Bitmap(850, 1100);
		using (Graphics g = Graphics.FromImage(page))
		{
			g.Clear(Color.White);
			PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(50, 50, 750, 1000), new Rectangle(0, 0, 850, 1100), new PageSettings());
			// PrintPage is called with a null sender, as an event handler.
			typeof(PrintLabel).GetMethod("PrintPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { null, e });
			more = e.HasMorePages;
		}
		return page;
	}

	static int Count(Bitmap b, Rectangle r, Func<Color, bool> what)
	{
		// Counts the pixels in r that match the predicate, row by row; Top is 850x550, so 467,500
		// pixels are tested.
		return Enumerable.Range(r.Top, r.Height).Sum(y => Enumerable.Range(r.Left, r.Width).Count(x => what(b.GetPixel(x, y))));
	}

	static bool Red(Color c) { return c.R > 200 && c.G < 80 && c.B < 80; }
	static bool Ink(Color c) { return c.R < 128 && c.G < 128 && c.B < 128; }
	static bool Any(Color c) { return c.ToArgb() != Color.White.ToArgb(); }
	/// <summary>
	/// Top and Bottom split the page into halves at y = 550.
	/// </summary>
	static readonly Rectangle Top = new Rectangle(0, 0, 850, 550), Bottom = new Rectangle(0, 550, 850, 550);

	[Fact]
	public void ACdLabelSheetHasTheTextAndThumbnailsOnTheSectionsChosen()
	{
		Bitmap[] sheets = new[] { 0, 1, 3 }.Select(n => Page(Label(MEDIATEMPLATE, Thumbs(3), n))).ToArray();
		// Expected per sheet (top, bottom): section 0 draws only on top, section 1 only on the
		// bottom, and section 3 on both.
		Assert.Equal(new[] { 1, 0, 0, 1, 1, 1 }, sheets.SelectMany(b => new[] { Top, Bottom }.Select(r => Math.Sign(Count(b, r, Any)))));
		// On section 0 the top half must show both dark text and the red thumbnails.
		Assert.True(Count(sheets[0], Top, Ink) > 200 && Count(sheets[0], Top, Red) > 1000);
	}

	[Fact]
	public void RulesEachCaseInsertHasItsSize()
	{
		// Right is a strip down the page's right side; low is the lower left area.
		Rectangle right = new Rectangle(530, 60, 250, 980), low = new Rectangle(60, 530, 460, 500);
		Func<PrintLabel.Template, Rectangle, int> ink = (t, r) => Math.Sign(Count(Page(Label(t, Thumbs(1))), r, Any));
		// Slimline draws in neither area, CD only in the low one, and DVD reaches the right strip.
		Assert.Equal(new[] { 0, 0, 0, 1, 1 }, new[] { ink(SLIMLINETEMPLATE, right), ink(SLIMLINETEMPLATE, low), ink(CDTEMPLATE, right), ink(CDTEMPLATE, low), ink(DVDTEMPLATE, right) });
	}

	[Fact]
	public void AnIndexSheetRunsOverPagesAndCaptionsThumbnailsWithThePictureNames()
	{
		PrintLabel index = Label(INDEXTEMPLATE, Thumbs(60));
		// Sixty thumbnails need two pages: the first call leaves more true and the second leaves
		// it false.
		Page(index);
		bool first = more;
		Page(index);
		Assert.True(first && !more);

		// Counts the dark pixels in a column 121 wide starting at x = 60, down the full page,
		// where the first thumbnail's caption falls.
		Func<int> caption = () => Count(Page(Label(INDEXTEMPLATE, Thumbs(1))), new Rectangle(60, 0, 121, 1100), Ink);
		int unlisted = caption();
		File.WriteAllText(Path.Combine(set, "AssetList.txt"), "H0.jpg|/pictures/WWWWWWWWWWWWWWWWWWWW.jpg\n");
		// Once the list names the thumbnail's picture, the long name adds more than 50 dark pixels
		// to the caption.
		Assert.True(caption() > unlisted + 50);
	}

	[Fact]
	public void RulesTheLabelCountsImagesAndVideosOfEveryBackupBesideTheFirst()
	{
		// Mixes an image, a video, a line without a separator, a line with two separators and a
		// non-media file; a sibling folder adds an image with an uppercase extension.
		File.WriteAllText(Path.Combine(set, "AssetList.txt"), "h1|a.jpg\nh2|b.avi\nnot a pair\nh3|c|d.jpg\nh4|e.txt\n");
		File.WriteAllText(Path.Combine(Directory.CreateDirectory(set + "x").FullName, "AssetList.txt"), "h5|f.JPG\n");
		object[] args = { 0, 0, Path.GetDirectoryName(set) };
		// The counts come back through the argument array, because reflection copies by-ref
		// results into it.
		typeof(PrintLabelsPanel).GetMethod("GetTotalImagesVideos", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
		Assert.Equal(new object[] { 2, 1 }, args.Take(2));
	}
}
