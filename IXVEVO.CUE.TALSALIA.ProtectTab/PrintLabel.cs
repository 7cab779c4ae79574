using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Lays out a backup's disc label, case insert or index sheet (headings, date, counts, thumbnails with their
	/// names) and previews or prints it. Sizes are in hundredths of an inch.
	/// </summary>
	public class PrintLabel
	{
		public enum Template
		{
			CDTEMPLATE	= 0,
			DVDTEMPLATE,
			MEDIATEMPLATE,
			INDEXTEMPLATE,
			SLIMLINETEMPLATE
		};

		public string[] BackupList { get; set; }
		public string CreatedDate { get; set; }
		public string Heading1 { get; set; }
		public string Heading2 { get; set; }
		public string Heading3 { get; set; }
		public string[] ImageFileList { get; set; }
		public int NumberOfImages { get; set; }
		public int NumberOfVideos { get; set; }
		/// <summary>Of a disc label sheet: 0 = top label, 1 = bottom label, otherwise both.</summary>
		public int Section { get; set; }
		public Template TemplateStyle { get; set; }

		private PrintDocument document = new PrintDocument();
		private int nextImage = 0;

		public PrintLabel()
		{
			document.DefaultPageSettings.Margins = new Margins(50, 50, 50, 50);
			document.BeginPrint += delegate { nextImage = 0; };
			document.PrintPage += new PrintPageEventHandler(PrintPage);
		}

		public void DocumentPrintPreview()
		{
			using (PrintPreviewDialog dlg = new PrintPreviewDialog())
			{
				dlg.Document = document;
				dlg.ClientSize = new Size(720, 760);
				dlg.ShowDialog();
			}
		}

		public void DocumentPrint()
		{
			using (PrintDialog dlg = new PrintDialog())
			{
				dlg.Document = document;
				if (dlg.ShowDialog() == DialogResult.OK)
					document.Print();
			}
		}

		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			Rectangle m = e.MarginBounds;
			int first = 0;
			switch (TemplateStyle)
			{
				case Template.MEDIATEMPLATE:
					int d = Math.Min(465, Math.Min(m.Width, m.Height / 2));
					for (int label = 0; label < 2; label++)
						if (Section == label || Section > 1)
							DrawDisc(e.Graphics, new Rectangle(m.Left + (m.Width - d) / 2, m.Top + label * m.Height / 2, d, d));
					break;
				case Template.INDEXTEMPLATE:
					e.HasMorePages = DrawCard(e.Graphics, m, ref nextImage);
					break;
				default:
					Size s = TemplateStyle == Template.DVDTEMPLATE ? new Size(720, 1000) : new Size(472, TemplateStyle == Template.CDTEMPLATE ? 944 : 472);
					DrawCard(e.Graphics, Rectangle.Intersect(m, new Rectangle(m.Location, s)), ref first);
					break;
			}
		}

		/// <summary>
		/// A card (an insert, folded in the middle for a regular case, or a sheet): the text, then the thumbnails.
		/// </summary>
		/// <returns>whether thumbnails are left over</returns>
		private bool DrawCard(System.Drawing.Graphics g, Rectangle r, ref int index)
		{
			g.DrawRectangle(Pens.Gray, r);
			if (TemplateStyle == Template.CDTEMPLATE)
				g.DrawLine(Pens.LightGray, r.Left, r.Top + r.Height / 2, r.Right, r.Top + r.Height / 2);
			r.Inflate(-10, -10);
			int h = DrawText(g, r);
			return DrawImages(g, new Rectangle(r.Left, r.Top + h, r.Width, r.Height - h), r.Width / 6, ref index);
		}

		/// <summary>
		/// A round disc label: the text above the centre hole, a row of thumbnails below it.
		/// </summary>
		private void DrawDisc(System.Drawing.Graphics g, Rectangle r)
		{
			Rectangle hole = new Rectangle(r.Left + r.Width * 3 / 8, r.Top + r.Height * 3 / 8, r.Width / 4, r.Height / 4);
			using (GraphicsPath disc = new GraphicsPath())
			{
				disc.AddEllipse(r);
				disc.AddEllipse(hole);
				g.DrawPath(Pens.Gray, disc);
				g.SetClip(disc);
				DrawText(g, new Rectangle(r.Left + r.Width / 5, r.Top + r.Height / 10, r.Width * 3 / 5, hole.Top - r.Top - r.Height / 10));
				int first = 0;
				DrawImages(g, new Rectangle(r.Left + r.Width / 6, hole.Bottom + 8, r.Width * 2 / 3, r.Height / 5), r.Width / 9, ref first);
				g.ResetClip();
			}
		}

		/// <returns>the height used</returns>
		private int DrawText(System.Drawing.Graphics g, Rectangle r)
		{
			int y = r.Top;
			foreach (string line in Lines)
				using (Font f = new Font("Arial", y == r.Top ? 12 : 9, y == r.Top ? FontStyle.Bold : FontStyle.Regular))
				{
					int h = (int) g.MeasureString(line, f, r.Width).Height + 2;
					if (y + h > r.Bottom)
						break;
					g.DrawString(line, f, Brushes.Black, new RectangleF(r.Left, y, r.Width, h));
					y += h;
				}
			return y - r.Top + 8;
		}

		private string[] Lines
		{
			get
			{
				ArrayList lines = new ArrayList();
				foreach (string heading in new string[] { Heading1, Heading2, Heading3 })
					if (heading != null && heading.Length > 0)
						lines.Add(heading);
				if (BackupList != null)
					foreach (string backup in BackupList)
						lines.Add(backup.Replace("|", " - ").Trim(' ', '-'));
				string date = CreatedDate != null ? CreatedDate : DateTime.Now.ToShortDateString();
				if (date != Heading2)
					lines.Add(date);
				lines.Add(GString.Instance["printLabel.Counts", NumberOfImages, NumberOfVideos]);
				return (string[]) lines.ToArray(typeof(string));
			}
		}

		/// <summary>
		/// Thumbnails from index on, each with its picture's name, in cells of the given size while they fit.
		/// </summary>
		/// <returns>whether thumbnails are left over</returns>
		private bool DrawImages(System.Drawing.Graphics g, Rectangle r, int cell, ref int index)
		{
			string[] files = ImageFileList != null ? ImageFileList : new string[0];
			using (Font f = new Font("Arial", 6))
				for (int y = r.Top; y + cell <= r.Bottom; y += cell)
					for (int x = r.Left; x + cell <= r.Right; x += cell)
					{
						if (index >= files.Length)
							return false;
						Rectangle box = new Rectangle(x + 3, y + 3, cell - 6, cell - 18);
						try
						{
							using (Image img = Image.FromFile(files[index]))
							{
								Size s = Utils.ResizeToFrameMaintainingAspectRatio(img.Size, box.Size);
								g.DrawImage(img, box.Left + (box.Width - s.Width) / 2, box.Top + (box.Height - s.Height) / 2, s.Width, s.Height);
							}
						}
						catch (Exception)
						{
							g.DrawRectangle(Pens.LightGray, box);
						}
						g.DrawString(NameOf(files[index++]), f, Brushes.Black, new RectangleF(x, box.Bottom + 1, cell, 14));
					}
			return index < files.Length;
		}

		/// <summary>
		/// The name of the picture that a backup's thumbnail (thumbs\&lt;hash&gt;.jpg) stands for, from the backup's
		/// AssetList.txt ("hash|picture" lines); the thumbnail's own name if it is not listed.
		/// </summary>
		private static string NameOf(string thumb)
		{
			string hash = Path.GetFileNameWithoutExtension(thumb) + "|";
			string list = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(thumb)), "AssetList.txt");
			if (File.Exists(list))
				foreach (string line in File.ReadAllLines(list))
					if (line.StartsWith(hash, StringComparison.OrdinalIgnoreCase))
						return Path.GetFileName(line.Substring(hash.Length));
			return Path.GetFileName(thumb);
		}
	}
}
