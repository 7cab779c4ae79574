/*
 * Base form for panel dialogs. A subclass passes a size that becomes both the client area and
 * _Panel's size, and it looks up its texts by id.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Localization;

namespace IXVEVO.CUE.TALSALIA
{
	/// <summary>
	/// Dialog of a menu panel (By Keyword, By Place): its page goes into _Panel; texts come from the
	/// string table.
	/// </summary>
	public class PanelDialog : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Panel _Panel;
		public bool _bSearchActive;

		protected PanelDialog(Size size)
		{
			InitializeComponent();
			this.ClientSize = _Panel.Size = size;
		}

		public string LoadResourceString(string id)
		{
			return LoadResourceString(id, "");
		}

		public string LoadResourceString(string id, string defaultValue)
		{
			string str = GString.Instance[id];
			// The string table gives "" for an unknown id, so the default is returned instead.
			return str == "" ? defaultValue : str;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this._Panel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// _Panel
			// 
			this._Panel.Location = new System.Drawing.Point(0, 0);
			this._Panel.Name = "_Panel";
			this._Panel.TabIndex = 0;
			// 
			// PanelDialog
			// 
			this.BackColor = System.Drawing.Color.FromArgb(205, 221, 245);
			this.Controls.Add(this._Panel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PanelDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
