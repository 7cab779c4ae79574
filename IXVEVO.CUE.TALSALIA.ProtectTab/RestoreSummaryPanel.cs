using System;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Localization;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Panel of the "restore from backup CD" task: its button opens the recover dialog.
	/// </summary>
	public class RestoreSummaryPanel : ProtectTabBaseWorkAreaPanel
	{
		private GString gstr = GString.Instance;
		private System.Windows.Forms.Label labelText;
		private System.Windows.Forms.Button buttonRestore;

		public RestoreSummaryPanel()
		{
			InitializeComponent();
			titleLabel.Text = gstr["pt.recover title"];
			buttonRestore.Text = gstr["restore"];
		}

		/// <summary>
		/// Opens the recover dialog, which asks for a backup disc, then for the backup and the pictures to recover.
		/// </summary>
		public void StartRestoreFromCD()
		{
			using (RecoverForm recoverForm = new RecoverForm())
				recoverForm.ShowDialog(this);
		}

		private void buttonRestore_Click(object sender, System.EventArgs e)
		{
			StartRestoreFromCD();
		}


		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.labelText = new System.Windows.Forms.Label();
			this.buttonRestore = new System.Windows.Forms.Button();
			this.menuPanel.SuspendLayout();
			// 
			// menuPanel
			// 
			this.menuPanel.Controls.Add(this.buttonRestore);
			this.menuPanel.Controls.Add(this.labelText);
			// 
			// labelText
			// 
			this.labelText.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelText.Location = new System.Drawing.Point(8, 8);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(244, 72);
			this.labelText.TabIndex = 0;
			this.labelText.Text = "Bring back pictures, their keywords, places and original copies from a backup disc. Insert the disc, then click Restore.";
			// 
			// buttonRestore
			// 
			this.buttonRestore.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonRestore.Location = new System.Drawing.Point(8, 88);
			this.buttonRestore.Name = "buttonRestore";
			this.buttonRestore.Size = new System.Drawing.Size(124, 29);
			this.buttonRestore.TabIndex = 1;
			this.buttonRestore.Text = "Restore";
			this.buttonRestore.Click += new System.EventHandler(this.buttonRestore_Click);
			// 
			// RestoreSummaryPanel
			// 
			this.Name = "RestoreSummaryPanel";
			this.menuPanel.ResumeLayout(false);
		}
		#endregion
	}
}
