using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Asks what to do with a picture to recover whose file is already there; shows both pictures.
	/// </summary>
	public class RecoveryWarning : System.Windows.Forms.Form
	{
		public enum DlgResult
		{
			REPLACE,
			REPLACEALL,
			SKIP,
			LIMITEDRECOVERY,
			SAVEAS,
			CANCEL
		};

		/// <summary>The last answer; REPLACEALL and LIMITEDRECOVERY hold for the files that follow.</summary>
		public DlgResult dlgResult = DlgResult.REPLACE;
		private string fileName = null;
		private string currentImage, recoveryImage;

		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Label labelCurrent;
		private System.Windows.Forms.Label labelRecovery;
		private System.Windows.Forms.PictureBox pictureCurrent;
		private System.Windows.Forms.PictureBox pictureRecovery;
		private System.Windows.Forms.Button buttonReplace;
		private System.Windows.Forms.Button buttonReplaceAll;
		private System.Windows.Forms.Button buttonSkip;
		private System.Windows.Forms.Button buttonSaveAs;
		private System.Windows.Forms.Button buttonCancel;

		public RecoveryWarning()
		{
			InitializeComponent();
		}

		/// <summary>The file that is already there.</summary>
		public string CurrentImage
		{
			get { return currentImage; }
			set
			{
				currentImage = value;
				// The Tag holds the format string with {0}, so Text is rebuilt on every set.
				labelMessage.Text = String.Format(labelMessage.Tag as string, value);
				pictureCurrent.Image = LoadImage(value);
			}
		}

		/// <summary>The picture on the backup disc.</summary>
		public string RecoveryImage
		{
			get { return recoveryImage; }
			set { recoveryImage = value; pictureRecovery.Image = LoadImage(value); }
		}

		/// <summary>The file name chosen with Save As.</summary>
		public string FileName
		{
			get { return fileName; }
		}

		public DlgResult ShowDlg()
		{
			// Resetting to CANCEL makes closing from the title bar count as cancel. It also
			// replaces an earlier REPLACEALL, so callers must keep that answer themselves.
			dlgResult = DlgResult.CANCEL;
			ShowDialog();
			return dlgResult;
		}

		private static Image LoadImage(string path)
		{
			try
			{
				// Copying into a new Bitmap lets the source be disposed, so the file is not left
				// locked. An unreadable file gives null and an empty box.
				using (Image img = Image.FromFile(path))
					return new Bitmap(img);
			}
			catch (Exception)
			{
				return null;
			}
		}

		private void button_Click(object sender, System.EventArgs e)
		{
			// Each button's Tag holds its DlgResult.
			DlgResult result = (DlgResult) ((Button) sender).Tag;
			if (result == DlgResult.SAVEAS)
				using (SaveFileDialog dlg = new SaveFileDialog())
				{
					dlg.InitialDirectory = Path.GetDirectoryName(currentImage);
					dlg.FileName = Path.GetFileName(currentImage);
					// Cancelling Save As leaves this dialog open so the user can choose again.
					if (dlg.ShowDialog(this) != DialogResult.OK)
						return;
					fileName = dlg.FileName;
				}
			dlgResult = result;
			Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelMessage = new System.Windows.Forms.Label();
			this.labelCurrent = new System.Windows.Forms.Label();
			this.labelRecovery = new System.Windows.Forms.Label();
			this.pictureCurrent = new System.Windows.Forms.PictureBox();
			this.pictureRecovery = new System.Windows.Forms.PictureBox();
			this.buttonReplace = new System.Windows.Forms.Button();
			this.buttonReplaceAll = new System.Windows.Forms.Button();
			this.buttonSkip = new System.Windows.Forms.Button();
			this.buttonSaveAs = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMessage.Location = new System.Drawing.Point(8, 8);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(496, 40);
			this.labelMessage.TabIndex = 0;
			this.labelMessage.Tag = "\"{0}\" already exists. Replace it with the picture from the backup disc?";
			// 
			// labelCurrent
			// 
			this.labelCurrent.Location = new System.Drawing.Point(8, 56);
			this.labelCurrent.Name = "labelCurrent";
			this.labelCurrent.Size = new System.Drawing.Size(240, 16);
			this.labelCurrent.TabIndex = 1;
			this.labelCurrent.Text = "Picture on your computer";
			// 
			// labelRecovery
			// 
			this.labelRecovery.Location = new System.Drawing.Point(264, 56);
			this.labelRecovery.Name = "labelRecovery";
			this.labelRecovery.Size = new System.Drawing.Size(240, 16);
			this.labelRecovery.TabIndex = 2;
			this.labelRecovery.Text = "Picture on the backup disc";
			// 
			// pictureCurrent
			// 
			this.pictureCurrent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureCurrent.Location = new System.Drawing.Point(8, 76);
			this.pictureCurrent.Name = "pictureCurrent";
			this.pictureCurrent.Size = new System.Drawing.Size(240, 180);
			this.pictureCurrent.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureCurrent.TabStop = false;
			// 
			// pictureRecovery
			// 
			this.pictureRecovery.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureRecovery.Location = new System.Drawing.Point(264, 76);
			this.pictureRecovery.Name = "pictureRecovery";
			this.pictureRecovery.Size = new System.Drawing.Size(240, 180);
			this.pictureRecovery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureRecovery.TabStop = false;
			// 
			// buttonReplace
			// 
			this.buttonReplace.Location = new System.Drawing.Point(8, 268);
			this.buttonReplace.Name = "buttonReplace";
			this.buttonReplace.Size = new System.Drawing.Size(92, 26);
			this.buttonReplace.TabIndex = 3;
			this.buttonReplace.Tag = DlgResult.REPLACE;
			this.buttonReplace.Text = "Replace";
			this.buttonReplace.Click += new System.EventHandler(this.button_Click);
			// 
			// buttonReplaceAll
			// 
			this.buttonReplaceAll.Location = new System.Drawing.Point(108, 268);
			this.buttonReplaceAll.Name = "buttonReplaceAll";
			this.buttonReplaceAll.Size = new System.Drawing.Size(92, 26);
			this.buttonReplaceAll.TabIndex = 4;
			this.buttonReplaceAll.Tag = DlgResult.REPLACEALL;
			this.buttonReplaceAll.Text = "Replace All";
			this.buttonReplaceAll.Click += new System.EventHandler(this.button_Click);
			// 
			// buttonSkip
			// 
			this.buttonSkip.Location = new System.Drawing.Point(208, 268);
			this.buttonSkip.Name = "buttonSkip";
			this.buttonSkip.Size = new System.Drawing.Size(92, 26);
			this.buttonSkip.TabIndex = 5;
			this.buttonSkip.Tag = DlgResult.SKIP;
			this.buttonSkip.Text = "Skip";
			this.buttonSkip.Click += new System.EventHandler(this.button_Click);
			// 
			// buttonSaveAs
			// 
			this.buttonSaveAs.Location = new System.Drawing.Point(308, 268);
			this.buttonSaveAs.Name = "buttonSaveAs";
			this.buttonSaveAs.Size = new System.Drawing.Size(92, 26);
			this.buttonSaveAs.TabIndex = 6;
			this.buttonSaveAs.Tag = DlgResult.SAVEAS;
			this.buttonSaveAs.Text = "Save As...";
			this.buttonSaveAs.Click += new System.EventHandler(this.button_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(412, 268);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(92, 26);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Tag = DlgResult.CANCEL;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.button_Click);
			// 
			// RecoveryWarning
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(512, 304);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSaveAs);
			this.Controls.Add(this.buttonSkip);
			this.Controls.Add(this.buttonReplaceAll);
			this.Controls.Add(this.buttonReplace);
			this.Controls.Add(this.pictureRecovery);
			this.Controls.Add(this.pictureCurrent);
			this.Controls.Add(this.labelRecovery);
			this.Controls.Add(this.labelCurrent);
			this.Controls.Add(this.labelMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecoveryWarning";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "The file already exists";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
