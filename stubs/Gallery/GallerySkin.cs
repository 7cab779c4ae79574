// Stands in for the gallery host's skins (IXVEVO.CUE.Gallery.GallerySkinning): a named skin giving colours per
// scheme and drawn bitmaps by id; the host raises SkinChanged when it puts a skin on.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace IXVEVO.CUE.Gallery.GallerySkinning
{
	public delegate void SkinChangedHandler(object sender, EventArgs e);

	public interface ISkinnable
	{
	}

	public class GallerySkin
	{
		public string currentSkinName;
		public static event SkinChangedHandler SkinChanged;
		Hashtable bitmaps = new Hashtable();

		public GallerySkin(string name)
		{
			currentSkinName = name;
		}

		public void ChangeSkin(string name)
		{
			currentSkinName = name;
			if (SkinChanged != null)
				SkinChanged(this, EventArgs.Empty);
		}

		private Color BackColorOf(string scheme)
		{
			return scheme.IndexOf("Control") >= 0 ? Color.FromArgb(214, 222, 235) : Color.White;
		}

		/// <summary>A 16x16 check box; ids ending in "_f2" are the checked state.</summary>
		public Bitmap GetBitmapByID(string id)
		{
			Bitmap bmp = (Bitmap)bitmaps[id];
			if (bmp == null)
			{
				bmp = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Color.White);
					g.DrawRectangle(Pens.DimGray, 1, 1, 13, 13);
					if (id.EndsWith("_f2"))
						g.DrawLines(new Pen(Color.DarkGreen, 2), new Point[] { new Point(4, 8), new Point(7, 11), new Point(12, 4) });
				}
				bitmaps[id] = bmp;
			}
			return bmp;
		}

		/// <summary>Gives parent the scheme's background, which every child control without its own colour takes.</summary>
		public void setAttributesForAllChildcontrols(string scheme, Control parent)
		{
			parent.BackColor = BackColorOf(scheme);
		}
	}
}
