// Stands in for the gallery host's tab base form (IXVEVO.CUE.Gallery.TabFormBase.TabFormBase): a control area (print
// button, the tab's own area, help button), a splitter and a work area, which the tab moves into the host.
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.GallerySkinning;

namespace IXVEVO.CUE.Gallery.TabFormBase
{
	public class TabFormBase : Form
	{
		protected Panel _BaseControlPanel = new Panel();
		protected Panel _BaseOtherControlArea = new Panel();
		protected Panel _BaseWorkareaPanel = new Panel();
		protected Control _BasePrintbuttonWithMenu = new Button();
		protected Control _BaseHelpbuttonWithMenu = new Button();
		protected Splitter _BaseMainSplitter = new Splitter();

		public TabFormBase()
		{
			_BasePrintbuttonWithMenu.Text = "Print";
			_BaseHelpbuttonWithMenu.Text = "Help";
			_BasePrintbuttonWithMenu.Dock = DockStyle.Top;
			_BaseHelpbuttonWithMenu.Dock = DockStyle.Bottom;
			_BaseOtherControlArea.Dock = DockStyle.Fill;
			_BaseControlPanel.Controls.AddRange(new Control[] { _BaseOtherControlArea, _BasePrintbuttonWithMenu, _BaseHelpbuttonWithMenu });
			_BaseControlPanel.Dock = _BaseMainSplitter.Dock = DockStyle.Left;
			_BaseWorkareaPanel.Dock = DockStyle.Fill;
			Controls.AddRange(new Control[] { _BaseWorkareaPanel, _BaseMainSplitter, _BaseControlPanel });
		}

		bool printButtonVisible = true;
		public bool PrintButtonVisible
		{
			get { return printButtonVisible; }
			set { _BasePrintbuttonWithMenu.Visible = printButtonVisible = value; }
		}

		protected void OnBaseSkinChanged(GallerySkin newSkin)
		{
			newSkin.setAttributesForAllChildcontrols("ControlAreaScheme", _BaseControlPanel);
			newSkin.setAttributesForAllChildcontrols("WorkAreaScheme", _BaseWorkareaPanel);
		}
	}
}
