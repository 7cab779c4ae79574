// Stands in for the gallery host's menu item control (IXVEVO.CUE.Gallery.CommonControls): a panel of the control area
// with a header (icon and label) over its buttons; clicking the header raises MenuItemClicked.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.GallerySkinning;

namespace IXVEVO.CUE.Gallery.CommonControls
{
	public class MenuItemClickedEventArgs : EventArgs { }

	public delegate void MenuItemClickedEventHandler(object sender, MenuItemClickedEventArgs e);

	public class SkinnableMenuItemControl : UserControl
	{
		const int HeaderHeight = 24;
		protected ToolTip _ToolTip = new ToolTip();
		Image icon;
		string labelText;
		public event MenuItemClickedEventHandler MenuItemClicked;

		public Bitmap[] IconImageArray { get; set; }
		public string IconImageNameF1 { get; set; }
		public string IconImageNameF2 { get; set; }
		public string IconImageNameF3 { get; set; }
		public string IconImageNameF4 { get; set; }
		public string Scheme { get; set; }
		public Image ClientManagedIcon { get { return icon; } set { icon = value; Invalidate(); } }
		public string LabelText { get { return labelText; } set { labelText = value; Invalidate(); } }

		/// <summary>Puts the skin's colours on and stacks the buttons, in their designer order, under the header.</summary>
		public void Initialize(GallerySkin skin, string scheme)
		{
			Scheme = scheme;
			if (skin != null)
				skin.setAttributesForAllChildcontrols(scheme, this);
			int y = HeaderHeight + 4;
			foreach (Control c in Controls.Cast<Control>().OrderBy(c => c.Top).ToArray())
			{
				c.SetBounds(8, y, ClientSize.Width - 16, c.Height);
				c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				y += c.Height + 4;
			}
			Height = y + 4;
			Invalidate();
		}

		public void Uninitialize()
		{
			_ToolTip.RemoveAll();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.FillRectangle(SystemBrushes.ControlDark, 0, 0, Width, HeaderHeight);
			if (icon != null)
				e.Graphics.DrawImage(icon, 4, (HeaderHeight - 16) / 2, 16, 16);
			using (Font bold = new Font(Font, FontStyle.Bold))
				TextRenderer.DrawText(e.Graphics, labelText, bold, new Point(24, 5), Color.White);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Y < HeaderHeight && MenuItemClicked != null)
				MenuItemClicked(this, new MenuItemClickedEventArgs());
		}
	}
}
