/*
 * Shows, in a protect-tab work area, whether there is anything new to back up, plus a button that
 * runs the backup wizard modally. The constructor sets localized texts after InitializeComponent,
 * so they replace the designer's placeholder title and button text. Activate recomputes the
 * summary and runs again once the wizard closes.
 */
using System;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Localization;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// The work-area panel of the "Back up" task: whether there is something new to back up, and the button that starts
	/// the backup wizard.
	/// </summary>
	public class BackupProgressPanel : ProtectTabBaseWorkAreaPanel
	{
		private System.Windows.Forms.Label labelSummary;
		private System.Windows.Forms.Label labelInstructions;
		private System.Windows.Forms.Button buttonBackup;
		private GString gstr = GString.Instance;

		public BackupProgressPanel()
		{
			InitializeComponent();
			titleLabel.Text = gstr["B&R tasks.Command (user task).Left side.3"];
			labelInstructions.Text = gstr["pt.insert blank"];
			buttonBackup.Text = gstr["pt.backup"];
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			this.labelSummary = new System.Windows.Forms.Label();
			this.labelInstructions = new System.Windows.Forms.Label();
			this.buttonBackup = new System.Windows.Forms.Button();
			this.menuPanel.SuspendLayout();
			this.workPanel.SuspendLayout();
			// 
			// menuPanel
			// 
			this.menuPanel.Controls.Add(this.labelInstructions);
			this.menuPanel.Controls.Add(this.labelSummary);
			// 
			// workPanel
			// 
			this.workPanel.Controls.Add(this.buttonBackup);
			// 
			// titleLabel
			// 
			this.titleLabel.Text = "Backup My Images to CD";
			// 
			// labelSummary
			// 
			this.labelSummary.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSummary.Location = new System.Drawing.Point(20, 12);
			this.labelSummary.Name = "labelSummary";
			this.labelSummary.Size = new System.Drawing.Size(232, 48);
			this.labelSummary.TabIndex = 0;
			// 
			// labelInstructions
			// 
			this.labelInstructions.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelInstructions.Location = new System.Drawing.Point(20, 68);
			this.labelInstructions.Name = "labelInstructions";
			this.labelInstructions.Size = new System.Drawing.Size(232, 48);
			this.labelInstructions.TabIndex = 1;
			// 
			// buttonBackup
			// 
			this.buttonBackup.Location = new System.Drawing.Point(16, 12);
			this.buttonBackup.Name = "buttonBackup";
			this.buttonBackup.Size = new System.Drawing.Size(120, 28);
			this.buttonBackup.TabIndex = 0;
			this.buttonBackup.Text = "Backup";
			this.buttonBackup.Click += new System.EventHandler(this.buttonBackup_Click);
			// 
			// BackupProgressPanel
			// 
			this.Name = "BackupProgressPanel";
			this.menuPanel.ResumeLayout(false);
			this.workPanel.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Tells whether pictures were added or changed since the last backup.
		/// </summary>
		public void Activate()
		{
			// Any positive incremental count picks the changes note; zero picks the other message.
			labelSummary.Text = BackupCDStatsCalculator.Instance.IncrementalBackupAssetCount > 0
				? gstr["pt.changes note"] : gstr["Backup .Text.Dialog box screen 6 right side.98"];
		}

		/// <summary>
		/// Opens the backup wizard on the current disc drive.
		/// </summary>
		public void StartBackupToCurrentCD()
		{
			using ( BackupForm backupForm = new BackupForm() )
				backupForm.ShowDialog( this );
			// The backup just run can change the incremental count, so the summary is recomputed.
			Activate();
		}

		private void buttonBackup_Click(object sender, System.EventArgs e)
		{
			StartBackupToCurrentCD();
		}
	}
}
