using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// The common layout of the tab's work-area panels: a title bar, a menu column and a work column.
	/// </summary>
	public class ProtectTabBaseWorkAreaPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// These are protected so that subclasses can add their controls to menuPanel and workPanel
		/// and set titleLabel after this constructor has run.
		/// </summary>
		protected System.Windows.Forms.Panel titlePanel;
		protected System.Windows.Forms.Label titleLabel;
		protected System.Windows.Forms.Panel menuPanel;
		protected System.Windows.Forms.Panel workPanel;

		public ProtectTabBaseWorkAreaPanel()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.titlePanel = new System.Windows.Forms.Panel();
			this.titleLabel = new System.Windows.Forms.Label();
			this.menuPanel = new System.Windows.Forms.Panel();
			this.workPanel = new System.Windows.Forms.Panel();
			this.titlePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// titlePanel
			// 
			this.titlePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.titlePanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(148)), ((System.Byte)(162)), ((System.Byte)(181)));
			this.titlePanel.Controls.Add(this.titleLabel);
			this.titlePanel.Location = new System.Drawing.Point(8, 8);
			this.titlePanel.Name = "titlePanel";
			this.titlePanel.Size = new System.Drawing.Size(536, 48);
			this.titlePanel.TabIndex = 0;
			// 
			// titleLabel
			// 
			this.titleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.titleLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.titleLabel.ForeColor = System.Drawing.Color.White;
			this.titleLabel.Location = new System.Drawing.Point(8, 13);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(520, 24);
			this.titleLabel.TabIndex = 0;
			// 
			// menuPanel
			// 
			this.menuPanel.Location = new System.Drawing.Point(8, 60);
			this.menuPanel.Name = "menuPanel";
			this.menuPanel.Size = new System.Drawing.Size(260, 348);
			this.menuPanel.TabIndex = 1;
			// 
			// workPanel
			// 
			this.workPanel.Location = new System.Drawing.Point(272, 60);
			this.workPanel.Name = "workPanel";
			this.workPanel.Size = new System.Drawing.Size(272, 348);
			this.workPanel.TabIndex = 2;
			// 
			// ProtectTabBaseWorkAreaPanel
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.workPanel);
			this.Controls.Add(this.menuPanel);
			this.Controls.Add(this.titlePanel);
			this.Name = "ProtectTabBaseWorkAreaPanel";
			this.Size = new System.Drawing.Size(552, 416);
			this.titlePanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
