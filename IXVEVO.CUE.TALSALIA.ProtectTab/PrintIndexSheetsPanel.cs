/*
 * Shows index sheet instructions and offers Print and Preview buttons, both of which call
 * PrintLabelsPanel.OpenPrintItem with the fixed key "contact", passing false from Print and true
 * from Preview. Localized captions replace the designer texts after InitializeComponent creates
 * the controls. When visibility changes, the title bar gets the same colouring as the case inserts
 * panel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Localization;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Summary description for PrintIndexSheetsPanel.
	/// </summary>
	public class PrintIndexSheetsPanel : ProtectTabBaseWorkAreaPanel
	{
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Label labelDescrip;
		private System.Windows.Forms.Label labelInstructions;
		private System.Windows.Forms.Label labelSummary;
		private System.Windows.Forms.Label labelOverview;
		private System.Windows.Forms.PictureBox bullet1;
		private System.Windows.Forms.PictureBox bullet4;
		private System.Windows.Forms.PictureBox bullet3;
		private System.Windows.Forms.PictureBox bullet2;
		private System.Windows.Forms.Button buttonPreview;
		private GString gstr = GString.Instance;
		private System.ComponentModel.IContainer components = null;

		public PrintIndexSheetsPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// set strings from resource file
			titleLabel.Text = gstr["pt.print indexes title"];
			labelSummary.Text = gstr["pt.print indexes"];
			labelOverview.Text = gstr["pt.print index show all"];
			labelDescrip.Text = gstr["pt.print index descrip"];
			buttonNext.Text = gstr["next"];
			labelInstructions.Text = gstr["pt.insert cd"];
			// This replaces the caption set from the "next" key earlier in this constructor, so
			// the button ends up showing the print text.
			buttonNext.Text = gstr["printLabel.Print"];
			buttonPreview.Text = gstr["printLabel.Preview"];
		}

		protected override void
		Dispose( bool disposing )
		{
			// The components container is released only on a managed dispose, while the base class
			// is disposed in either case.
			if( disposing && (components != null) ) 
				components.Dispose();

			base.Dispose( disposing );
		}

#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PrintIndexSheetsPanel));
			this.labelSummary = new System.Windows.Forms.Label();
			this.labelDescrip = new System.Windows.Forms.Label();
			this.labelInstructions = new System.Windows.Forms.Label();
			this.bullet1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.buttonNext = new System.Windows.Forms.Button();
			this.bullet4 = new System.Windows.Forms.PictureBox();
			this.bullet3 = new System.Windows.Forms.PictureBox();
			this.labelOverview = new System.Windows.Forms.Label();
			this.bullet2 = new System.Windows.Forms.PictureBox();
			this.buttonPreview = new System.Windows.Forms.Button();
			this.menuPanel.SuspendLayout();
			this.workPanel.SuspendLayout();
			// 
			// titlePanel
			// 
			this.titlePanel.Name = "titlePanel";
			this.titlePanel.Size = new System.Drawing.Size(536, 48);
			// 
			// menuPanel
			// 
			this.menuPanel.Controls.Add(this.bullet2);
			this.menuPanel.Controls.Add(this.labelOverview);
			this.menuPanel.Controls.Add(this.bullet3);
			this.menuPanel.Controls.Add(this.bullet4);
			this.menuPanel.Controls.Add(this.bullet1);
			this.menuPanel.Controls.Add(this.labelInstructions);
			this.menuPanel.Controls.Add(this.labelDescrip);
			this.menuPanel.Controls.Add(this.labelSummary);
			this.menuPanel.Location = new System.Drawing.Point(8, 60);
			this.menuPanel.Name = "menuPanel";
			this.menuPanel.Size = new System.Drawing.Size(260, 656);
			// 
			// workPanel
			// 
			this.workPanel.Controls.Add(this.buttonPreview);
			this.workPanel.Controls.Add(this.buttonNext);
			this.workPanel.Controls.Add(this.pictureBox2);
			this.workPanel.Location = new System.Drawing.Point(272, 60);
			this.workPanel.Name = "workPanel";
			this.workPanel.Size = new System.Drawing.Size(272, 656);
			// 
			// titleLabel
			// 
			this.titleLabel.Location = new System.Drawing.Point(8, 13);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Text = "Print CD index sheets";
			// 
			// labelSummary
			// 
			this.labelSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.labelSummary.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSummary.Location = new System.Drawing.Point(20, 12);
			this.labelSummary.Name = "labelSummary";
			this.labelSummary.Size = new System.Drawing.Size(234, 40);
			this.labelSummary.TabIndex = 0;
			this.labelSummary.Text = "Print index sheets for backup CDs";
			this.labelSummary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelDescrip
			// 
			this.labelDescrip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.labelDescrip.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDescrip.Location = new System.Drawing.Point(20, 100);
			this.labelDescrip.Name = "labelDescrip";
			this.labelDescrip.Size = new System.Drawing.Size(234, 56);
			this.labelDescrip.TabIndex = 1;
			this.labelDescrip.Text = "Each backup CD contains a CD index sheet for printing on photo quality paper.";
			this.labelDescrip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelInstructions
			// 
			this.labelInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.labelInstructions.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelInstructions.Location = new System.Drawing.Point(20, 160);
			this.labelInstructions.Name = "labelInstructions";
			this.labelInstructions.Size = new System.Drawing.Size(234, 40);
			this.labelInstructions.TabIndex = 2;
			this.labelInstructions.Text = "Insert a backup CD in the CD drive";
			this.labelInstructions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// bullet1
			// 
			this.bullet1.Image = ((System.Drawing.Image)(resources.GetObject("bullet1.Image")));
			this.bullet1.Location = new System.Drawing.Point(4, 28);
			this.bullet1.Name = "bullet1";
			this.bullet1.Size = new System.Drawing.Size(10, 10);
			this.bullet1.TabIndex = 3;
			this.bullet1.TabStop = false;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(68, 20);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(112, 144);
			this.pictureBox2.TabIndex = 0;
			this.pictureBox2.TabStop = false;
			// 
			// buttonNext
			// 
			this.buttonNext.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonNext.Location = new System.Drawing.Point(68, 180);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(120, 29);
			this.buttonNext.TabIndex = 1;
			this.buttonNext.Text = "Next";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// bullet4
			// 
			this.bullet4.Image = ((System.Drawing.Image)(resources.GetObject("bullet4.Image")));
			this.bullet4.Location = new System.Drawing.Point(4, 176);
			this.bullet4.Name = "bullet4";
			this.bullet4.Size = new System.Drawing.Size(10, 10);
			this.bullet4.TabIndex = 4;
			this.bullet4.TabStop = false;
			// 
			// bullet3
			// 
			this.bullet3.Image = ((System.Drawing.Image)(resources.GetObject("bullet3.Image")));
			this.bullet3.Location = new System.Drawing.Point(4, 120);
			this.bullet3.Name = "bullet3";
			this.bullet3.Size = new System.Drawing.Size(10, 10);
			this.bullet3.TabIndex = 5;
			this.bullet3.TabStop = false;
			// 
			// labelOverview
			// 
			this.labelOverview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.labelOverview.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelOverview.Location = new System.Drawing.Point(20, 56);
			this.labelOverview.Name = "labelOverview";
			this.labelOverview.Size = new System.Drawing.Size(234, 40);
			this.labelOverview.TabIndex = 6;
			this.labelOverview.Text = "Index sheets show all the images on the backup CD.";
			this.labelOverview.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// bullet2
			// 
			this.bullet2.Image = ((System.Drawing.Image)(resources.GetObject("bullet2.Image")));
			this.bullet2.Location = new System.Drawing.Point(4, 72);
			this.bullet2.Name = "bullet2";
			this.bullet2.Size = new System.Drawing.Size(10, 10);
			this.bullet2.TabIndex = 7;
			this.bullet2.TabStop = false;
			// 
			// buttonPreview
			// 
			this.buttonPreview.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonPreview.Location = new System.Drawing.Point(68, 216);
			this.buttonPreview.Name = "buttonPreview";
			this.buttonPreview.Size = new System.Drawing.Size(120, 29);
			this.buttonPreview.TabIndex = 2;
			this.buttonPreview.Text = "Preview";
			this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
			// 
			// PrintIndexSheetsPanel
			// 
			this.Name = "PrintIndexSheetsPanel";
			this.Size = new System.Drawing.Size(552, 416);
			this.VisibleChanged += new System.EventHandler(this.PrintIndexSheetsPanel_VisibleChanged);
			this.menuPanel.ResumeLayout(false);
			this.workPanel.ResumeLayout(false);

		}
#endregion

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			PrintLabelsPanel.OpenPrintItem("contact", false);
		}

		private void buttonPreview_Click(object sender, System.EventArgs e)
		{
			PrintLabelsPanel.OpenPrintItem("contact", true);
		}

		private void PrintIndexSheetsPanel_VisibleChanged(object sender, System.EventArgs e)
		{
			//match colors with image
			Color backgroundColor = Color.FromArgb( 148, 162, 181 );
			
			// Runs on both show and hide, reapplying the title background and the white title text
			// each time.
			titlePanel.BackColor = backgroundColor;
			titleLabel.BackColor = backgroundColor;
			titleLabel.ForeColor = Color.White;
		}
	}
}
