/*
 * Lets the user pick one of three case insert layouts (regular, slim line or DVD) and hands the
 * choice to PrintLabelsPanel.OpenPrintItem for printing or preview. Clicking a layout picture
 * checks its radio button, so the picture and the radio button select the same thing. The Print
 * and Preview buttons read the radio buttons in the same order and pass the same key, differing
 * only in the flag they send. Localized captions replace the designer texts once
 * InitializeComponent has built the controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Localization;


namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Summary description for PrintCaseInsertsPanel.
	/// </summary>
	public class PrintCaseInsertsPanel : ProtectTabBaseWorkAreaPanel
	{
		private System.Windows.Forms.PictureBox bullet1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.RadioButton radioRegular;
		private System.Windows.Forms.RadioButton radioSlim;
		private System.Windows.Forms.RadioButton radioDVD;
		private System.Windows.Forms.PictureBox pictureRegular;
		private System.Windows.Forms.PictureBox pictureSlim;
		private System.Windows.Forms.PictureBox pictureDVD;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Label labelSummary;
		private System.Windows.Forms.Label labelSelectLayout;
		private System.Windows.Forms.Button buttonPreview;
		private GString gstr = GString.Instance;
		private System.ComponentModel.IContainer components = null;

		public PrintCaseInsertsPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// set strings from resource file
			titleLabel.Text = gstr["pt.print inserts title"];
			labelSummary.Text = gstr["pt.print jewels"];
			labelSelectLayout.Text = gstr["pt.select layout"];
			buttonNext.Text = gstr["printLabel.Print"];
			buttonPreview.Text = gstr["printLabel.Preview"];
			radioRegular.Text = gstr["pt.regular insert"];
			radioSlim.Text = gstr["pt.slim insert"];
			radioDVD.Text = gstr["pt.dvd insert"];
		}

		protected override void
		Dispose( bool disposing )
		{
			if( disposing && (components != null) ) 
				components.Dispose();

			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PrintCaseInsertsPanel));
			this.labelSummary = new System.Windows.Forms.Label();
			this.labelSelectLayout = new System.Windows.Forms.Label();
			this.bullet1 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.radioRegular = new System.Windows.Forms.RadioButton();
			this.radioSlim = new System.Windows.Forms.RadioButton();
			this.radioDVD = new System.Windows.Forms.RadioButton();
			this.pictureRegular = new System.Windows.Forms.PictureBox();
			this.pictureSlim = new System.Windows.Forms.PictureBox();
			this.pictureDVD = new System.Windows.Forms.PictureBox();
			this.buttonNext = new System.Windows.Forms.Button();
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
			this.menuPanel.Controls.Add(this.buttonPreview);
			this.menuPanel.Controls.Add(this.buttonNext);
			this.menuPanel.Controls.Add(this.pictureBox1);
			this.menuPanel.Controls.Add(this.bullet1);
			this.menuPanel.Controls.Add(this.labelSelectLayout);
			this.menuPanel.Controls.Add(this.labelSummary);
			this.menuPanel.Location = new System.Drawing.Point(8, 60);
			this.menuPanel.Name = "menuPanel";
			this.menuPanel.Size = new System.Drawing.Size(260, 800);
			// 
			// workPanel
			// 
			this.workPanel.Controls.Add(this.pictureDVD);
			this.workPanel.Controls.Add(this.pictureSlim);
			this.workPanel.Controls.Add(this.pictureRegular);
			this.workPanel.Controls.Add(this.radioDVD);
			this.workPanel.Controls.Add(this.radioSlim);
			this.workPanel.Controls.Add(this.radioRegular);
			this.workPanel.Location = new System.Drawing.Point(272, 60);
			this.workPanel.Name = "workPanel";
			this.workPanel.Size = new System.Drawing.Size(272, 800);
			// 
			// titleLabel
			// 
			this.titleLabel.Location = new System.Drawing.Point(8, 13);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Text = "Print CD Case Inserts";
			// 
			// labelSummary
			// 
			this.labelSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.labelSummary.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSummary.Location = new System.Drawing.Point(22, 16);
			this.labelSummary.Name = "labelSummary";
			this.labelSummary.Size = new System.Drawing.Size(232, 40);
			this.labelSummary.TabIndex = 0;
			this.labelSummary.Text = "Print jewel case inserts for backup CDs";
			this.labelSummary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSelectLayout
			// 
			this.labelSelectLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.labelSelectLayout.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSelectLayout.Location = new System.Drawing.Point(22, 72);
			this.labelSelectLayout.Name = "labelSelectLayout";
			this.labelSelectLayout.Size = new System.Drawing.Size(232, 40);
			this.labelSelectLayout.TabIndex = 1;
			this.labelSelectLayout.Text = "Select a layout";
			this.labelSelectLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// bullet1
			// 
			this.bullet1.Image = ((System.Drawing.Image)(resources.GetObject("bullet1.Image")));
			this.bullet1.Location = new System.Drawing.Point(8, 28);
			this.bullet1.Name = "bullet1";
			this.bullet1.Size = new System.Drawing.Size(10, 10);
			this.bullet1.TabIndex = 3;
			this.bullet1.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 88);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(10, 10);
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			// 
			// radioRegular
			// 
			this.radioRegular.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioRegular.Location = new System.Drawing.Point(32, 116);
			this.radioRegular.Name = "radioRegular";
			this.radioRegular.Size = new System.Drawing.Size(140, 40);
			this.radioRegular.TabIndex = 0;
			this.radioRegular.Text = "Regular CD case insert";
			// 
			// radioSlim
			// 
			this.radioSlim.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioSlim.Location = new System.Drawing.Point(32, 268);
			this.radioSlim.Name = "radioSlim";
			this.radioSlim.Size = new System.Drawing.Size(140, 36);
			this.radioSlim.TabIndex = 1;
			this.radioSlim.Text = "Slim line CD case insert";
			// 
			// radioDVD
			// 
			this.radioDVD.Checked = true;
			this.radioDVD.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioDVD.Location = new System.Drawing.Point(184, 208);
			this.radioDVD.Name = "radioDVD";
			this.radioDVD.Size = new System.Drawing.Size(120, 36);
			this.radioDVD.TabIndex = 2;
			this.radioDVD.TabStop = true;
			this.radioDVD.Text = "DVD case insert";
			// 
			// pictureRegular
			// 
			this.pictureRegular.Image = ((System.Drawing.Image)(resources.GetObject("pictureRegular.Image")));
			this.pictureRegular.Location = new System.Drawing.Point(48, 8);
			this.pictureRegular.Name = "pictureRegular";
			this.pictureRegular.Size = new System.Drawing.Size(108, 108);
			this.pictureRegular.TabIndex = 3;
			this.pictureRegular.TabStop = false;
			this.pictureRegular.Click += new System.EventHandler(this.pictureRegular_Click);
			// 
			// pictureSlim
			// 
			this.pictureSlim.Image = ((System.Drawing.Image)(resources.GetObject("pictureSlim.Image")));
			this.pictureSlim.Location = new System.Drawing.Point(48, 164);
			this.pictureSlim.Name = "pictureSlim";
			this.pictureSlim.Size = new System.Drawing.Size(100, 104);
			this.pictureSlim.TabIndex = 4;
			this.pictureSlim.TabStop = false;
			this.pictureSlim.Click += new System.EventHandler(this.pictureSlim_Click);
			// 
			// pictureDVD
			// 
			this.pictureDVD.Image = ((System.Drawing.Image)(resources.GetObject("pictureDVD.Image")));
			this.pictureDVD.Location = new System.Drawing.Point(188, 64);
			this.pictureDVD.Name = "pictureDVD";
			this.pictureDVD.Size = new System.Drawing.Size(112, 140);
			this.pictureDVD.TabIndex = 5;
			this.pictureDVD.TabStop = false;
			this.pictureDVD.Click += new System.EventHandler(this.pictureDVD_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(68, 128);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(104, 29);
			this.buttonNext.TabIndex = 6;
			this.buttonNext.Text = "Next >";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonPreview
			// 
			this.buttonPreview.Location = new System.Drawing.Point(68, 165);
			this.buttonPreview.Name = "buttonPreview";
			this.buttonPreview.Size = new System.Drawing.Size(104, 29);
			this.buttonPreview.TabIndex = 7;
			this.buttonPreview.Text = "Preview";
			this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
			// 
			// PrintCaseInsertsPanel
			// 
			this.Name = "PrintCaseInsertsPanel";
			this.Size = new System.Drawing.Size(552, 416);
			this.VisibleChanged += new System.EventHandler(this.PrintCaseInsertsPanel_VisibleChanged);
			this.menuPanel.ResumeLayout(false);
			this.workPanel.ResumeLayout(false);

		}


		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			// Regular is tested first and slim second, so DVD is the fallback; it also covers the
			// case where no radio button is checked, and DVD starts checked from
			// InitializeComponent.
			if( radioRegular.Checked )
			{
				PrintLabelsPanel.OpenPrintItem("insert", false);
			}
			else if( radioSlim.Checked )
			{
				PrintLabelsPanel.OpenPrintItem("slimline", false);
			}
			else
			{
				PrintLabelsPanel.OpenPrintItem("dvd", false);
			}
		}

		private void pictureRegular_Click(object sender, System.EventArgs e)
		{
			radioRegular.Checked = true;
		}

		private void pictureDVD_Click(object sender, System.EventArgs e)
		{
			radioDVD.Checked = true;
		}

		private void pictureSlim_Click(object sender, System.EventArgs e)
		{
			radioSlim.Checked = true;	
		}

		private void buttonPreview_Click(object sender, System.EventArgs e)
		{
			// Chooses the key the same way as buttonNext_Click, but passes true as the second
			// argument where the Print button passes false.
			if( radioRegular.Checked )
			{
				PrintLabelsPanel.OpenPrintItem("insert", true);
			}
			else if( radioSlim.Checked )
			{
				PrintLabelsPanel.OpenPrintItem("slimline", true);
			}
			else
			{
				PrintLabelsPanel.OpenPrintItem("dvd", true);
			}
		}

		private void PrintCaseInsertsPanel_VisibleChanged(object sender, System.EventArgs e)
		{
			//match colors with image
			Color backgroundColor = Color.FromArgb( 148, 162, 181 );
			
			// VisibleChanged fires on both showing and hiding, so these colours are applied again
			// on every change rather than once.
			titlePanel.BackColor = backgroundColor;
			titleLabel.BackColor = backgroundColor;
			titleLabel.ForeColor = Color.White;
		}
	}
}
