/*
 * A fixed dialog with a message label and one or two buttons. The constructors join the non-empty
 * lines, and ShowDlg builds a dialog, sets its buttons, shows it modally and returns the chosen
 * DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Localization;

namespace IXVEVO.CUE.TALSALIA
{
	/// <summary>
	/// Message box of the plug-ins: its text lines (empty ones left out) under the title, with OK,
	/// or Yes and No.
	/// </summary>
	public class MsgDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _Text;
		private System.Windows.Forms.Button _OK;
		private System.Windows.Forms.Button _No;

		public MsgDlg(string line1, string line2, string line3, string title)
		{
			InitializeComponent();
			this.Text = title;
			_OK.Text = GString.Instance["ok"];
			foreach (string line in new string[] { line1, line2, line3 })
			{
				if (line != null && line != "")
					_Text.Text += (_Text.Text == "" ? "" : Environment.NewLine + Environment.NewLine) + line;
			}
		}

		public MsgDlg(string line1, string line2, string title) : this(line1, line2, "", title)
		{
		}

		public static DialogResult ShowDlg(string message)
		{
			return ShowDlg(message, "", MessageBoxButtons.OK);
		}

		public static DialogResult ShowDlg(string message, string title, MessageBoxButtons buttons)
		{
			using (MsgDlg dlg = new MsgDlg(message, "", title))
			{
				dlg.SetButtons(buttons);
				return dlg.ShowDialog();
			}
		}

		/// <summary>
		/// OK alone, Yes and No, or else OK and Cancel.
		/// </summary>
		protected void SetButtons(MessageBoxButtons buttons)
		{
			if (buttons == MessageBoxButtons.OK)
				return;
			// With two buttons, OK moves left to 184 so that _No takes the right-hand slot at 268.
			_OK.Left = 184;
			_No.Visible = true;
			if (buttons == MessageBoxButtons.YesNo)
			{
				_OK.Text = GString.Instance["Backup.Command.Cancel Screen.107"];
				_No.Text = GString.Instance["Backup.Command.Cancel Screen.106"];
				_OK.DialogResult = DialogResult.Yes;
			}
			else
			{
				// Any value other than OK or YesNo gives OK and Cancel, and _OK keeps
				// DialogResult.OK.
				_No.Text = GString.Instance["cancel"];
				_No.DialogResult = DialogResult.Cancel;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this._Text = new System.Windows.Forms.Label();
			this._OK = new System.Windows.Forms.Button();
			this._No = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _Text
			// 
			this._Text.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._Text.Location = new System.Drawing.Point(16, 16);
			this._Text.Name = "_Text";
			this._Text.Size = new System.Drawing.Size(328, 96);
			this._Text.TabIndex = 0;
			// 
			// _OK
			// 
			this._OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._OK.Location = new System.Drawing.Point(268, 124);
			this._OK.Name = "_OK";
			this._OK.Size = new System.Drawing.Size(75, 24);
			this._OK.TabIndex = 1;
			this._OK.Text = "OK";
			// 
			// _No
			// 
			this._No.DialogResult = System.Windows.Forms.DialogResult.No;
			this._No.Location = new System.Drawing.Point(268, 124);
			this._No.Name = "_No";
			this._No.Size = new System.Drawing.Size(75, 24);
			this._No.TabIndex = 2;
			this._No.Text = "No";
			this._No.Visible = false;
			// 
			// MsgDlg
			// 
			this.AcceptButton = this._OK;
			this.BackColor = System.Drawing.Color.FromArgb(205, 221, 245);
			this.ClientSize = new System.Drawing.Size(360, 160);
			this.Controls.Add(this._No);
			this.Controls.Add(this._OK);
			this.Controls.Add(this._Text);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MsgDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
