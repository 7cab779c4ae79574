using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	public partial class AutoplayDisabler : System.Windows.Forms.Form
	{
		private AxQCALib.AxQCA AutoplayController;
		private System.Windows.Forms.PictureBox pictureBox1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( AutoplayDisabler ) );
			this.AutoplayController = new AxQCALib.AxQCA();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.AutoplayController)).BeginInit();
			this.SuspendLayout();
			// 
			// AutoplayController
			// 
			this.AutoplayController.Enabled = true;
			this.AutoplayController.Location = new System.Drawing.Point(184, 280);
			this.AutoplayController.Name = "AutoplayController";
			this.AutoplayController.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("AutoplayController.OcxState")));
			this.AutoplayController.Size = new System.Drawing.Size(16, 24);
			this.AutoplayController.TabIndex = 0;
			this.AutoplayController.Visible = false;
			this.AutoplayController.AutoPlayEvent += new AxQCALib._DQCAEvents_AutoPlayEventEventHandler(this.AutoplayController_AutoPlayEvent);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(312, 308);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			// 
			// AutoplayDisabler
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(312, 308);
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.AutoplayController);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoplayDisabler";
			this.Opacity = 0.75;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "AutoplayDisabler";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.AutoplayController)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
