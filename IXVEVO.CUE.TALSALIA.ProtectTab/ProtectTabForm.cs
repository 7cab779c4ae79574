/*
 * Builds a tab with a left-hand menu of header labels, icons and bulleted links for backing up,
 * restoring and freeing space, and a work area that shows one task panel at a time. A host calls
 * xActivate, which rate-limits calls to Activate. Activate stores the host panels, fills the
 * shared panels list, moves the base panels into the host and applies the skin. It then starts a
 * one-shot timer, whose tick acts on a lone marker image in the tray and starts the vault refresh.
 * Clicks go through SetSelectedLabelColor, then a Show method that sets TrayOpen and calls
 * ShowPanel. Hover handlers recolour labels and swap header icons from a lazily built cache.
 */
using System;
using System.IO;
using System.Resources;

using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

using IXVEVO.CUE.TALSALIA.Utilities;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.Gallery.Interfaces;
using IXVEVO.CUE.Gallery.Framework;
using IXVEVO.CUE.Gallery.TabFormBase;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.TALSALIA.Localization;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	public class ProtectTabForm : IXVEVO.CUE.Gallery.TabFormBase.TabFormBase, IXVEVO.CUE.Gallery.Interfaces.IGalleryComponent,  ISkinnable
	{
		/// <summary>
		/// The label last clicked. Activate sets it back to null, so no label shows the selected
		/// colour until the next click. SetDefaultLabelColors and UnHighliteLabel read it.
		/// </summary>
		System.Windows.Forms.Label selectedLabel;

		/// <summary>
		/// Fills each menu label from the shared string table, then raises rows whose text fits on
		/// one line. The constructor calls it once, after InitializeComponent, because it reads the
		/// designer's fonts and positions. If any step throws, the error is traced and the
		/// remaining text and moves in the block are skipped.
		/// </summary>
		void LoadText()
		{
			try
			{
				int width = 0;

				labelSummary.Text = gstr["pt.tab summary"];
				labelBackup.Text = gstr["pt.backup"];
				labelBackupMyImagesToCD.Text = gstr["B&R tasks.Command (user task).Left side.3"];
				labelPrintCDLabels.Text = gstr["B&R tasks.Command (user task).Left side.49"];
				labelPrintCDCaseInserts.Text = gstr["B&R tasks.Command (user task).Left side.7"];
				labelPrintCDIndexSheets.Text = gstr["B&R tasks.Command (user task).Left side.9"];
				labelRestore.Text = gstr["recover"];
				labelRestoreFromBackupCD.Text = gstr["B&R tasks.Command (user task).Left side.13"];
				labelRevertToOriginalImage.Text = gstr["pt.restore original title"];
				labelRestoreDeletedImages.Text = gstr["pt.restore deleted title"];
				labelRevert.Text = gstr["pt.free up space title"];
				labelDeleteOriginalImage.Text = gstr["pt.delete originals title"];
				labelHelp.Text = gstr["bk.helpbtn"];

				// A width under 150 is taken to mean the text fits on one line of its
				// 28-pixel-high label. The labels and bullets below it then move up 15 pixels to
				// close the gap. These moves are relative to the current positions, so running
				// this twice shifts everything again.
				width = GetTextWidth( labelBackupMyImagesToCD.Text, labelBackupMyImagesToCD.Font );
				bool bumpedDown = false;
				// GetTextWidth already includes 2 pixels of padding. For example, a line measured
				// at 120.0 returns 122, which is under 150, so the two rows below move up.
				if( width < 150 )
				{
					labelPrintCDLabels.Location = new Point( labelPrintCDLabels.Location.X, labelPrintCDLabels.Location.Y - 15 );
					bullet2.Location  = new Point( bullet2.Location.X, bullet2.Location.Y - 15 );

					labelPrintCDCaseInserts.Location = new Point( labelPrintCDCaseInserts.Location.X, labelPrintCDCaseInserts.Location.Y - 15 );
					bullet3.Location  = new Point( bullet3.Location.X, bullet3.Location.Y - 15 );
					bumpedDown = true;
				}

				
				width = GetTextWidth( labelPrintCDCaseInserts.Text, labelPrintCDCaseInserts.Font );
				// The index-sheet row moves by the sum of the rises above it. If both the backup
				// and case-insert texts are short, it rises 30. If only one of them is short, it
				// rises 15.
				if( width < 150 || bumpedDown)
				{
					int offset = 15;
					if( bumpedDown && width < 150 )
						offset = 30;

					labelPrintCDIndexSheets.Location = new Point( labelPrintCDIndexSheets.Location.X, labelPrintCDIndexSheets.Location.Y - offset );
					bullet4.Location  = new Point( bullet4.Location.X, bullet4.Location.Y - offset );
				}


				// The restore group uses the same 150-pixel test. Only the two rows under "restore
				// from backup CD" can rise. The delete-originals label and bullet8 under the
				// free-space header keep their designer positions.
				width = GetTextWidth( labelRestoreFromBackupCD.Text, labelRestoreFromBackupCD.Font );
				if( width < 150 )
				{
					labelRevertToOriginalImage.Location = new Point( labelRevertToOriginalImage.Location.X, labelRevertToOriginalImage.Location.Y - 15 );
					bullet6.Location  = new Point( bullet6.Location.X, bullet6.Location.Y - 15 );

					labelRestoreDeletedImages.Location = new Point( labelRestoreDeletedImages.Location.X, labelRestoreDeletedImages.Location.Y - 15 );
					bullet7.Location  = new Point( bullet7.Location.X, bullet7.Location.Y - 15 );
				}
			}
			catch
			{
				Trace( "Error setting some text." );
			}

			try
			{
			}
			catch
			{
				Trace( "Can't set the silly help button text." );
			}
		}

		
		
		
		/// <summary>
		/// Requires that the font be set before being called
		/// </summary>
		public int GetTextWidth( string text, Font font )
		{
			// Returns the width in pixels of the widest line, measured with this form's Graphics
			// and the given font. For "ab\ncdef", if "ab" measures 14.3 and "cdef" 30.6, the
			// widths become 16 and 33 after padding and rounding, and 33 is returned.
			System.Drawing.Graphics g = this.CreateGraphics();
			int width = 0;
			int indexInText = 0;
			int lengthToProcess;
			int textLength;
			int lineBreaksFound = 0;
			string subText;
			bool doneAnalyzingText = false;

			// A null or empty text returns 0 before anything is measured.
			if( text != null &&
				text != String.Empty )
			{
				lengthToProcess = text.Length;
				textLength = lengthToProcess;
			}
			else
				return 0;

			
			while( !doneAnalyzingText )
			{
				int indexOfCarriageReturn = 0;

				indexOfCarriageReturn = -1;

				if( lineBreaksFound <= 1 )
					indexOfCarriageReturn = text.IndexOf('\n', indexInText);
				else
					indexOfCarriageReturn = -1;

				if( indexOfCarriageReturn != -1 )
				{
					// Each line break found counts toward lineBreaksFound, and the search stops once it
					// reaches 2. So only the first two line breaks split the text: "a\nb\nc\nd" is
					// measured as "a", "b" and "c\nd".
					lengthToProcess = indexOfCarriageReturn - indexInText;
					subText = text.Substring( indexInText, lengthToProcess  );
					// The search resumes just past the '\n'. In "\r\n" text, the '\r' stays at the
					// end of the piece before it and is measured with that piece.
					indexInText = indexOfCarriageReturn + 1;
					lineBreaksFound++;
				}
				else
				{
					//no more carriage returns in the rest of the text-analyze the rest
					doneAnalyzingText = true;
					lengthToProcess = textLength - indexInText;
					subText = text.Substring( indexInText, lengthToProcess  );
				}

				SizeF textSize = g.MeasureString(subText, font);
				// Two pixels are added before rounding. Convert.ToInt32 rounds to the nearest
				// integer, so 97.4 + 2 = 99.4 gives 99.
				textSize.Width += 2;
				int tempWidth = Convert.ToInt32( textSize.Width );

				// Only the widest piece is kept. The number of lines does not affect the result.
				if( width < tempWidth )
					width = tempWidth;
			}

			return width;
		}



		/// <summary>
		/// Loads an image file into the given box by path, not from the resource file.
		/// </summary>
		void SafeLoadImage(PictureBox pictureBox, string filename)
		{
			try{
				// Passing true makes the image use its embedded colour management. If loading
				// fails, the error is traced and the box keeps its current image.
				pictureBox.Image = Image.FromFile(filename, true);
			}
			catch (Exception e)
			{
				Trace( "Failed to load image {0} for {1}: {2}", filename, pictureBox.Name, e.ToString());
			}
		}

        private System.Windows.Forms.Label labelSummary;
        private System.Windows.Forms.Label labelBackupMyImagesToCD;
        private System.Windows.Forms.Label labelPrintCDLabels;
        private System.Windows.Forms.Label labelPrintCDCaseInserts;
        private System.Windows.Forms.Label labelPrintCDIndexSheets;
        private System.Windows.Forms.Label labelRestoreFromBackupCD;
        private System.Windows.Forms.Label labelRevertToOriginalImage;
        private System.Windows.Forms.Label labelDeleteOriginalImage;
        private System.Windows.Forms.Label labelRestore;
        private System.Windows.Forms.Label labelRevert;
        private System.Windows.Forms.PictureBox pictureBoxRestore;
        private System.Windows.Forms.PictureBox pictureBoxRevert;
        private System.Windows.Forms.Label labelRestoreDeletedImages;
        /// <summary>
        /// These eight work-area panels are the ones AddPanels puts in the panels list. ShowPanel
        /// can only switch among listed panels.
        /// </summary>
        private RestoreSummaryPanel restoreSummaryPanel1;
		private RevertPanel revertPanel1;
        /// <summary>
        /// Visible only while a vault refresh runs. timerVaultRefresh_Tick updates its tooltip text
        /// with the percentage done.
        /// </summary>
        private System.Windows.Forms.NotifyIcon notifyIconVaultRefresh;
        /// <summary>
        /// Ticks every 1000 ms once StartAssetVaultRefresh enables it, and stops when the vault
        /// reports it has finished.
        /// </summary>
        private System.Windows.Forms.Timer timerVaultRefresh;
        /// <summary>
        /// Fires 500 ms after Activate enables it. Its tick turns it off at once, so it fires once
        /// per activation.
        /// </summary>
        private System.Windows.Forms.Timer timerActivateOneShot;
		/// <summary>
		/// Set by SetTray. When it is null, TrayOpen does nothing and the tick skips the
		/// marker-image checks.
		/// </summary>
		public IXVEVO.CUE.Gallery.Framework.Tray.ItemTray _tray = null;
        /// <summary>
        /// Activate stores the host panels here and DeActivate removes the base panels from them.
        /// If DeActivate runs before any Activate, these are null, and the resulting exception is
        /// caught and traced.
        /// </summary>
        private System.Windows.Forms.Panel _parentControlArea = null;
		private System.Windows.Forms.Panel _parentWorkArea = null;
		private IXVEVO.CUE.Gallery.Interfaces.IGalleryFramework _framework = null;
		private string _args;
		private GallerySkin _skin = null;
        private System.Windows.Forms.Label workAreaLabel;
		/// <summary>
		/// Holds the last non-null skin passed to Activate.
		/// </summary>
		private GallerySkin gallerySkin;
		private RestoreOriginalPanel restoreOriginalPanel1;
		private BackupProgressPanel backupProgressPanel1;
		private System.Windows.Forms.Label labelBackup;
		private System.Windows.Forms.PictureBox pictureBoxBackupIcon;
        private System.Windows.Forms.Label labelHelp;
        private System.Windows.Forms.ImageList imageListBackup;
		private System.Windows.Forms.ImageList imageListRestore;
		private System.Windows.Forms.ImageList imageListRevert;
		private PrintLabelsPanel printLabelsPanel1;
		private PrintCaseInsertsPanel printCaseInsertsPanel1;
		private PrintIndexSheetsPanel printIndexSheetsPanel1;
		private SummaryPanel summaryPanel1;
        private System.Windows.Forms.PictureBox bullet1;
		private System.Windows.Forms.PictureBox bullet2;
		private System.Windows.Forms.PictureBox bullet3;
		private System.Windows.Forms.PictureBox bullet4;
		private System.Windows.Forms.PictureBox bullet5;
		private System.Windows.Forms.PictureBox bullet6;
		private System.Windows.Forms.PictureBox bullet7;
		private System.Windows.Forms.PictureBox bullet8;
		private System.Windows.Forms.PictureBox pictureBoxSummary;
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// The time of the last call xActivate accepted. The 1999 start value makes the first call
		/// pass the 5-second test.
		/// </summary>
		private DateTime lastActivated = new DateTime(1999,12,31);
		private TimeSpan minActivationFrequency = new TimeSpan(0, 0, 5 ); //5 seconds
		/// <summary>
		/// Created in the constructor. The tick turns CD autoplay off through it, and DeActivate
		/// turns it back on.
		/// </summary>
		AutoplayDisabler autoplayDisabler = null;
		/// <summary>
		/// Left false, which turns off the extra traces and the colour reload on every hover.
		/// </summary>
		private bool debugging = false;
        private IXVEVO.CUE.TALSALIA.Localization.GString gstr;
		/// <summary>
		/// These three colours are filled by GetTextColors, which SetDefaultLabelColors calls. Each
		/// colour comes from its own setting, with the defaults given there.
		/// </summary>
		private Color textHighlightColor;
		private Color textForeColor;
		private Color textSelectedColor;
		private int lastTick;
		/// <summary>
		/// Holds the work-area panels that ShowPanel switches between. AddPanels fills it once.
		/// </summary>
		private ArrayList panels = new ArrayList();

		/// <summary>
		/// The string table must be set before LoadText, and LoadText must follow
		/// InitializeComponent because it reads and moves the controls the designer creates.
		/// </summary>
		public ProtectTabForm()
		{
			gstr = GString.Instance;
			InitializeComponent();
			autoplayDisabler = new AutoplayDisabler();
			LoadText();
		}

        #region required designer code
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container owns both timers, the notify icon and the three image
			// lists.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
        /// <summary>
        /// Creates the menu controls and the work-area panels and loads their images from this
        /// form's resource file. Every header label, header icon and link label is wired to
        /// HighliteLabel and UnHighliteLabel. Each header icon shares its label's Click handler.
        /// The groups start at y = 4 (summary), 58 (backup), 200 (restore) and 314 (free space),
        /// and LoadText later adjusts the links under them.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProtectTabForm));
			this.workAreaLabel = new System.Windows.Forms.Label();
			this.labelSummary = new System.Windows.Forms.Label();
			this.labelBackupMyImagesToCD = new System.Windows.Forms.Label();
			this.labelPrintCDLabels = new System.Windows.Forms.Label();
			this.labelPrintCDCaseInserts = new System.Windows.Forms.Label();
			this.labelPrintCDIndexSheets = new System.Windows.Forms.Label();
			this.pictureBoxBackupIcon = new System.Windows.Forms.PictureBox();
			this.labelRestore = new System.Windows.Forms.Label();
			this.pictureBoxRestore = new System.Windows.Forms.PictureBox();
			this.labelRestoreFromBackupCD = new System.Windows.Forms.Label();
			this.labelRevertToOriginalImage = new System.Windows.Forms.Label();
			this.labelRevert = new System.Windows.Forms.Label();
			this.pictureBoxRevert = new System.Windows.Forms.PictureBox();
			this.labelDeleteOriginalImage = new System.Windows.Forms.Label();
			this.labelRestoreDeletedImages = new System.Windows.Forms.Label();
			this.restoreSummaryPanel1 = new RestoreSummaryPanel();
			this.revertPanel1 = new RevertPanel();
			this.notifyIconVaultRefresh = new System.Windows.Forms.NotifyIcon(this.components);
			this.timerVaultRefresh = new System.Windows.Forms.Timer(this.components);
			this.timerActivateOneShot = new System.Windows.Forms.Timer(this.components);
			this.backupProgressPanel1 = new BackupProgressPanel();
			this.restoreOriginalPanel1 = new RestoreOriginalPanel();
			this.labelBackup = new System.Windows.Forms.Label();
			this.labelHelp = new System.Windows.Forms.Label();
			this.imageListBackup = new System.Windows.Forms.ImageList(this.components);
			this.imageListRestore = new System.Windows.Forms.ImageList(this.components);
			this.imageListRevert = new System.Windows.Forms.ImageList(this.components);
			this.printLabelsPanel1 = new PrintLabelsPanel();
			this.printCaseInsertsPanel1 = new PrintCaseInsertsPanel();
			this.printIndexSheetsPanel1 = new PrintIndexSheetsPanel();
			this.summaryPanel1 = new SummaryPanel();
			this.bullet1 = new System.Windows.Forms.PictureBox();
			this.bullet2 = new System.Windows.Forms.PictureBox();
			this.bullet3 = new System.Windows.Forms.PictureBox();
			this.bullet4 = new System.Windows.Forms.PictureBox();
			this.bullet5 = new System.Windows.Forms.PictureBox();
			this.bullet6 = new System.Windows.Forms.PictureBox();
			this.bullet7 = new System.Windows.Forms.PictureBox();
			this.bullet8 = new System.Windows.Forms.PictureBox();
			this.pictureBoxSummary = new System.Windows.Forms.PictureBox();
			this._BaseWorkareaPanel.SuspendLayout();
			this._BaseOtherControlArea.SuspendLayout();
			// 
			// _BaseControlPanel
			// 
			this._BaseControlPanel.Name = "_BaseControlPanel";
			this._BaseControlPanel.Size = new System.Drawing.Size(224, 518);
			// 
			// _BaseMainSplitter
			// 
			this._BaseMainSplitter.Location = new System.Drawing.Point(224, 0);
			this._BaseMainSplitter.Name = "_BaseMainSplitter";
			this._BaseMainSplitter.Size = new System.Drawing.Size(3, 518);
			// 
			// _BaseWorkareaPanel
			// 
			this._BaseWorkareaPanel.Controls.Add(this.summaryPanel1);
			this._BaseWorkareaPanel.Controls.Add(this.printIndexSheetsPanel1);
			this._BaseWorkareaPanel.Controls.Add(this.printCaseInsertsPanel1);
			this._BaseWorkareaPanel.Controls.Add(this.printLabelsPanel1);
			this._BaseWorkareaPanel.Controls.Add(this.restoreOriginalPanel1);
			this._BaseWorkareaPanel.Controls.Add(this.backupProgressPanel1);
			this._BaseWorkareaPanel.Controls.Add(this.revertPanel1);
			this._BaseWorkareaPanel.Controls.Add(this.restoreSummaryPanel1);
			this._BaseWorkareaPanel.Controls.Add(this.workAreaLabel);
			this._BaseWorkareaPanel.Location = new System.Drawing.Point(227, 0);
			this._BaseWorkareaPanel.Name = "_BaseWorkareaPanel";
			this._BaseWorkareaPanel.Size = new System.Drawing.Size(465, 518);
			this._BaseWorkareaPanel.TabIndex = 1;
			this._BaseWorkareaPanel.Paint += new System.Windows.Forms.PaintEventHandler(this._BaseWorkareaPanel_Paint);
			// 
			// _BaseHelpbuttonWithMenu
			// 
			this._BaseHelpbuttonWithMenu.Location = new System.Drawing.Point(13, 486);
			this._BaseHelpbuttonWithMenu.Name = "_BaseHelpbuttonWithMenu";
			this._BaseHelpbuttonWithMenu.Size = new System.Drawing.Size(203, 32);
			this._BaseHelpbuttonWithMenu.Click += new System.EventHandler(this._BaseHelpbuttonWithMenu_Click);
			// 
			// _BasePrintbuttonWithMenu
			// 
			this._BasePrintbuttonWithMenu.Name = "_BasePrintbuttonWithMenu";
			this._BasePrintbuttonWithMenu.Size = new System.Drawing.Size(203, 38);
			// 
			// _BaseOtherControlArea
			// 
			this._BaseOtherControlArea.AutoScroll = true;
			this._BaseOtherControlArea.Controls.Add(this.bullet8);
			this._BaseOtherControlArea.Controls.Add(this.bullet7);
			this._BaseOtherControlArea.Controls.Add(this.bullet6);
			this._BaseOtherControlArea.Controls.Add(this.bullet5);
			this._BaseOtherControlArea.Controls.Add(this.bullet4);
			this._BaseOtherControlArea.Controls.Add(this.bullet3);
			this._BaseOtherControlArea.Controls.Add(this.bullet2);
			this._BaseOtherControlArea.Controls.Add(this.labelSummary);
			this._BaseOtherControlArea.Controls.Add(this.labelHelp);
			this._BaseOtherControlArea.Controls.Add(this.labelBackup);
			this._BaseOtherControlArea.Controls.Add(this.labelRestoreDeletedImages);
			this._BaseOtherControlArea.Controls.Add(this.labelDeleteOriginalImage);
			this._BaseOtherControlArea.Controls.Add(this.labelRevertToOriginalImage);
			this._BaseOtherControlArea.Controls.Add(this.labelRestoreFromBackupCD);
			this._BaseOtherControlArea.Controls.Add(this.labelPrintCDIndexSheets);
			this._BaseOtherControlArea.Controls.Add(this.labelPrintCDCaseInserts);
			this._BaseOtherControlArea.Controls.Add(this.labelPrintCDLabels);
			this._BaseOtherControlArea.Controls.Add(this.labelBackupMyImagesToCD);
			this._BaseOtherControlArea.Controls.Add(this.pictureBoxBackupIcon);
			this._BaseOtherControlArea.Controls.Add(this.labelRestore);
			this._BaseOtherControlArea.Controls.Add(this.pictureBoxRestore);
			this._BaseOtherControlArea.Controls.Add(this.labelRevert);
			this._BaseOtherControlArea.Controls.Add(this.pictureBoxRevert);
			this._BaseOtherControlArea.Controls.Add(this.bullet1);
			this._BaseOtherControlArea.Controls.Add(this.pictureBoxSummary);
			this._BaseOtherControlArea.Location = new System.Drawing.Point(0, 51);
			this._BaseOtherControlArea.Name = "_BaseOtherControlArea";
			this._BaseOtherControlArea.Size = new System.Drawing.Size(325, 342);
			this._BaseOtherControlArea.Paint += new System.Windows.Forms.PaintEventHandler(this._BaseOtherControlArea_Paint);
			// 
			// workAreaLabel
			// 
			this.workAreaLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.workAreaLabel.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.workAreaLabel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.workAreaLabel.Location = new System.Drawing.Point(7, 7);
			this.workAreaLabel.Name = "workAreaLabel";
			this.workAreaLabel.Size = new System.Drawing.Size(516, 33);
			this.workAreaLabel.TabIndex = 0;
			this.workAreaLabel.Text = "Backup && Restore Your Pictures";
			this.workAreaLabel.Visible = false;
			// 
			// labelSummary
			// 
			this.labelSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelSummary.BackColor = System.Drawing.Color.LightSteelBlue;
			this.labelSummary.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSummary.Location = new System.Drawing.Point(48, 4);
			this.labelSummary.Name = "labelSummary";
			this.labelSummary.Size = new System.Drawing.Size(170, 34);
			this.labelSummary.TabIndex = 1;
			this.labelSummary.Text = "Summary";
			this.labelSummary.Click += new System.EventHandler(this.labelSummary_Click);
			this.labelSummary.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelSummary.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// labelBackupMyImagesToCD
			// 
			this.labelBackupMyImagesToCD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelBackupMyImagesToCD.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBackupMyImagesToCD.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelBackupMyImagesToCD.Location = new System.Drawing.Point(8, 92);
			this.labelBackupMyImagesToCD.Name = "labelBackupMyImagesToCD";
			this.labelBackupMyImagesToCD.Size = new System.Drawing.Size(208, 28);
			this.labelBackupMyImagesToCD.TabIndex = 11;
			this.labelBackupMyImagesToCD.Text = "Backup My Images to CD";
			this.labelBackupMyImagesToCD.Click += new System.EventHandler(this.labelBackup_Click);
			this.labelBackupMyImagesToCD.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelBackupMyImagesToCD.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// labelPrintCDLabels
			// 
			this.labelPrintCDLabels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelPrintCDLabels.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelPrintCDLabels.Location = new System.Drawing.Point(8, 124);
			this.labelPrintCDLabels.Name = "labelPrintCDLabels";
			this.labelPrintCDLabels.Size = new System.Drawing.Size(208, 14);
			this.labelPrintCDLabels.TabIndex = 12;
			this.labelPrintCDLabels.Text = "Print CD Labels";
			this.labelPrintCDLabels.Click += new System.EventHandler(this.labelPrintCDLabels_Click);
			this.labelPrintCDLabels.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelPrintCDLabels.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// labelPrintCDCaseInserts
			// 
			this.labelPrintCDCaseInserts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelPrintCDCaseInserts.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelPrintCDCaseInserts.Location = new System.Drawing.Point(8, 140);
			this.labelPrintCDCaseInserts.Name = "labelPrintCDCaseInserts";
			this.labelPrintCDCaseInserts.Size = new System.Drawing.Size(208, 28);
			this.labelPrintCDCaseInserts.TabIndex = 13;
			this.labelPrintCDCaseInserts.Text = "Print CD Case Inserts";
			this.labelPrintCDCaseInserts.Click += new System.EventHandler(this.labelPrintCDCaseInserts_Click);
			this.labelPrintCDCaseInserts.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelPrintCDCaseInserts.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// labelPrintCDIndexSheets
			// 
			this.labelPrintCDIndexSheets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelPrintCDIndexSheets.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelPrintCDIndexSheets.Location = new System.Drawing.Point(8, 172);
			this.labelPrintCDIndexSheets.Name = "labelPrintCDIndexSheets";
			this.labelPrintCDIndexSheets.Size = new System.Drawing.Size(208, 28);
			this.labelPrintCDIndexSheets.TabIndex = 14;
			this.labelPrintCDIndexSheets.Text = "Print CD Index Sheets";
			this.labelPrintCDIndexSheets.Click += new System.EventHandler(this.labelPrintCDIndexSheets_Click);
			this.labelPrintCDIndexSheets.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelPrintCDIndexSheets.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// pictureBoxBackupIcon
			// 
			this.pictureBoxBackupIcon.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pictureBoxBackupIcon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBackupIcon.Image")));
			this.pictureBoxBackupIcon.Location = new System.Drawing.Point(8, 58);
			this.pictureBoxBackupIcon.Name = "pictureBoxBackupIcon";
			this.pictureBoxBackupIcon.Size = new System.Drawing.Size(40, 34);
			this.pictureBoxBackupIcon.TabIndex = 1;
			this.pictureBoxBackupIcon.TabStop = false;
			this.pictureBoxBackupIcon.Click += new System.EventHandler(this.labelBackup_Click);
			this.pictureBoxBackupIcon.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.pictureBoxBackupIcon.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// labelRestore
			// 
			this.labelRestore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelRestore.BackColor = System.Drawing.Color.LightSteelBlue;
			this.labelRestore.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelRestore.Location = new System.Drawing.Point(48, 200);
			this.labelRestore.Name = "labelRestore";
			this.labelRestore.Size = new System.Drawing.Size(170, 34);
			this.labelRestore.TabIndex = 1;
			this.labelRestore.Text = "Restore";
			this.labelRestore.Click += new System.EventHandler(this.labelRestore_Click);
			this.labelRestore.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelRestore.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// pictureBoxRestore
			// 
			this.pictureBoxRestore.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pictureBoxRestore.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxRestore.Image")));
			this.pictureBoxRestore.Location = new System.Drawing.Point(8, 200);
			this.pictureBoxRestore.Name = "pictureBoxRestore";
			this.pictureBoxRestore.Size = new System.Drawing.Size(48, 34);
			this.pictureBoxRestore.TabIndex = 0;
			this.pictureBoxRestore.TabStop = false;
			this.pictureBoxRestore.Click += new System.EventHandler(this.labelRestore_Click);
			this.pictureBoxRestore.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.pictureBoxRestore.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// labelRestoreFromBackupCD
			// 
			this.labelRestoreFromBackupCD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelRestoreFromBackupCD.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelRestoreFromBackupCD.Location = new System.Drawing.Point(8, 234);
			this.labelRestoreFromBackupCD.Name = "labelRestoreFromBackupCD";
			this.labelRestoreFromBackupCD.Size = new System.Drawing.Size(208, 28);
			this.labelRestoreFromBackupCD.TabIndex = 17;
			this.labelRestoreFromBackupCD.Text = "Restore from Backup CD";
			this.labelRestoreFromBackupCD.Click += new System.EventHandler(this.labelRestore_Click);
			this.labelRestoreFromBackupCD.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelRestoreFromBackupCD.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// labelRevertToOriginalImage
			// 
			this.labelRevertToOriginalImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelRevertToOriginalImage.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelRevertToOriginalImage.Location = new System.Drawing.Point(8, 266);
			this.labelRevertToOriginalImage.Name = "labelRevertToOriginalImage";
			this.labelRevertToOriginalImage.Size = new System.Drawing.Size(208, 14);
			this.labelRevertToOriginalImage.TabIndex = 18;
			this.labelRevertToOriginalImage.Text = "Restore Original Image";
			this.labelRevertToOriginalImage.Click += new System.EventHandler(this.labelRevertToOriginalImage_Click);
			this.labelRevertToOriginalImage.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelRevertToOriginalImage.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// labelRevert
			// 
			this.labelRevert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelRevert.BackColor = System.Drawing.Color.LightSteelBlue;
			this.labelRevert.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelRevert.Location = new System.Drawing.Point(48, 314);
			this.labelRevert.Name = "labelRevert";
			this.labelRevert.Size = new System.Drawing.Size(170, 34);
			this.labelRevert.TabIndex = 1;
			this.labelRevert.Text = "Free Up Hard Drive Space";
			this.labelRevert.Click += new System.EventHandler(this.labelRevert_Click);
			this.labelRevert.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelRevert.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// pictureBoxRevert
			// 
			this.pictureBoxRevert.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pictureBoxRevert.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxRevert.Image")));
			this.pictureBoxRevert.Location = new System.Drawing.Point(8, 314);
			this.pictureBoxRevert.Name = "pictureBoxRevert";
			this.pictureBoxRevert.Size = new System.Drawing.Size(48, 34);
			this.pictureBoxRevert.TabIndex = 0;
			this.pictureBoxRevert.TabStop = false;
			this.pictureBoxRevert.Click += new System.EventHandler(this.labelRevert_Click);
			this.pictureBoxRevert.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.pictureBoxRevert.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// labelDeleteOriginalImage
			// 
			this.labelDeleteOriginalImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelDeleteOriginalImage.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDeleteOriginalImage.Location = new System.Drawing.Point(8, 352);
			this.labelDeleteOriginalImage.Name = "labelDeleteOriginalImage";
			this.labelDeleteOriginalImage.Size = new System.Drawing.Size(208, 14);
			this.labelDeleteOriginalImage.TabIndex = 20;
			this.labelDeleteOriginalImage.Text = "Delete Original Images";
			this.labelDeleteOriginalImage.Click += new System.EventHandler(this.labelDeleteOriginalImage_Click);
			this.labelDeleteOriginalImage.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelDeleteOriginalImage.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// labelRestoreDeletedImages
			// 
			this.labelRestoreDeletedImages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelRestoreDeletedImages.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelRestoreDeletedImages.Location = new System.Drawing.Point(8, 284);
			this.labelRestoreDeletedImages.Name = "labelRestoreDeletedImages";
			this.labelRestoreDeletedImages.Size = new System.Drawing.Size(208, 28);
			this.labelRestoreDeletedImages.TabIndex = 21;
			this.labelRestoreDeletedImages.Text = "Restore Deleted Images";
			this.labelRestoreDeletedImages.Click += new System.EventHandler(this.labelRestoreDeletedImages_Click);
			this.labelRestoreDeletedImages.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelRestoreDeletedImages.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// restoreSummaryPanel1
			// 
			this.restoreSummaryPanel1.Location = new System.Drawing.Point(184, 288);
			this.restoreSummaryPanel1.Name = "restoreSummaryPanel1";
			this.restoreSummaryPanel1.Size = new System.Drawing.Size(150, 70);
			this.restoreSummaryPanel1.TabIndex = 7;
			// 
			// revertPanel1
			// 
			this.revertPanel1.Location = new System.Drawing.Point(184, 136);
			this.revertPanel1.Name = "revertPanel1";
			this.revertPanel1.Size = new System.Drawing.Size(150, 70);
			this.revertPanel1.TabIndex = 8;
			// 
			// notifyIconVaultRefresh
			// 
            this.notifyIconVaultRefresh.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconVaultRefresh.Icon")));
			this.notifyIconVaultRefresh.Text = "Saving backup copies of original images to the vault";
			// 
			// timerVaultRefresh
			// 
			this.timerVaultRefresh.Interval = 1000;
			this.timerVaultRefresh.Tick += new System.EventHandler(this.timerVaultRefresh_Tick);
			// 
			// timerActivateOneShot
			// 
			this.timerActivateOneShot.Interval = 500;
			this.timerActivateOneShot.Tick += new System.EventHandler(this.timerActivateOneShot_Tick);
			// 
			// backupProgressPanel1
			// 
			this.backupProgressPanel1.Location = new System.Drawing.Point(184, 216);
			this.backupProgressPanel1.Name = "backupProgressPanel1";
			this.backupProgressPanel1.Size = new System.Drawing.Size(150, 70);
			this.backupProgressPanel1.TabIndex = 9;
			// 
			// restoreOriginalPanel1
			// 
			this.restoreOriginalPanel1.Location = new System.Drawing.Point(184, 48);
			this.restoreOriginalPanel1.Name = "restoreOriginalPanel1";
			this.restoreOriginalPanel1.RestoreDeleted = false;
			this.restoreOriginalPanel1.Size = new System.Drawing.Size(150, 70);
			this.restoreOriginalPanel1.TabIndex = 10;
			// 
			// labelBackup
			// 
			this.labelBackup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelBackup.BackColor = System.Drawing.Color.LightSteelBlue;
			this.labelBackup.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBackup.Location = new System.Drawing.Point(48, 58);
			this.labelBackup.Name = "labelBackup";
			this.labelBackup.Size = new System.Drawing.Size(170, 34);
			this.labelBackup.TabIndex = 22;
			this.labelBackup.Text = "Backup";
			this.labelBackup.Click += new System.EventHandler(this.labelBackup_Click);
			this.labelBackup.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelBackup.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// labelHelp
			// 
			this.labelHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelHelp.BackColor = System.Drawing.Color.Transparent;
			this.labelHelp.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelHelp.Location = new System.Drawing.Point(8, 382);
			this.labelHelp.Name = "labelHelp";
			this.labelHelp.Size = new System.Drawing.Size(208, 34);
			this.labelHelp.TabIndex = 24;
			this.labelHelp.Text = "Help!";
			this.labelHelp.Click += new System.EventHandler(this.labelHelp_Click);
			this.labelHelp.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.labelHelp.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// imageListBackup
			// 
			this.imageListBackup.ImageSize = new System.Drawing.Size(32, 32);
            this.imageListBackup.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBackup.ImageStream")));
			this.imageListBackup.TransparentColor = System.Drawing.Color.White;
			// 
			// imageListRestore
			// 
			this.imageListRestore.ImageSize = new System.Drawing.Size(32, 32);
            this.imageListRestore.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRestore.ImageStream")));
			this.imageListRestore.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// imageListRevert
			// 
			this.imageListRevert.ImageSize = new System.Drawing.Size(32, 32);
            this.imageListRevert.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRevert.ImageStream")));
			this.imageListRevert.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// printLabelsPanel1
			// 
			this.printLabelsPanel1.Location = new System.Drawing.Point(16, 128);
			this.printLabelsPanel1.Name = "printLabelsPanel1";
			this.printLabelsPanel1.Size = new System.Drawing.Size(150, 70);
			this.printLabelsPanel1.TabIndex = 11;
			// 
			// printCaseInsertsPanel1
			// 
			this.printCaseInsertsPanel1.Location = new System.Drawing.Point(16, 208);
			this.printCaseInsertsPanel1.Name = "printCaseInsertsPanel1";
			this.printCaseInsertsPanel1.Size = new System.Drawing.Size(150, 70);
			this.printCaseInsertsPanel1.TabIndex = 12;
			// 
			// printIndexSheetsPanel1
			// 
			this.printIndexSheetsPanel1.Location = new System.Drawing.Point(16, 288);
			this.printIndexSheetsPanel1.Name = "printIndexSheetsPanel1";
			this.printIndexSheetsPanel1.Size = new System.Drawing.Size(150, 70);
			this.printIndexSheetsPanel1.TabIndex = 13;
			// 
			// summaryPanel1
			// 
			this.summaryPanel1.Location = new System.Drawing.Point(16, 48);
			this.summaryPanel1.Name = "summaryPanel1";
			this.summaryPanel1.Size = new System.Drawing.Size(136, 64);
			this.summaryPanel1.TabIndex = 14;
			// 
			// bullet1
			// 
            this.bullet1.Image = ((System.Drawing.Image)(resources.GetObject("bullet1.Image")));
			this.bullet1.Location = new System.Drawing.Point(1, 96);
			this.bullet1.Name = "bullet1";
			this.bullet1.Size = new System.Drawing.Size(6, 6);
			this.bullet1.TabIndex = 15;
			this.bullet1.TabStop = false;
			// 
			// bullet2
			// 
            this.bullet2.Image = ((System.Drawing.Image)(resources.GetObject("bullet2.Image")));
			this.bullet2.Location = new System.Drawing.Point(1, 128);
			this.bullet2.Name = "bullet2";
			this.bullet2.Size = new System.Drawing.Size(6, 6);
			this.bullet2.TabIndex = 25;
			this.bullet2.TabStop = false;
			// 
			// bullet3
			// 
            this.bullet3.Image = ((System.Drawing.Image)(resources.GetObject("bullet3.Image")));
			this.bullet3.Location = new System.Drawing.Point(1, 145);
			this.bullet3.Name = "bullet3";
			this.bullet3.Size = new System.Drawing.Size(6, 6);
			this.bullet3.TabIndex = 26;
			this.bullet3.TabStop = false;
			// 
			// bullet4
			// 
            this.bullet4.Image = ((System.Drawing.Image)(resources.GetObject("bullet4.Image")));
			this.bullet4.Location = new System.Drawing.Point(1, 176);
			this.bullet4.Name = "bullet4";
			this.bullet4.Size = new System.Drawing.Size(6, 6);
			this.bullet4.TabIndex = 27;
			this.bullet4.TabStop = false;
			// 
			// bullet5
			// 
            this.bullet5.Image = ((System.Drawing.Image)(resources.GetObject("bullet5.Image")));
			this.bullet5.Location = new System.Drawing.Point(1, 238);
			this.bullet5.Name = "bullet5";
			this.bullet5.Size = new System.Drawing.Size(6, 6);
			this.bullet5.TabIndex = 28;
			this.bullet5.TabStop = false;
			// 
			// bullet6
			// 
            this.bullet6.Image = ((System.Drawing.Image)(resources.GetObject("bullet6.Image")));
			this.bullet6.Location = new System.Drawing.Point(1, 270);
			this.bullet6.Name = "bullet6";
			this.bullet6.Size = new System.Drawing.Size(6, 6);
			this.bullet6.TabIndex = 29;
			this.bullet6.TabStop = false;
			// 
			// bullet7
			// 
            this.bullet7.Image = ((System.Drawing.Image)(resources.GetObject("bullet7.Image")));
			this.bullet7.Location = new System.Drawing.Point(1, 288);
			this.bullet7.Name = "bullet7";
			this.bullet7.Size = new System.Drawing.Size(6, 6);
			this.bullet7.TabIndex = 30;
			this.bullet7.TabStop = false;
			// 
			// bullet8
			// 
            this.bullet8.Image = ((System.Drawing.Image)(resources.GetObject("bullet8.Image")));
			this.bullet8.Location = new System.Drawing.Point(1, 354);
			this.bullet8.Name = "bullet8";
			this.bullet8.Size = new System.Drawing.Size(6, 6);
			this.bullet8.TabIndex = 31;
			this.bullet8.TabStop = false;
			// 
			// pictureBoxSummary
			// 
			this.pictureBoxSummary.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pictureBoxSummary.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSummary.Image")));
			this.pictureBoxSummary.Location = new System.Drawing.Point(8, 4);
			this.pictureBoxSummary.Name = "pictureBoxSummary";
			this.pictureBoxSummary.Size = new System.Drawing.Size(40, 34);
			this.pictureBoxSummary.TabIndex = 4;
			this.pictureBoxSummary.TabStop = false;
			this.pictureBoxSummary.Click += new System.EventHandler(this.labelSummary_Click);
			this.pictureBoxSummary.MouseEnter += new System.EventHandler(this.HighliteLabel);
			this.pictureBoxSummary.MouseLeave += new System.EventHandler(this.UnHighliteLabel);
			// 
			// ProtectTabForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(692, 518);
			this.Name = "ProtectTabForm";
			this.PrintButtonVisible = true;
			this.Text = "Backup, Restore and Stuff";
			this.Load += new System.EventHandler(this.ProtectTabForm_Load);
			this._BaseWorkareaPanel.ResumeLayout(false);
			this._BaseOtherControlArea.ResumeLayout(false);

		}
        #endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Run as a program, the form gets no Activate call, so ProtectTabForm_Load fills the
			// panel list and starts the refresh.
			Application.Run(new ProtectTabForm());
		}

       
        public void xActivate(IGalleryFramework framework, System.Windows.Forms.Panel controlParent, System.Windows.Forms.Panel workAreaParent, string args, GallerySkin skin)
		{
			// Calls within 5 seconds of the last accepted one are dropped, not queued. The 1999
			// start value lets the first call through.
			TimeSpan timeSinceLastActivated = DateTime.Now - lastActivated;

			// For example, a call 3 seconds after the last accepted one is ignored, and a call 6
			// seconds after it goes through. The time is stamped before Activate runs, so an
			// Activate that fails still starts a new 5-second window.
			if( timeSinceLastActivated > minActivationFrequency )
			{
				lastActivated = DateTime.Now;
				this.Activate( framework,  controlParent,  workAreaParent,  args,  skin);
			}
		}


		#region Not in Use... Yet
		/// <summary>
		/// The host entry point. The steps run in order: store the host references, fill the panel
		/// list, prepare the backup panel, show the summary, move and size the base panels, apply
		/// the skin, reset the selection and start the one-shot timer. Any exception outside the
		/// inner try is traced, and the steps after it are skipped.
		/// </summary>
		public void Activate(IGalleryFramework framework, System.Windows.Forms.Panel controlParent, System.Windows.Forms.Panel workAreaParent, string args, GallerySkin skin)
		{
			try
			{
				_framework = framework;
				_parentControlArea  = controlParent;
				_parentWorkArea  = workAreaParent;
				_args = args;
				_skin = skin;

				// The panel list must be filled before any ShowPanel call. ShowPanel only walks
				// that list, so an empty list shows nothing.
				AddPanels();

				if( backupProgressPanel1 != null )
					backupProgressPanel1.Activate();

				ShowSummaryPanel();

				// The autoplay dialog is shown only when this environment variable equals "A"
				// exactly. Otherwise Activate does not show it.
				if( Environment.GetEnvironmentVariable("a.v.g.") == "A" )
					autoplayDisabler.Show();

				try
				{
					_framework.SetTitleBar(gstr["pt.tab title"]);
					// A WinForms control has only one parent, so adding the base panels to the
					// host's collections moves them out of this form.
					_parentControlArea.Controls.Add(_BaseControlPanel);
					_parentWorkArea.Controls.Add(_BaseWorkareaPanel);		
					_BaseControlPanel.Visible = true ;
					_BaseWorkareaPanel.Visible = true ;
					// Each base panel takes its host's size and Dock style, so it follows the
					// host's layout from then on.
					_BaseControlPanel.Width = _parentControlArea.Width ;  
					_BaseControlPanel.Height = _parentControlArea.Height ; 
					_BaseControlPanel.Left = 0;
					_BaseControlPanel.Dock = _parentControlArea.Dock;

					_BaseWorkareaPanel.Width = _parentWorkArea.Width ;  
					_BaseWorkareaPanel.Height = _parentWorkArea.Height ; 
					_BaseWorkareaPanel.Dock = _parentWorkArea.Dock;
				
					_BaseWorkareaPanel.Left = 0;

					// With a null skin, no skin is applied and no SkinChanged handler is attached
					// during this activation.
					if (_skin != null )
					{
						gallerySkin = _skin;
						// The handler is removed before it is added, so repeated activations leave
						// exactly one subscription. The direct call in between applies the current
						// skin immediately.
						GallerySkin.SkinChanged -= new IXVEVO.CUE.Gallery.GallerySkinning.SkinChangedHandler(GallerySkin_SkinChanged);					
						GallerySkin_SkinChanged(_skin,new System.EventArgs());
						GallerySkin.SkinChanged += new IXVEVO.CUE.Gallery.GallerySkinning.SkinChangedHandler(GallerySkin_SkinChanged);					
					}
				}
				catch(Exception ex)
				{
					// Errors from the host wiring are traced here. The selection reset, the
					// colours and the timer below still run.
					Trace("Exception Message : {0}"+ex.Message);
				}

				selectedLabel = null;
				// Label colours are set here and again in the one-shot tick, which runs after the
				// tab is displayed.
				SetDefaultLabelColors();

				//start one shot timer to start the backup or restore based on the
				//properties that were set
				timerActivateOneShot.Enabled = true;

				// This colour replaces the designer's LightSteelBlue behind all four headers and
				// their icons.
				Color selectedColor = Color.FromArgb(198,207,222);
				labelBackup.BackColor = selectedColor; 
				pictureBoxBackupIcon.BackColor = selectedColor;
				labelRestore.BackColor = selectedColor; 
				pictureBoxRestore.BackColor = selectedColor;
				labelRevert.BackColor = selectedColor; 
				pictureBoxRevert.BackColor = selectedColor;
				labelSummary.BackColor = selectedColor; 
				pictureBoxSummary.BackColor = selectedColor;
			}
			catch(Exception e)
			{
				Trace("{0}", e);
			}
		}

		/// <summary>
		/// Called from the one-shot tick after the tab is shown. It does nothing if the disabler
		/// was not created.
		/// </summary>
		private void DisableCdAutoPlay()
		{
			if( autoplayDisabler != null )
				autoplayDisabler.AutoplayDisabled = true;

		}

		private void EnableCdAutoPlay()
		{
			if( autoplayDisabler != null )
				autoplayDisabler.AutoplayDisabled = false;
		}

		

		/// <summary>
		/// Undoes Activate: it turns autoplay back on and removes the two base panels from the
		/// host. The skin handler and the timers are left as they are.
		/// </summary>
		public void DeActivate()
		{
			try
			{
				// Autoplay is turned back on before the panels leave. The Contains checks make a
				// repeated call harmless.
				EnableCdAutoPlay();
				if (_parentControlArea.Controls.Contains(_BaseControlPanel))
				{
					_parentControlArea.Controls.Remove(_BaseControlPanel);    
				}
				if (_parentWorkArea.Controls.Contains(_BaseWorkareaPanel))
				{
					_parentWorkArea.Controls.Remove(_BaseWorkareaPanel);    
				}
			}
			catch (Exception e)
			{
				Trace("{0}", e);
			}
		}


		/// <summary>
		/// Only a GallerySkin sender is applied. Any other sender is ignored.
		/// </summary>
		private void GallerySkin_SkinChanged(object sender, System.EventArgs e)
		{
			GallerySkin skin = sender as GallerySkin;
			if( skin != null )
				OnSkinChanged(skin);

		}

		/// <summary>
		/// The base class applies its own skin handling first. Then the named attribute set is
		/// applied to every child control of this form.
		/// </summary>
		public void OnSkinChanged(GallerySkin newSkin)
		{
			Trace( "The skin has changed, it would seem.");
			base.OnBaseSkinChanged(newSkin);
			newSkin.setAttributesForAllChildcontrols("hp1", this );
		}

		public bool OkToDeactivate()
		{
			Trace( this.GetType().Name + "::OkToDeactivate()");
			return true;
		}

		/// <summary>
		/// Closes the shared image manager proxy and always allows termination. Terminate closes
		/// the same proxy too, so it may be closed twice.
		/// </summary>
		public bool OkToTerminate()
		{
			Trace( this.GetType().Name + "::OkToTerminate()");
			ImageManagerProxy.GetInstance().Close();
			return true;
		}

		/// <summary>
		/// RestoreState and SaveState only write a trace line. No state is kept.
		/// </summary>
		public void RestoreState()
		{
			Trace( this.GetType().Name + "::RestoreState()");
		}
		public void SaveState()
		{
			Trace( this.GetType().Name + "::SaveState()");
		}

		/// <summary>
		/// Sends the message to the shared trace utility with this form as its source. The message
		/// is used as a format string with the given arguments.
		/// </summary>
		private void Trace( string msg, params object[] things )
		{
			Utils.Trace( this, msg, things );
		}

		/// <summary>
		/// Builds a report of the tray state. With a tray, only a short "not null" line is traced,
		/// and the report holds just its heading.
		/// </summary>
		public void CheckTheTray()
		{
			string nl = "\r\n";
			string msgbox = "Let's see what's in the tray..." + nl;

			try
			{
				if(_tray != null)
					Trace("The tray is not null.");
				else
					msgbox += "The tray object passed into SetTray() was null." + nl;
			}
			catch(Exception e)
			{
				System.Diagnostics.Trace.WriteLine(this.GetType().Name +  "::SetTray() - bronk.");
				msgbox = msgbox + nl + "Got an exception while fooling with the tray:" + nl + e.ToString();
			}	

			Trace( msgbox );
		}


		/// <summary>
		/// The restore-original panel gets the same tray reference, so it works on the same tray as
		/// this form.
		/// </summary>
		public void SetTray(IXVEVO.CUE.Gallery.Framework.Tray.ItemTray tray)
		{
			_tray = tray;
			restoreOriginalPanel1.Tray = _tray;
		}


		public void Terminate()
		{
			System.Diagnostics.Trace.WriteLine(this.GetType().Name + "::Terminate()");

			//releases the proxy ok
			ImageManagerProxy.GetInstance().Close();
		}

		#endregion

		#region Event Handlers
		private void ProtectTabForm_Load(object sender, System.EventArgs e)
		{
			// Shown on its own (Main), the form gets no Activate: its panel list is filled and its backup page set here.
			AddPanels();
			backupProgressPanel1.Activate();
			ShowSummaryPanel();
			StartAssetVaultRefresh();
		}

		private void workAreaPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		private void buttonListTray_Click(object sender, System.EventArgs e)
		{
			Trace("buttonListTray_Click()");
			CheckTheTray();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			Trace("button1_Click()");
		}

		/// <summary>
		/// The tray is closed before the panel switch. If refreshing the status values throws, the
		/// error is traced and the panel stays shown.
		/// </summary>
		void ShowSummaryPanel()
		{
			TrayOpen = false;
			ShowPanel(summaryPanel1);
			try
			{
				summaryPanel1.UpdateStatusValues();
			}
			catch(Exception e)
			{
				Trace("{0}", e);
			}
		}

		void ShowRestoreOriginalPanel()
		{
			TrayOpen = true;
			// The same panel serves both original and deleted images; RestoreDeleted tells them
			// apart. The tray is opened only for originals.
			restoreOriginalPanel1.RestoreDeleted = false;
			ShowPanel(restoreOriginalPanel1);
		}

		void ShowRestoreDeletedPanel()
		{
			TrayOpen = false;
			restoreOriginalPanel1.RestoreDeleted = true;
			ShowPanel(restoreOriginalPanel1);
		}

		
		/// <summary>
		/// Shows the backup panel with the tray closed. It only traces if the panel is null.
		/// </summary>
		void ShowBackupPanel()
		{
			TrayOpen = false;
			if( backupProgressPanel1 != null)
				ShowPanel(backupProgressPanel1);
			else
				Trace("backupProgressPanel1 is null!!!!");

		}

		void ShowRestorePanel()
		{
			TrayOpen = false;
			ShowPanel(restoreSummaryPanel1);
		}

		void ShowRevertPanel()
		{
			TrayOpen = false;
			ShowPanel(revertPanel1);
		}

		#region Set Selected Color of Labels
		/// <summary>
		/// Reads the highlight, plain and selected text colours from per-user settings. For
		/// example, "65,98,168" gives Color.FromArgb(65, 98, 168). Parts after the third are
		/// ignored, so "1,2,3,4" reads as 1, 2, 3. A stored value that is not a string fails the
		/// cast and is handled like a bad colour.
		/// </summary>
		void GetTextColors()
		{
			string[] splitColor;//rgb
			int index ;
			int red, green, blue;

			try
			{
				string defaultColors = "192,152,37"; //yellow
				// Each setting must be "red,green,blue" with values from 0 to 255, for example
				// "192,152,37". Too few parts, a non-number or an out-of-range value throws.
				// Colours read before the failing one keep their new value, and the rest keep
				// their previous value.
				string highlightColors = (string)Utils.GetHkcuValue("HighlightColor", defaultColors);
				splitColor = highlightColors.Split(',');
				
				index = 0;
				red = int.Parse(splitColor[index++]);
				green = int.Parse(splitColor[index++]);
				blue = int.Parse(splitColor[index++]);
				textHighlightColor = Color.FromArgb( red, green, blue);


				defaultColors = "65,98,168";//dark blue
				string forecolors = (string)Utils.GetHkcuValue("ForeColor", defaultColors);
				splitColor = forecolors.Split(',');
				index = 0;
				red = int.Parse(splitColor[index++]);
				green = int.Parse(splitColor[index++]);
				blue = int.Parse(splitColor[index++]);
				textForeColor = Color.FromArgb( red, green, blue);


				defaultColors = "0,0,0";//black
				string selectedColors = (string)Utils.GetHkcuValue("SelectedColor", defaultColors);
				splitColor = selectedColors.Split(',');
				index = 0;
				red = int.Parse(splitColor[index++]);
				green = int.Parse(splitColor[index++]);
				blue = int.Parse(splitColor[index++]);
				textSelectedColor = Color.FromArgb( red, green, blue);

			}
			catch(Exception e)
			{
				Trace( "Error getting colors!", e );
			}
		}

		/// <summary>
		/// Re-reads the settings on every call, so a changed colour setting shows at the next
		/// selection or activation.
		/// </summary>
		void SetDefaultLabelColors()
		{
			GetTextColors();
			foreach(Control c in _BaseOtherControlArea.Controls)
			{
				Label l = c as Label;
				if( l != null )
				{
					// Only labels placed directly in this area are recoloured. The selected label
					// keeps its selected colour.
					if( l == selectedLabel )
						l.ForeColor = textSelectedColor;
					else
						l.ForeColor = textForeColor;
				}
			}
		}

		/// <summary>
		/// Every menu click goes through here. The clicked label becomes the selected label, and
		/// all labels are then recoloured.
		/// </summary>
		void SetSelectedLabelColor(object labelObject)
		{
			// Clicking an icon passes a PictureBox, which is not a Label, so the selected label
			// does not change.
			Label l = labelObject as Label;
			if( l != null )
			{
				selectedLabel = l;
				SetDefaultLabelColors();
			}
		}

		/// <summary>
		/// Maps the four header icons to their labels. Bullets and any other picture box give null,
		/// so hovering over them does nothing.
		/// </summary>
		Label GetLabelOfPictureBox(PictureBox pb)
		{
			Label l = null;
			if( pb != null )
			{
				// This maps each header icon to its label, so hovering over the icon highlights
				// the label as well.
				if( pb == pictureBoxBackupIcon )
					l = labelBackup;
				else if( pb == pictureBoxRestore )
					l = labelRestore;
				else if( pb == pictureBoxRevert )
					l = labelRevert;
				else if( pb == pictureBoxSummary )
					l = labelSummary;
			}

			return l;
		}

		/// <summary>
		/// Maps the backup, restore and free-space headers to their icons and returns null for any
		/// other label.
		/// </summary>
		PictureBox GetPictureBoxOfLabel(Label label)
		{
			PictureBox pb = null;
			if( label != null )
			{
				if( label == labelBackup )
					pb = pictureBoxBackupIcon;
				else if( label == labelRestore )
					pb = pictureBoxRestore;
				else if( label == labelRevert )
					pb = pictureBoxRevert;
			}

			return pb;
		}

		/// <summary>
		/// Returns the image list for each of the three header icons, and null for any other box.
		/// </summary>
		ImageList GetImageList(PictureBox pb)
		{
			if( pb != null )
			{
				if( pb == pictureBoxBackupIcon )
					return imageListBackup;
				else if( pb == pictureBoxRestore )
					return imageListRestore;
				else if( pb == pictureBoxRevert )
					return imageListRevert;
			}

			return null;
		}

		#endregion //Set Selected Color of Labels
		#region Highlight Icon
		/// <summary>
		/// First value is a PictureBox
		/// Second is its Label
		/// Third is the normal image, fourth the highlighted image, fifth a third image
		/// </summary>
		
		FlexiMap iconLabelInfo;
		/// <summary>
		/// Built on first access. Each of the four icons gets one five-slot array under a short key
		/// such as "backup". The same array is then added again under the names of its icon and its
		/// label. The summary row names the same file for its normal and third image.
		/// </summary>
		FlexiMap IconLabelInfo
		{
			get
			{
				if( iconLabelInfo == null )
				{
					iconLabelInfo = new FlexiMap();
					string[,] icons = new string[4, 3]{{"mk-backUp_31.png", "mk-backUp-f2_31.png", "mk-backUp-f3.png" }, 
															{"mk-recover_31.png", "mk-recover-f2_31.png", "mk-recover-f3.png" }, 
															{"mk-freeUpSpace_31.png", "mk-freeUpSpace-f2_31.png", "mk-freeUpSpace-f3.png" }, 
															{"di-pvc-test2-31.png", "di-pvc-f2-test2-31.png", "di-pvc-test2-31.png" } };
					
					
					iconLabelInfo.Add("backup", pictureBoxBackupIcon, labelBackup, icons[0,0], icons[0,1], icons[0,2]);
					iconLabelInfo.Add("restore", pictureBoxRestore, labelRestore, icons[1,0], icons[1,1], icons[1,2]);
					iconLabelInfo.Add("vacuum", pictureBoxRevert, labelRevert, icons[2,0], icons[2,1], icons[2,2]);
					iconLabelInfo.Add("summary", pictureBoxSummary, labelSummary, icons[3,0], icons[3,1], icons[3,2]);

					//lets be generous
					iconLabelInfo.Add( pictureBoxBackupIcon.Name, (object[])iconLabelInfo["backup"] );
					iconLabelInfo.Add( pictureBoxRestore.Name, (object[])iconLabelInfo["restore"] );
					iconLabelInfo.Add( pictureBoxRevert.Name, (object[])iconLabelInfo["vacuum"] );
					iconLabelInfo.Add( pictureBoxSummary.Name, (object[])iconLabelInfo["summary"] );
					iconLabelInfo.Add( labelBackup.Name, (object[])iconLabelInfo["backup"] );
					iconLabelInfo.Add( labelRestore.Name, (object[])iconLabelInfo["restore"] );
					iconLabelInfo.Add( labelRevert.Name, (object[])iconLabelInfo["vacuum"] );
					iconLabelInfo.Add( labelSummary.Name, (object[])iconLabelInfo["summary"] );




				}

				return iconLabelInfo;
			}
		}

		/// <summary>
		/// Sets a header icon's image from the given slot: 2 for normal, 3 for highlighted, 4 for
		/// the third image. A key that is not in the map does nothing, and any exception is traced.
		/// </summary>
		void ShowIcon(string which, int iconIndex)
		{
			if( debugging )
				Trace("Showing {0}", which);
			
			try
			{
				if( IconLabelInfo.Contains(which) )
				{
					// Every alias key shares the same array. Caching the loaded Image in the array
					// therefore serves every key of that icon. Slot 0 is the PictureBox, slot 1
					// the Label, and slots 2 to 4 the image file names.
					object[] infos = IconLabelInfo[which] as object[];
					PictureBox pb = infos[0] as PictureBox;
					if( pb != null )
					{

						// The first call finds a file name, loads it and replaces the name with
						// the Image. Later calls take the Image branch and do not read the file
						// again. If the file is missing, the name stays and the load is retried
						// next time.
						string imageFile = infos[iconIndex] as string;
						if( imageFile != null )
						{
							// Icon files are read from the res folder under the program directory,
							// not from the resource file.
							imageFile = Utils.CueDir + @"\res\"+ imageFile;
							if( File.Exists(imageFile))
							{
								pb.Image = Image.FromFile( imageFile );
								infos[iconIndex] = pb.Image;
							}
							else
							{
								if( debugging )
									Trace("Icon image file {0} doesn't exist.", imageFile);
							}
						}
						else
						{
							Image img = infos[iconIndex] as Image;
							if( img != null )
								pb.Image = img;
						}
					}
				}
			}
			catch(Exception e)
			{
				Trace("bronk!   {0}", e);
			}
		}

		/// <summary>
		/// The key is the control's name in lower case, so only map keys that match that lower-case
		/// name change an icon.
		/// </summary>
		void HighlightIcon(Control ctl)
		{
			// Index 3 is the highlighted image and index 2 the normal one. Both index into the
			// array described above.
			ShowIcon(ctl.Name.ToLower(), 3);
		}

		void NormalIcon(Control ctl)
		{
			ShowIcon(ctl.Name.ToLower(), 2);
		}
		#endregion //Highlight Icon

		/// <summary>
		/// A header icon is mapped to its label, so the label and its icon are highlighted
		/// together. The colour comes from the highlight setting.
		/// </summary>
		private void HighliteLabel(object sender, System.EventArgs e)
		{
			if( debugging )
				GetTextColors();

			Label l = sender as Label;
			if( l == null )
				l = GetLabelOfPictureBox(sender as PictureBox);

			if( l != null )// just to be safe, should never be null
			{
				l.ForeColor =textHighlightColor;
				HighlightIcon(l);
			}
		}

		private void UnHighliteLabel(object sender, System.EventArgs e)
		{
			if( debugging )
				GetTextColors();

			Label l = sender as Label;
			if( l == null )
				l = GetLabelOfPictureBox(sender as PictureBox);

			if( l != null )// just to be safe, should never be null
			{
				// Leaving a label restores the selected colour rather than the plain one, so
				// hovering does not clear the selection.
				if( l == selectedLabel )
					l.ForeColor = textSelectedColor;
				else
					l.ForeColor = textForeColor;

				NormalIcon(l);
			}
		}

		
		/// <summary>
		/// This handler also serves the backup icon. A click on the icon shows the panel but leaves
		/// the selected label unchanged.
		/// </summary>
		private void labelBackup_Click(object sender, System.EventArgs e)
		{
			SetSelectedLabelColor(sender);
			ShowBackupPanel();
		}

		private void labelRestore_Click(object sender, System.EventArgs e)
		{
			SetSelectedLabelColor(sender);
			ShowRestorePanel();
		}

		private void labelRevert_Click(object sender, System.EventArgs e)
		{
			SetSelectedLabelColor(sender);
			ShowRevertPanel();
		}

		/// <summary>
		/// Shows the same panel as the free-space header. Refresh repaints the form at once instead
		/// of waiting for the next paint.
		/// </summary>
		private void labelDeleteOriginalImage_Click(object sender, System.EventArgs e)
		{
			SetSelectedLabelColor(sender);
			ShowRevertPanel( );
			this.Refresh();
		}

		#region AssetVault Refresh
		/// <summary>
		/// Starts an asset vault refresh in the background over every asset path the image manager
		/// lists. It also logs how many milliseconds it took to gather them.
		/// </summary>
		void StartAssetVaultRefresh()
		{
			// This is off unless the setting reads "true", in any letter case.
			string val = Utils.GetSettingString("Protect Tab", "Perform Vault Refreshing", "false");
			if( val.ToLower() == "true" )
			{
				try
				{
					int startTime = Environment.TickCount;
					ImageManagerProxy imp = ImageManagerProxy.Instance;
					// If the image manager is not ready, no refresh starts and the timer and tray
					// icon stay off.
					if( imp != null )
					{
						string[] assets = imp.AssetFullPathList;
						Trace("It took {0} ms to gather {1} assets from the image manager.", Environment.TickCount - startTime, assets.Length);

						IXVEVO.CUE.TALSALIA.AssetVault.Vault.GetInstance().RefreshVault( assets );

						// The timer polls every second until the vault reports it has finished,
						// and then hides the tray icon.
						timerVaultRefresh.Enabled = true;
						notifyIconVaultRefresh.Visible = true;
					}
					else
						Trace("Couldn't start vault refresh, because the image manger is not ready.");

				}
				catch(Exception e)
				{
					Trace("Bronk: {0}", e);
				}
			}
		}
		#endregion //AssetVault Refresh


		/// <summary>
		/// The tray's own state flag is the inverse of "open", so both the getter and the setter
		/// negate it. Without a tray, the getter reads false and the setter does nothing.
		/// </summary>
		bool TrayOpen
		{
			// For example, a tray whose state reads true makes TrayOpen false.
			get
			{
				if( _tray != null )
					return !_tray.GetTrayState();
				return false;
			}
			set
			{
				if(_tray != null)
					_tray.SetTrayState( !value );
			}
		}

		

		private void labelRevertToOriginalImage_Click(object sender, System.EventArgs e)
		{
			SetSelectedLabelColor(sender);
			ShowRestoreOriginalPanel( );
			this.Refresh();
		}

		/// <summary>
		/// If no backup CD is found, a message asks for one and nothing is opened.
		/// </summary>
		private void OpenPrintItem( string itemName )
		{
			// The first backup CD found is used. The item name has no extension, so "X" opens
			// <cd>\MEMDISC\ALBUM_A\PRINT\PDF\X.PDF with the viewer associated with PDF files.
			if(IXVEVO.CUE.TALSALIA.Utilities.DriveInfo.BackupCDs.Length < 1 )
				MsgDlg.ShowDlg( gstr["pt.insert cd"] );
			else
			{
				string pdfDir = Utils.PathJoin( IXVEVO.CUE.TALSALIA.Utilities.DriveInfo.BackupCDs[0], "\\MEMDISC\\ALBUM_A\\PRINT\\PDF" );
				string item = Utils.PathJoin( pdfDir, itemName + ".PDF");
				Process.Start( item );
			}
		}
		/// <summary>
		/// The three print links show their panel first, then close the tray and repaint.
		/// </summary>
		private void labelPrintCDLabels_Click(object sender, System.EventArgs e)
		{
			SetSelectedLabelColor(sender);
			ShowPanel( printLabelsPanel1 );
			TrayOpen = false;
			this.Refresh();
		}

		private void labelPrintCDCaseInserts_Click(object sender, System.EventArgs e)
		{
			SetSelectedLabelColor(sender);
			ShowPanel( printCaseInsertsPanel1 );
			TrayOpen = false;
			this.Refresh();
		}

		private void labelPrintCDIndexSheets_Click(object sender, System.EventArgs e)
		{
			SetSelectedLabelColor(sender);
			ShowPanel( printIndexSheetsPanel1 );
			TrayOpen = false;
			this.Refresh();
		}

		private void buttonBurnCd_Click(object sender, System.EventArgs e)
		{
		}

		private void labelRestoreDeletedImages_Click(object sender, System.EventArgs e)
		{
			SetSelectedLabelColor(sender);
			this.ShowRestoreDeletedPanel();
			this.Refresh();
		}

		private void labelSummary_Click(object sender, System.EventArgs e)
		{
			SetSelectedLabelColor(sender);
			this.ShowSummaryPanel();
		}

		/// <summary>
		/// Switches the work area to the given panel. For example, passing revertPanel1 docks and
		/// shows it and hides the other seven. A panel not in the list is never shown, and every
		/// listed panel is hidden. Before AddPanels runs, the list is empty and nothing changes.
		/// </summary>
		void ShowPanel(UserControl panel)
		{
			try
			{
				if( debugging )
					Trace("{0}, {1}",panel.GetType(), panel );

				foreach(object ochild in panels )
				{
					UserControl uc = ochild as UserControl;
					if( uc != null )
					{
						// Exactly one listed panel is shown and docked to fill the work area; all
						// the others are hidden.
						if( uc == panel )
						{
							uc.Dock = DockStyle.Fill;
							uc.Show();
						}
						else
						{
							uc.Hide();
						}

					}
				}
			}
			catch(Exception e)
			{
				Trace("Error trying to show the chosen panel: {0}", e);
			}



		}

		/// <summary>
		/// Polls the vault once a second. It writes a trace line on every tick, including the last
		/// one.
		/// </summary>
		private void timerVaultRefresh_Tick(object sender, System.EventArgs e)
		{
			Trace("...........Starting Vault Refresh................" );

			// When the vault has finished, both the timer and the tray icon are turned off.
			// Otherwise the icon text shows the progress, such as "42% finished saving backup
			// copies of original images".
			if( IXVEVO.CUE.TALSALIA.AssetVault.Vault.GetInstance().FinishedRefreshing )
			{
				timerVaultRefresh.Enabled = false;
				notifyIconVaultRefresh.Visible = false;
			}
			else
				notifyIconVaultRefresh.Text = IXVEVO.CUE.TALSALIA.AssetVault.Vault.Instance.PercentDone + "% finished saving backup copies of original images";
		}

		/// <summary>
		/// The order of this list does not matter to ShowPanel, which checks every entry.
		/// </summary>
		void AddPanels()
		{
			// The list is filled only once, and never in design mode.
			if( panels.Count == 0 && !DesignMode )
			{
				Trace(" ----------- Adding Panels ------------");
				panels.Add( summaryPanel1 );
				panels.Add( backupProgressPanel1 );
				panels.Add( restoreSummaryPanel1 );
				panels.Add( revertPanel1 );
				panels.Add( restoreOriginalPanel1 );
				panels.Add( printLabelsPanel1 );
				panels.Add( printCaseInsertsPanel1 );
				panels.Add( printIndexSheetsPanel1 );
			}
		}

		bool CompleteRecoverLaunch
		{
			get
			{
				// A stored value of 1 starts the restore from the CD as soon as the restore panel
				// is shown. Any other integer only shows the panel.
				return (int)Utils.GetHkcuValue( "Complete Recover Launch",1) == 1;
			}
		}
		
		bool CompleteBackupLaunch
		{
			get
			{
				// The backup defaults to 0, so it only opens the panel. The recover launch above
				// defaults to 1, so it starts the restore straight away. The stored value must be
				// an integer; the cast throws otherwise.
				return (int)Utils.GetHkcuValue( "Complete Backup Launch",0) == 1;
			}
		}

		 void FixMimeTypeSetup()
		{// this fixes the mime type setting for the HPPAVILIONPROTECT HKEY_CLASSES_ROOT
			//so that images can be dropped into the Restore or Backup tab.  A shortcut is placed
			//in the transfer cd
			try
			{
				// The command is built as the full program path followed by fixed arguments. On
				// the tick, that same marker image ("LaunchRestore.jpg") is what opens the restore
				// panel.
				string subKey = @"HPPAVILIONPROTECT\shell\open\command";
				string processName = "hpqthb08.exe";
				string arguments = @" /Activate ProtectTab /AddToTray LaunchRestore.jpg";
				string fullPath = Utils.PathJoin(Utils.CueDir, processName);
				string keyValue = fullPath + arguments;

				Microsoft.Win32.RegistryKey subKeyInfo = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey( subKey );
				// The wanted command is passed as the default, so a missing value counts as
				// correct and nothing is written. The key is rewritten only when its command does
				// not start with the program directory, compared case-insensitively. A missing key
				// or denied write access ends up in the catch.
				keyValue =  subKeyInfo.GetValue( "", keyValue ) as string;
				subKeyInfo.Close();
				// For example, a stored command under another folder fails this prefix test and is
				// replaced with the full path and arguments.
				if(!keyValue.ToLower().StartsWith(Utils.CueDir.ToLower()) )
				{
					subKeyInfo = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey( subKey, true );
					subKeyInfo.SetValue( "", fullPath + arguments );
					subKeyInfo.Close();
				}
			}
			catch( Exception e )
			{
				Trace("{0}", e);
			}
		}
		private void timerActivateOneShot_Tick(object sender, System.EventArgs e)
		{
			// The timer is turned off first, so this work runs once per activation, about 500 ms
			// after the tab is shown.
			timerActivateOneShot.Enabled = false;

			FixMimeTypeSetup();

			// This is in timerActivateTick because this event occurs after we are displayed to the user.
			SetDefaultLabelColors();
			DisableCdAutoPlay();

			// see if we should be doing an auto backup or restore
			if(_tray != null)
			{
				// With zero or several items in the tray, no marker is acted on and the tray is
				// left as it is.
				int trayCount = _tray.Count;
				// A marker image is acted on only when it is the only item in the tray. It is
				// checked in this order: backup, then restore, then gallery start. The tray is
				// cleared before the panel is shown so the marker is not handled again on a later
				// activation.
				if(trayCount == 1)
				{
					IGalleryImage galleryImage;
					
					galleryImage = _tray.IsInTray("LaunchBackup.jpg");

					// Backup marker: the tray is cleared, the backup panel is shown, and the
					// backup starts only if the "Complete Backup Launch" setting is 1.
					if(galleryImage != null)
					{
						_tray.ClearTray();

						ShowBackupPanel();
						if(CompleteBackupLaunch)
							backupProgressPanel1.StartBackupToCurrentCD();
					}
					else
					{
						galleryImage = _tray.IsInTray("LaunchRestore.jpg");
						// Restore marker: handled the same way, with the restore started unless
						// the "Complete Recover Launch" setting is not 1.
						if(galleryImage != null)
						{
							_tray.ClearTray();
							ShowRestorePanel();
							if(CompleteRecoverLaunch)
								restoreSummaryPanel1.StartRestoreFromCD();
						}
						else
						{
							galleryImage = _tray.IsInTray("GalleryInit.jpg");
							if(galleryImage != null)
							{// should only occur if this tab was not already the selected tab
								//and we are starting it because files needed to be copied and placed in ATS
								//which is done at the beginning of the Initialize method of _framework
								_tray.ClearTray();
							}
						}
					}
				}
			}	

			// The vault refresh is started here and also on Load. It can therefore be started more
			// than once.
			StartAssetVaultRefresh();
		}

		/// <summary>
		/// Opens the compiled help file with its associated viewer. Nothing happens if the file is
		/// not found at that path.
		/// </summary>
		private void _BaseHelpbuttonWithMenu_Click(object sender, System.EventArgs e)
		{
			string helpFile = Utils.PathJoin(Utils.CueDir, @"..\help\ut_backup_image.chm");
			if(File.Exists( helpFile ) )
				Process.Start( helpFile );
		
		}


		private void labelHelp_Click(object sender, System.EventArgs e)
		{
			// This file is first looked for beside the program directory. The help button on the
			// base frame only tries this first path.
			string helpFile = Utils.PathJoin(Utils.CueDir, @"..\help\ut_backup_image.chm");
			//this is needed because this file is for the help button in the gallery parent frame
			//not the help button in the test interface
			if( !File.Exists( helpFile ))
				helpFile = Utils.PathJoin(Utils.CueDir, @"help\ut_backup_image.chm");

			// If neither path exists, nothing happens and no message is shown.
			if(File.Exists( helpFile ) )
				Process.Start( helpFile );
		}
		#endregion

        private void _BaseOtherControlArea_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        private void _BaseWorkareaPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }
	}
}
