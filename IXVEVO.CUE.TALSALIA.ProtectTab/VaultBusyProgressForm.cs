/*
 * Polls the vault every half second, shows its percent done in the bar, and closes with OK once
 * the vault stops refreshing. Cancel, which is also the form's CancelButton, closes it with
 * Cancel. The constructor sets the localized texts after InitializeComponent has created the
 * controls.
 */
using System;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.AssetVault;
using IXVEVO.CUE.TALSALIA.Localization;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Shows the vault's refresh progress until it is done (DialogResult.OK) or the user gives up (DialogResult.Cancel).
	/// </summary>
	public class VaultBusyProgressForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Timer timerPoll;
		private System.ComponentModel.IContainer components;

		public VaultBusyProgressForm()
		{
			InitializeComponent();
			GString gstr = GString.Instance;
			Text = gstr["pt.PleaseWait"];
			labelMessage.Text = gstr["Backup .Text.Dialog box screen 4 right side.71"];
			buttonCancel.Text = gstr["cancel"];
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelMessage = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.timerPoll = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(16, 16);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(328, 32);
			this.labelMessage.TabIndex = 0;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(16, 56);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(328, 20);
			this.progressBar1.TabIndex = 1;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(269, 88);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			// 
			// timerPoll
			// 
			this.timerPoll.Enabled = true;
			this.timerPoll.Interval = 500;
			this.timerPoll.Tick += new System.EventHandler(this.timerPoll_Tick);
			// 
			// VaultBusyProgressForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(360, 124);
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.labelMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "VaultBusyProgressForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		private void timerPoll_Tick(object sender, System.EventArgs e)
		{
			Vault vault = Vault.Instance;
			// PercentDone is clamped to 0..100, the bar's default range, because Value throws
			// outside it. For example, 120 shows as 100.
			progressBar1.Value = Math.Max( 0, Math.Min( 100, vault.PercentDone ) );
			if( !vault.BusyRefreshing )
			{
				// The timer stops first, so a later tick does not set DialogResult again while the
				// form closes.
				timerPoll.Enabled = false;
				DialogResult = DialogResult.OK;
			}
		}
	}
}
