/*
 * Restores pictures and their catalog data from backup media into the album through a wizard
 * dialog driven by a timer state machine. Each tick of timerWorker runs one step of CurrentState:
 * it polls for a backup disc, loads the chosen backup sources into the thumbnail picker, waits for
 * the user's selection, copies the selected files in time-bounded slices, and finally shows how
 * many images were restored. Two source kinds are handled: a memory-disc album read through COM
 * interop from its PVM manifest, or backup folders whose AssetList.bin lists the files. Both
 * produce entries of two paths joined by '|' for the thumbnail control. For each copied file,
 * RecoverFile restores vault data, and RestoreData rebuilds the catalog entry from AssetData.bin
 * records, which LoadAssetData reads and merges on first use. The tick stops the timer while it
 * works and restarts it afterwards unless the run was cancelled, so steps never overlap, and
 * cancelling or reaching the finished state ends the loop.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;

using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.AssetVault;
using IXVEVO.CUE.TALSALIA.Utilities;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.hpodmpv_md.interop;
using IXVEVO.CUE.hpodai.interop;
using DriveInfo = IXVEVO.CUE.TALSALIA.Utilities.DriveInfo;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// All recovery state lives in fields shared by the timer handler, the button handlers and the
	/// file routines; everything runs on the UI thread, and Application.DoEvents calls keep the
	/// window responsive during long steps.
	/// </summary>
	public class RecoverForm : System.Windows.Forms.Form
	{
		#region Form Stuff

		private bool debugging = Utils.Debugging;
		/// <summary>
		/// One warning dialog is kept for the whole session, so a REPLACEALL or LIMITEDRECOVERY
		/// answer given for one existing file is read back from its dlgResult for every later
		/// conflict without asking again.
		/// </summary>
		private	RecoveryWarning recoverWarningDlg = new RecoveryWarning();

		private System.Windows.Forms.Panel panelLogo;

		private System.Windows.Forms.Panel panelBanner;
		private System.Windows.Forms.Panel panelRight;

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Timer timerWorker;

		private System.ComponentModel.IContainer components;
		#endregion Form Stuff

				/// <summary>
				/// Both values come from HKCU with defaults of 80 and 100 ms, so by default each
				/// Recovering tick copies files for up to 80 ms and the timer then waits 100 ms;
				/// the time check runs before each file, so one large copy can run past the slice.
				/// </summary>
				int				recoverItemsInterval = (int) Utils.GetHkcuValue("recoverItemsInterval", 80);		// time in milliseconds to spend doing recovery work each clock tick
		int				recoverWorkerInterval = (int) Utils.GetHkcuValue("recoverWorkerInterval", 100);		// time in milliseconds between "recovery work whacks"

		/// <summary>
		/// Only timerWorker_Tick acts on these values; buttonNext_Click jumps straight to
		/// Recovering, and ShowRecoverImageChooserPanel can drop back to RequestingCD when no disc
		/// is seen.
		/// </summary>
		enum CurrentState									// states for the next event to process in the recovery process
		{
			RequestingCD,															// waiting for the user to insert a backup CD
			ReadingCD,																// we found one, reading its table of contents
			ChoosingAssets,														// table of contents is read, giving the user a chance to choose which files to recover
			Recovering,																// recover all selected files from the cd
			FinishedRecovering,												// no more to recover, we're done
			Cancelling																// user pressed cancel, time to close the dlg
		};
		string[]										assetFilesWithTips = null;			// list of file pathnames, from the cd, of items to recover
		/// <summary>
		/// Filled from the thumbnail control's SelectedItems when Restore is pressed; each entry is
		/// passed to RecoverFile as the file to copy from, and the same index of itemsToRecoverDest
		/// as where to copy it.
		/// </summary>
		string[]										itemsToRecoverSrc = null;			// list of pathnames in IXVEVO Image Zone currently selected for recovery, parallels itemsToRecoverDest
		string[]										itemsToRecoverDest = null;			// list of IXVEVO Image Zone pathnames selected for recovery							
		string[]										backupCDs = null;							// list of CDs we can see right now, updated on evey clock tick
		/// <summary>
		/// Filled lazily through CurrentCDAssetData; when several sources hold AssetData.bin it is
		/// their merge, keyed by lower-cased Pathname.
		/// </summary>
		AssetData[]									assetDataForCurrentCD = null;	// all of the assetData found on current CDs
		/// <summary>
		/// Cleared after the first RestoreData call, so the trace of every AssetData pathname
		/// happens for the first recovered file only.
		/// </summary>
		bool												showAssetData = true;					// used to display assetData once		
		/// <summary>
		/// Set by the second constructor or by GetRecoverSources; for memory-disc recovery
		/// LoadAssetData replaces it with each backup disc's metadata folder.
		/// </summary>
		string[]										recoverSources;								// the paths on the CD to an asset's data and picture -- recovers from all (normally, 1) folers that contain assetData and pics
		int													currentRecoverItem = 0;				// an index into itemsToRecoverSrc to determine the current file being copied to its destination
		/// <summary>
		/// Incremented whenever RecoverFile returns false, skipped files included, and subtracted
		/// from the selection count to give the restored number shown at the end.
		/// </summary>
		int													recoverFailureCount = 0;			// keeps track of number of failures in a row, bail if too high

		Vault												vault = Vault.Instance;				// global vault so we can recover it from cd
		GString											gstr = GString.Instance;			// global for localized text accss
		CurrentState								currentState = CurrentState.RequestingCD;

		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.LinkLabel linkLabelSelectAll;
		private System.Windows.Forms.LinkLabel linkLabelClearAll;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.Button buttonPrev;
		private System.Windows.Forms.ImageList imageListPrev;
		private System.Windows.Forms.ImageList imageListNext;
		private System.Windows.Forms.ProgressBar progressBarRecovering;
		private System.Windows.Forms.Label labelRecovering;
		private System.Windows.Forms.PictureBox pictureBoxRecoveringImage;
		private System.Windows.Forms.Label labelInstructions;

		private bool												verbose = Utils.Verbose;
		/// <summary>
		/// Set when the overwrite warning is cancelled or when GetRecoverSources returns false
		/// during disc reading; once set, RecoverItems stops before its next file and
		/// timerWorker_Tick no longer restarts the timer.
		/// </summary>
		private bool cancelled = false;
		/// <summary>
		/// True once a source kind is known, from the second constructor or a completed
		/// GetRecoverSources; until then reading MemDiscRecover opens the chooser.
		/// </summary>
		private bool recoverTypeWasChosen = false;
		private bool memDiscRecover = false;


		private IXVEVO.CUE.TALSALIA.UIControl.ThumbnailCtrl thumbsToRecover;
		private System.Windows.Forms.Button buttonNextPage;
		private System.Windows.Forms.Button buttonPreviousPage;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelPage;
		/// <summary>
		/// Starts one tick in the past so the first GetRecoverSources call passes its check;
		/// afterwards it holds the earliest tick at which the chooser may be shown again.
		/// </summary>
		private	int																		nextRecoverChoiceTick = Environment.TickCount - 1;		// prevents the recovery dlg from looking stupid on back to back operations
		private System.Windows.Forms.Label labelNumberOfSelectedItems;
		#region constructors
		/// <summary>
		/// Used when the source is not known yet: the first ReadingCD tick opens the source
		/// chooser.
		/// </summary>
		public RecoverForm()
		{
			InitializeComponent();
			SetupFormStrings();
		}
	
		/// <summary>
		/// if this constructor is used, no more backup source selection takes place!
		/// </summary>
		public RecoverForm(string[] sources, bool memDiscRecover)
		{
			// recoverSources is filled and recoverTypeWasChosen set true before any tick runs, so
			// ShowRecoverImageChooserPanel and MemDiscRecover skip the chooser.
			InitializeComponent();
			recoverSources = sources;
			this.memDiscRecover = memDiscRecover;
			recoverTypeWasChosen = true;
			SetupFormStrings();
			UpdatePageDisplay();
		}
		#endregion constructors
		#region setup and dispose
		private void SetupFormStrings()
		{
			if (debugging)
				Trace("recoverItemsInterval is {0} and recoverWorkerInterval is {1}", recoverItemsInterval, recoverWorkerInterval);

			// Puts the state machine in its first state; the selected-count label starts at zero
			// because no thumbnails are loaded yet.
			currentState = CurrentState.RequestingCD;
			Text = gstr["pt.recover title"];
			linkLabelSelectAll.Text = gstr["select all"];
			linkLabelClearAll.Text = gstr["clear all"];

			this.buttonPreviousPage.Text = gstr["Recover - Recover from CD.Command.Dialog box - previous page.56"];
			this.buttonNextPage.Text = gstr["Recover - Recover from CD.Command.Dialog box - Next page.55"];
			buttonPrev.Text = gstr["previous"];
			buttonNext.Text = gstr["restore"];
			buttonCancel.Text = gstr["cancel"];
			labelRecovering.Text = gstr["pt.recovering title"];
			labelNumberOfSelectedItems.Text = gstr["Recover - Recover from CD.Text.Dialog box screen 3 right side.24", 0];
		}

		/// <summary>
		/// Disposing the designer container also disposes the timer and both image lists, which
		/// were created with it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion setup and dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RecoverForm));
			this.panelBanner = new System.Windows.Forms.Panel();
			this.labelInstructions = new System.Windows.Forms.Label();
			this.panelRight = new System.Windows.Forms.Panel();
			this.panelLogo = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.timerWorker = new System.Windows.Forms.Timer(this.components);
			this.buttonNext = new System.Windows.Forms.Button();
			this.linkLabelSelectAll = new System.Windows.Forms.LinkLabel();
			this.linkLabelClearAll = new System.Windows.Forms.LinkLabel();
			this.labelStatus = new System.Windows.Forms.Label();
			this.buttonPrev = new System.Windows.Forms.Button();
			this.imageListPrev = new System.Windows.Forms.ImageList(this.components);
			this.imageListNext = new System.Windows.Forms.ImageList(this.components);
			this.progressBarRecovering = new System.Windows.Forms.ProgressBar();
			this.pictureBoxRecoveringImage = new System.Windows.Forms.PictureBox();
			this.labelRecovering = new System.Windows.Forms.Label();
			this.thumbsToRecover = new IXVEVO.CUE.TALSALIA.UIControl.ThumbnailCtrl();
			this.buttonNextPage = new System.Windows.Forms.Button();
			this.buttonPreviousPage = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelPage = new System.Windows.Forms.Label();
			this.labelNumberOfSelectedItems = new System.Windows.Forms.Label();
			this.panelBanner.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBanner
			// 
			this.panelBanner.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelBanner.BackgroundImage")));
			this.panelBanner.Controls.Add(this.labelInstructions);
			this.panelBanner.Controls.Add(this.panelRight);
			this.panelBanner.Controls.Add(this.panelLogo);
			this.panelBanner.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelBanner.Location = new System.Drawing.Point(0, 0);
			this.panelBanner.Name = "panelBanner";
			this.panelBanner.Size = new System.Drawing.Size(738, 70);
			this.panelBanner.TabIndex = 0;
			// 
			// labelInstructions
			// 
			this.labelInstructions.BackColor = System.Drawing.Color.Transparent;
			this.labelInstructions.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelInstructions.Location = new System.Drawing.Point(208, 0);
			this.labelInstructions.Name = "labelInstructions";
			this.labelInstructions.Size = new System.Drawing.Size(440, 70);
			this.labelInstructions.TabIndex = 2;
			this.labelInstructions.Text = "Insert a backup Disc in the drive";
			this.labelInstructions.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelRight
			// 
			this.panelRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelRight.BackgroundImage")));
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRight.Location = new System.Drawing.Point(658, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(80, 70);
			this.panelRight.TabIndex = 1;
			// 
			// panelLogo
			// 
			this.panelLogo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelLogo.BackgroundImage")));
			this.panelLogo.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLogo.Location = new System.Drawing.Point(0, 0);
			this.panelLogo.Name = "panelLogo";
			this.panelLogo.Size = new System.Drawing.Size(197, 70);
			this.panelLogo.TabIndex = 0;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonCancel.Location = new System.Drawing.Point(624, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(104, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// timerWorker
			// 
			this.timerWorker.Enabled = true;
			this.timerWorker.Interval = 1000;
			this.timerWorker.Tick += new System.EventHandler(this.timerWorker_Tick);
			// 
			// buttonNext
			// 
			this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonNext.Enabled = false;
			this.buttonNext.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonNext.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonNext.Location = new System.Drawing.Point(512, 8);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(104, 23);
			this.buttonNext.TabIndex = 4;
			this.buttonNext.Text = "Restore";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// linkLabelSelectAll
			// 
			this.linkLabelSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.linkLabelSelectAll.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabelSelectAll.Location = new System.Drawing.Point(224, 480);
			this.linkLabelSelectAll.Name = "linkLabelSelectAll";
			this.linkLabelSelectAll.Size = new System.Drawing.Size(140, 14);
			this.linkLabelSelectAll.TabIndex = 5;
			this.linkLabelSelectAll.TabStop = true;
			this.linkLabelSelectAll.Text = "Select All";
			this.linkLabelSelectAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabelSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSelectAll_LinkClicked);
			// 
			// linkLabelClearAll
			// 
			this.linkLabelClearAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.linkLabelClearAll.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabelClearAll.Location = new System.Drawing.Point(376, 480);
			this.linkLabelClearAll.Name = "linkLabelClearAll";
			this.linkLabelClearAll.Size = new System.Drawing.Size(140, 14);
			this.linkLabelClearAll.TabIndex = 6;
			this.linkLabelClearAll.TabStop = true;
			this.linkLabelClearAll.Text = "Clear All";
			this.linkLabelClearAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabelClearAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelClearAll_LinkClicked);
			// 
			// labelStatus
			// 
			this.labelStatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelStatus.Location = new System.Drawing.Point(8, 104);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(712, 40);
			this.labelStatus.TabIndex = 7;
			this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelStatus.Visible = false;
			// 
			// buttonPrev
			// 
			this.buttonPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonPrev.Enabled = false;
			this.buttonPrev.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonPrev.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonPrev.ImageList = this.imageListPrev;
			this.buttonPrev.Location = new System.Drawing.Point(352, 8);
			this.buttonPrev.Name = "buttonPrev";
			this.buttonPrev.Size = new System.Drawing.Size(144, 23);
			this.buttonPrev.TabIndex = 8;
			this.buttonPrev.Text = "Select Images";
			this.buttonPrev.Visible = false;
			this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
			// 
			// imageListPrev
			// 
			this.imageListPrev.ImageSize = new System.Drawing.Size(24, 24);
			this.imageListPrev.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPrev.ImageStream")));
			this.imageListPrev.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// imageListNext
			// 
			this.imageListNext.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListNext.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// progressBarRecovering
			// 
			this.progressBarRecovering.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.progressBarRecovering.Location = new System.Drawing.Point(8, 430);
			this.progressBarRecovering.Name = "progressBarRecovering";
			this.progressBarRecovering.Size = new System.Drawing.Size(720, 23);
			this.progressBarRecovering.TabIndex = 9;
			this.progressBarRecovering.Visible = false;
			// 
			// pictureBoxRecoveringImage
			// 
			this.pictureBoxRecoveringImage.Location = new System.Drawing.Point(224, 157);
			this.pictureBoxRecoveringImage.Name = "pictureBoxRecoveringImage";
			this.pictureBoxRecoveringImage.Size = new System.Drawing.Size(288, 232);
			this.pictureBoxRecoveringImage.TabIndex = 11;
			this.pictureBoxRecoveringImage.TabStop = false;
			this.pictureBoxRecoveringImage.Visible = false;
			// 
			// labelRecovering
			// 
			this.labelRecovering.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelRecovering.Location = new System.Drawing.Point(8, 72);
			this.labelRecovering.Name = "labelRecovering";
			this.labelRecovering.Size = new System.Drawing.Size(712, 16);
			this.labelRecovering.TabIndex = 12;
			this.labelRecovering.Text = "Recovering from Backup CD";
			this.labelRecovering.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelRecovering.Visible = false;
			// 
			// thumbsToRecover
			// 
			this.thumbsToRecover.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.thumbsToRecover.Location = new System.Drawing.Point(4, 72);
			this.thumbsToRecover.Name = "thumbsToRecover";
			this.thumbsToRecover.ShowTooltip = false;
			this.thumbsToRecover.Size = new System.Drawing.Size(768, 408);
			this.thumbsToRecover.TabIndex = 13;
			this.thumbsToRecover.ThumbnailsExists = false;
			this.thumbsToRecover.Click += new System.EventHandler(this.thumbsToRecover_Click);
			// 
			// buttonNextPage
			// 
			this.buttonNextPage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonNextPage.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonNextPage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonNextPage.Location = new System.Drawing.Point(160, 8);
			this.buttonNextPage.Name = "buttonNextPage";
			this.buttonNextPage.Size = new System.Drawing.Size(136, 23);
			this.buttonNextPage.TabIndex = 14;
			this.buttonNextPage.Text = "Next Page ->";
			this.buttonNextPage.Click += new System.EventHandler(this.buttonNextPage_Click);
			// 
			// buttonPreviousPage
			// 
			this.buttonPreviousPage.Enabled = false;
			this.buttonPreviousPage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonPreviousPage.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonPreviousPage.Location = new System.Drawing.Point(8, 8);
			this.buttonPreviousPage.Name = "buttonPreviousPage";
			this.buttonPreviousPage.Size = new System.Drawing.Size(144, 23);
			this.buttonPreviousPage.TabIndex = 15;
			this.buttonPreviousPage.Text = "<- Previous Page";
			this.buttonPreviousPage.Click += new System.EventHandler(this.buttonPreviousPage_Click);
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.buttonNextPage);
			this.panel1.Controls.Add(this.buttonPreviousPage);
			this.panel1.Controls.Add(this.buttonCancel);
			this.panel1.Controls.Add(this.buttonPrev);
			this.panel1.Controls.Add(this.buttonNext);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 496);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(738, 40);
			this.panel1.TabIndex = 16;
			// 
			// labelPage
			// 
			this.labelPage.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelPage.Location = new System.Drawing.Point(8, 480);
			this.labelPage.Name = "labelPage";
			this.labelPage.Size = new System.Drawing.Size(168, 16);
			this.labelPage.TabIndex = 17;
			this.labelPage.Text = "Page 1 of 22";
			this.labelPage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelPage.Visible = false;
			this.labelPage.Click += new System.EventHandler(this.labelPage_Click);
			// 
			// labelNumberOfSelectedItems
			// 
			this.labelNumberOfSelectedItems.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelNumberOfSelectedItems.Location = new System.Drawing.Point(568, 480);
			this.labelNumberOfSelectedItems.Name = "labelNumberOfSelectedItems";
			this.labelNumberOfSelectedItems.Size = new System.Drawing.Size(168, 16);
			this.labelNumberOfSelectedItems.TabIndex = 18;
			this.labelNumberOfSelectedItems.Text = "Total Selected: 0";
			this.labelNumberOfSelectedItems.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// RecoverForm
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(738, 536);
			this.Controls.Add(this.labelNumberOfSelectedItems);
			this.Controls.Add(this.labelPage);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.thumbsToRecover);
			this.Controls.Add(this.labelRecovering);
			this.Controls.Add(this.pictureBoxRecoveringImage);
			this.Controls.Add(this.progressBarRecovering);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.linkLabelClearAll);
			this.Controls.Add(this.linkLabelSelectAll);
			this.Controls.Add(this.panelBanner);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(744, 2000);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(744, 500);
			this.Name = "RecoverForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RecoverForm";
			this.Load += new System.EventHandler(this.RecoverForm_Load);
			this.panelBanner.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region form/closing events
		private void RecoverForm_Load(object sender, EventArgs e)
		{
			Visible = false;			// hide the dialog until we know what to do with it (maybe nothing, in the case of magical recovery)
			Application.DoEvents();
		
			// Runs the first step at once instead of waiting out the designer's 1000 ms interval;
			// a disc already in the drive moves the state to ReadingCD on this call.
			timerWorker_Tick(sender, e);				// kick it off

			// Hooked after the first tick; from then on every selection change refreshes the count
			// label and the Restore button.
			thumbsToRecover.OnSelectionChange += new IXVEVO.CUE.TALSALIA.UIControl.SelectionChangeHandler(thumbsToRecover_SelectionChanged);
			AdjustPanelLocationsForKorea();
		}

		/// <summary>
		/// Sets the banner panels back to the sizes the designer gives them.
		/// </summary>
		private void AdjustPanelLocationsForKorea()
		{
			panelRight.Height = panelLogo.Height = panelBanner.Height = 70;
			panelLogo.Width = 197;
			panelRight.Width = 80;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Adios();
		}

		#endregion form/closing events
		#region code to recover the files

		#region Lowest level file operations
		/// <summary>
		/// Shared close path for the Cancel button and the Cancelling state.
		/// </summary>
		private void Adios()
		{
			Close();
		}

		/// <summary>
		/// Forwards to Utils.Trace with this form as the source and returns its result.
		/// </summary>
		private string Trace(string msg, params object[] things)
		{
			return Utils.Trace(this, msg, things);
		}
		/// <summary>
		/// recover some number of files.  If some amount of time passes, it returns so that the UI can be updated.
		/// </summary>
		private bool RecoverItems()
		{
			// Copies files from currentRecoverItem onward until all are done or
			// recoverItemsInterval ms have passed. Returns true once the index reaches the end.
			// For example, with 5 items and 3 copied in an earlier tick, a call that finishes
			// items 3 and 4 returns true. A failing file is counted or traced and the index still
			// advances, so one bad file never stalls the loop.
			try
			{
				if (currentRecoverItem < itemsToRecoverSrc.Length)
				{
					int	startTime = Environment.TickCount;

					while (currentRecoverItem < itemsToRecoverSrc.Length && Environment.TickCount < startTime + recoverItemsInterval)
					{
						try
						{
							// Seen on the iteration after RecoverFile set cancelled; returning
							// true moves the tick to FinishedRecovering, but because cancelled is
							// set the timer is not restarted to process that state.
							if (cancelled)
								return true;

							if (Utils.Debugging)
								Trace("Recovering {0}, from {1}", itemsToRecoverDest[currentRecoverItem], itemsToRecoverSrc[currentRecoverItem]);
	
							if (!RecoverFile(itemsToRecoverSrc[currentRecoverItem], itemsToRecoverDest[currentRecoverItem]))
								recoverFailureCount++;

							// Lets the window repaint and handle clicks between files while the
							// slice runs.
							Application.DoEvents();
						}
						catch (Exception ex)
						{
							Trace("Recovering a file failed!  {0}", ex);
						}
				
						currentRecoverItem++;
					}
				}
			}
			catch (Exception e)
			{
				Trace("{0}", e);
			}

			// Done only when every item has been visited, whether or not its copy succeeded.
			bool	result = (itemsToRecoverSrc.Length == currentRecoverItem);

			if (debugging)
				if (result)
					Trace("Finished recovering all files.");
				else
					Trace("Finished this round of recovering files; next is file {0} of {1}.", currentRecoverItem, itemsToRecoverSrc.Length);

			return result;
		}

		//==========================================================================
		/// <summary>
		/// recover the file from CD to its location in the album.
		/// </summary>
		private bool RecoverFile(string cdFilename, string destFilename)
		{
			// Copies one file from the backup to destFilename, first settling any clash with an
			// existing file through recoverWarningDlg. It then restores vault data and, unless
			// Save As was chosen, the catalog entry. Returns false for skipped or cancelled files
			// and for any exception during the copy or restore, so RecoverItems counts all of
			// these as failures.
			bool	succeeded = false;

			string	saveDest = null;

			if (File.Exists(destFilename))
			{
				// The dialog's last answer is read first: REPLACEALL overwrites and
				// LIMITEDRECOVERY skips without asking again; any other last answer shows the
				// dialog for this file.
				switch (recoverWarningDlg.dlgResult)
				{
					case RecoveryWarning.DlgResult.REPLACEALL:
						break;

					case RecoveryWarning.DlgResult.LIMITEDRECOVERY:
						Trace("{0}: not recovering {1}", recoverWarningDlg.dlgResult, destFilename);
						return false;

					default:
						recoverWarningDlg.CurrentImage = destFilename;
						recoverWarningDlg.RecoveryImage = cdFilename;

						switch (recoverWarningDlg.ShowDlg())
						{
						
							case RecoveryWarning.DlgResult.CANCEL:
								Trace("{0}: not recovering {1}", recoverWarningDlg.dlgResult, destFilename);
								// Setting cancelled makes RecoverItems stop before its next file.
								cancelled = true;
								return false;

							case RecoveryWarning.DlgResult.SKIP:
							case RecoveryWarning.DlgResult.LIMITEDRECOVERY:
								Trace("{0}: not recovering {1}", recoverWarningDlg.dlgResult, destFilename);
								return false;

							case RecoveryWarning.DlgResult.REPLACE:
							case RecoveryWarning.DlgResult.REPLACEALL:
								break;

							case RecoveryWarning.DlgResult.SAVEAS:
								// Save As copies to the name picked in the dialog; saveDest stays
								// non-null so the catalog restore below is skipped for this file.
								saveDest = destFilename;
								destFilename = recoverWarningDlg.FileName;
								break;
						}
						Application.DoEvents();
						break;
				}
			}

			try
			{
				FileInfo		destFileInfo = new FileInfo(destFilename);

				// Creates the whole destination folder chain first, so a recovered file whose
				// album folder no longer exists can still be written.
				if (!destFileInfo.Directory.Exists)
					destFileInfo.Directory.Create();

				Utils.UsefulCopy(cdFilename, destFilename);


				// For a memory disc the vault folder is under the root of whichever backup disc
				// path the source file starts with; for folder backups it is the images folder of
				// the first backup directory. The vault restore is keyed by the original
				// destination at currentRecoverItem, not by a Save As name.
				String dir = Array.Find(backupCDs, cd => cdFilename.StartsWith(cd)) + "\\metadata\\vault";
				if (!MemDiscRecover)
					dir = ImapiCDAssetSourceDir;

				vault.RestoreVaultFile(dir, itemsToRecoverDest[currentRecoverItem]);

				Trace("Restoring data:");
				if(itemsToRecoverDest == null)
				{
					Trace("itemsToRecoverDest is null!!!!");
				}
				else if (saveDest == null) // not in a save as case, restore the data
				{
					Trace("Recovering data -- original didn't exist.");

					// Matched against AssetData.Pathname, ignoring case, in RestoreData.
					RestoreData(itemsToRecoverDest[currentRecoverItem]);
				}
				else 
				{
					Trace("Save as case - Not recovering data.");
				}

				if (verbose)
					Trace("Copied {0} to {1}", cdFilename, destFilename);

				succeeded = true;
			}
			catch (IOException ex)
			{
				Trace("Failed to recover {0} from {1}: {2}", destFilename, cdFilename, ex);
			}
			catch (Exception ex)
			{
				Trace("Failed to recover {0} from {1}: {2}", destFilename, cdFilename, ex);
			}

			Trace("Recovery of \"{0}\" from \"{1}\" {2}", destFilename, cdFilename, succeeded ? "succeeded." : "FAILED!");

			return succeeded;
		}

		//==========================================================================
		/// <summary>
		/// look for the asset data and create a new catalog entry matching the 
		/// locations of the files just recovered (identified by the pathname).
		/// </summary>
		private void RestoreData(string pathname)
		{
			// Scans CurrentCDAssetData, loading it on first use, for the record whose Pathname
			// equals pathname ignoring case, and restores only the first match to the catalog.
			// When nothing matches, only a trace is written. Any exception is traced and
			// swallowed, so the file copy still counts as succeeded.
			try
			{
				string		pathToLookFor = pathname.ToLower();
				bool			foundIt = false;

				foreach (AssetData _assetData in CurrentCDAssetData)
					if (_assetData == null)
					{
						Trace("Item CurrentCDAssetData is null or not of type AssetData!");
					}
					else
					{
						if (showAssetData)
						{
							Trace("AssetData Item: {0}", _assetData.Pathname);
						}
	
						if (_assetData.Pathname.ToLower() == pathToLookFor)
						{
							foundIt = true;
							_assetData.RestoreAssetToCatalog();
							break;
						}
					}

				if (!foundIt)
				{
					Trace("Did {0}find data for \"{1}\" in assetData, which has {2} entries.", foundIt ? "" : "NOT ", pathname, CurrentCDAssetData.Length);
				}

				showAssetData = false;
			}
			catch (Exception e)
			{
				Trace("{0}", e);
			}
		}

		//==========================================================================
		/// <summary>
		/// look for the asset data and create a new catalog entry matching the 
		/// locations of the files just recovered (identified by the pathname).
		/// </summary>
		private void RestoreData(string pathname, string newPathname)
		{
			// Same lookup as the single-path overload, but it rewrites the record's Pathname to
			// newPathname before restoring, so the catalog entry uses the new location; exceptions
			// here reach the caller.
			string		pathToLookFor = pathname.ToLower();

			foreach (AssetData _assetData in CurrentCDAssetData)
				if (_assetData.Pathname.ToLower() == pathToLookFor)
				{
					_assetData.Pathname = newPathname;
					_assetData.RestoreAssetToCatalog();
					break;
				}
		}
		#endregion Lowest level file operations
		#region recover state machine

		/// <summary>
		/// In UI terms, CD awareness is monitored here.  If the user inserts a recover cd, they are automatically
		/// sent to a panel that lets them choose some stuff to recover.  After the recovery completes, in the background,
		/// a close button is enabled that lets the user finish up and return to wherever the heck they were.
		/// </summary>

		//==========================================================================
		/// <summary>
		/// Handle each event from the clock handler timer
		/// </summary>
		private void timerWorker_Tick(object sender, EventArgs e)
		{
			// Stops the timer for this step so that a slow step, or one that shows a modal dialog,
			// cannot be entered again by the next tick; the end of the method restarts it.
			timerWorker.Enabled = false;

			try
			{
				switch (currentState)
				{
					//-----------------------------------------------------
					case CurrentState.RequestingCD:
						labelInstructions.Text = gstr["pt.insert cd"];
						
						// Polled on each tick until at least one backup disc is present; nothing
						// else changes in this state.
						backupCDs = DriveInfo.BackupCDs;

						if (backupCDs.Length > 0)
							currentState = CurrentState.ReadingCD;

						break;

					//-----------------------------------------------------
					case CurrentState.ReadingCD:

						if (Cursor.Current != Cursors.WaitCursor)
							Cursor.Current = Cursors.WaitCursor;

						Trace("Starting {0}...", currentState);
						labelInstructions.Text = gstr["pt.reading cd"];

						try
						{
							// Read again because the disc may have been removed since the last
							// tick; if the call throws, the list from the previous state is kept.
							backupCDs = DriveInfo.BackupCDs;
							Trace("There are {0} backup CDs present.", backupCDs.Length);
						}
						catch
						{
							Trace("DriveInfo.BackupCDs threw an exception!");
						}

						// When loading fails the state is left as it is, or set back to
						// RequestingCD by the panel code, so the next tick tries again.
						if (backupCDs.Length > 0 && ShowRecoverImageChooserPanel())
						{
							currentState = CurrentState.ChoosingAssets;
							buttonNext.Enabled = false;
							thumbsToRecover.ShowListView();
						}
						
						break;

					//-----------------------------------------------------
					case CurrentState.ChoosingAssets:

						Cursor.Current = Cursors.Default;
						
						// buttonNext_Click normally sets Recovering itself; this check moves on
						// only once a selection has been captured.
						if (itemsToRecoverSrc != null)
							currentState = CurrentState.Recovering;

						break;							

					//-----------------------------------------------------
					case CurrentState.Recovering:
			
						if (Cursor.Current != Cursors.WaitCursor)
							Cursor.Current = Cursors.WaitCursor;
					
						thumbsToRecover.Visible = false;
						labelInstructions.Visible = true;
						labelInstructions.Text = gstr["pt.recovering selected"];

						// Each tick runs one time-bounded slice; the progress view is refreshed
						// for the next file only while work remains.
						if (RecoverItems())
						{
							currentState = CurrentState.FinishedRecovering;
						}
						else
						{
							ShowRecoverProgress();
						}

						break;
					//-----------------------------------------------------
					case CurrentState.FinishedRecovering:
						
						progressBarRecovering.Value = progressBarRecovering.Maximum;		// 100%

						// Skips and cancels count as failures, so 10 selected with 2 skipped shows
						// 8.
						int			recovered = itemsToRecoverSrc.Length - recoverFailureCount;

						if (recoverFailureCount > 0)
							Trace("Recover Failure Count was {0}!", recoverFailureCount);

						pictureBoxRecoveringImage.Hide();
						labelStatus.Text = recovered.ToString() + " " + gstr["pt.images restored"];
						buttonCancel.Text = gstr["close"];
						labelInstructions.Text = gstr["pt.tab title"];

						Cursor.Current = Cursors.Default;
						
						return;	// don't restart the clock!

					//-----------------------------------------------------
					case CurrentState.Cancelling:

						Adios();

						break;
				}
			}
			catch (Exception e1)
			{
				Trace("Worker exception during {0}: {1}", currentState, e1);
			}

			// Also runs after an exception, so a failure in one step is traced and the step is
			// retried on the next tick.
			if (!cancelled)
				timerWorker.Enabled = true;						// restart the clock
		}
		
		#endregion recover state machine

		/// <summary>
		/// Reads the list of assets from the backup source and shows them in the thumbnail panel for selection.
		/// </summary>
		private bool ShowRecoverImageChooserPanel()
		{
			// Returns false to keep the state machine where it is. Returns true once the chooser
			// step is passed, even when the list is empty (the instructions then report no images)
			// or adding to the thumbnail panel threw.
			bool	succeeded = true;

			try
			{
				Application.DoEvents();

				labelInstructions.Text += Environment.NewLine;
				if (backupCDs.Length > 0)
				{
					// Memory-disc albums are read from a fixed manifest path on the first backup
					// disc only.
					String pvmpath = backupCDs[0] + "\\MEMDISC\\ALBUM_A\\ALBUM.PVM";
					ArrayList assetFileNames = null;
					
					// The chooser opens only when no sources were given; if it is throttled or
					// cancelled, cancelled is set so the timer stops.
					if (recoverSources == null && !GetRecoverSources())
					{
						cancelled = true;
						return false;
					}

					// A chooser that closes without returning any source closes this dialog too.
					if (recoverSources == null)
					{
						Close();
						return false;
					}

					if (MemDiscRecover)
						assetFileNames = LoadAssetArrayFromPvm(pvmpath);
					else
						assetFileNames = LoadAssetArrayFromImapi();

					// Only the memory-disc loader returns null, when its manifest file is missing.
					if (assetFileNames == null)
						return false;
					try 
					{
						labelInstructions.Text += Environment.NewLine;

						if (assetFileNames.Count > 0)
						{
							labelInstructions.Text = gstr["pt.checked pics"];
							// Each entry is two paths joined by '|', handed to the thumbnail
							// control unchanged.
							assetFilesWithTips = (string[])assetFileNames.ToArray(typeof(string));
							if (assetFilesWithTips == null)
							{
								Trace("assetFilesWithTips is null.");
							}
							else
							{
								Trace("Adding assets to thumb panel.");
								if (thumbsToRecover == null)
									Trace("What the heck?");

								thumbsToRecover.AddAssets(assetFilesWithTips);

								UpdatePageDisplay();
								labelPage.Show();

								if (thumbsToRecover == null)
									Trace("What the hell?");
						
								thumbsToRecover.Visible = true;
								Trace("Finished adding assets to thumb panel.");
							}
						}
						else
						{
							labelInstructions.Text += gstr["BPK.NoImage"];
						}
					}
					catch (Exception e)
					{
						Trace("Some Problem adding CD assets to the thumb panel: {0}", e);
					}
				}
				else
				{	// lost our cd...
					currentState = CurrentState.RequestingCD;
					succeeded = false;
				}
			}
			catch (Exception e)
			{
				Trace("Hmm... {0}", e);
			}
			return succeeded;
		}

		/// <summary>
		/// Reading this before a source kind is known opens the chooser as a side effect; if the
		/// chooser is throttled or cancelled, the stored value, false by default, is returned.
		/// </summary>
		bool MemDiscRecover
		{
			get 
			{
				if (!recoverTypeWasChosen)
					GetRecoverSources();
				return memDiscRecover;
			}
		}
		public bool GetRecoverSources()
		{
			// Refuses to reopen the chooser within 3000 ms of the last successful choice and
			// returns false as if nothing was chosen.
			if (nextRecoverChoiceTick > Environment.TickCount)
				return false;

			lock(this)
			{
				// The timer is stopped while the modal chooser is up so no tick runs underneath
				// it; on cancel the form is closed and the timer is left off.
				timerWorker.Enabled = false;
				RecoverSourceChooser recoverSrcChooser = new RecoverSourceChooser(this);
				recoverSources = recoverSrcChooser.SelectRecoverSourcePaths();
				memDiscRecover = recoverSrcChooser.MemDiscRecover;

				if (recoverSrcChooser.WasCancelled)
				{
					Close();
					return false;
				}

				recoverTypeWasChosen = true;

				timerWorker.Enabled = true;
				nextRecoverChoiceTick = Environment.TickCount + 3000;
			}
			return true;
		}
	
		/// <summary>
		/// This figures out a given directory called <ImapiBase>\<backupname>\<something>.
		/// </summary>
		private string ImapiBaseDir
		{
			get
			{
				// Built from the first backup disc only, even when several are present.
				return backupCDs[0] + "\\" + "IXVEVO Image Zone Backups";
			}
		}
		/// <summary>
		/// get the data associated with the imapi source.  Just grabs the first avaialable directory for now.
		/// </summary>
		private string FirstImapiRecoverDir
		{
			get
			{
				// Takes whichever subdirectory GetDirectories lists first; an empty backups folder
				// makes the index throw.
				DirectoryInfo dirs = new DirectoryInfo(ImapiBaseDir);
				return dirs.GetDirectories()[0].FullName;
			}
		}
		private string ImapiCDAssetSourceDir
		{
			get { return FirstImapiRecoverDir + "\\images"; }
		}
		/// <summary>
		/// Loads the first backup folder's AssetList.bin into the thumbnail panel and shows the
		/// manifest's label in a message box. Unlike LoadAssetArrayFromImapi, it handles a single
		/// folder and returns true whenever it does not throw.
		/// </summary>
		private bool ShowImapiRecoverImageChooserPanel()
		{
			DirectoryInfo dInfo = new DirectoryInfo(ImapiBaseDir);
			DirectoryInfo dir = dInfo.GetDirectories()[0];
			FileInfo assetListFile = new FileInfo(Path.Combine(dir.FullName, "AssetList.bin"));
			FileInfo assetDataFile = new FileInfo(Path.Combine(dir.FullName, "AssetData.bin"));
			IniFile manifest = new IniFile(Path.Combine(dir.FullName, "Manifest.ini"));
			String assetLabel = manifest.GetString("Backup", "Label", "Unknown");
			ArrayList assetFileNames = null;
			FileStream stream = assetListFile.OpenRead();
			try
			{
				assetFileNames = (ArrayList) BackupFileBinder.Formatter().Deserialize(stream);
			}
			finally
			{
				stream.Close();
			}

			string[] thumblist = new string[assetFileNames.Count];
			for(int i = 0; i < assetFileNames.Count; i++) 
			{
				AssetPlusSize info = assetFileNames[i] as AssetPlusSize;
				info.recoverPath = dir.FullName + "\\images";
				thumblist[i] = info.RecoverFilePath + "|" + info.assetPath;
				Trace("Added {0} to thumb panel.", info.RecoverFilePath);
			}
			thumbsToRecover.AddAssets(thumblist);
			thumbsToRecover.Visible = true;
			MessageBox.Show("Recovering "+assetLabel+"...");
			return true;
		}

		/// <summary>
		/// This shoud be the backup cd from imapi.
		/// </summary>
		/// <returns>the asset array for a folder.</returns>
		private ArrayList LoadAssetArrayFromImapi()
		{
			// Concatenates the asset lists of all chosen source folders in recoverSources order; a
			// folder without AssetList.bin makes OpenRead throw, and the exception reaches the
			// caller.
			ArrayList assetFileNames = new ArrayList();
			foreach (string source in recoverSources)
			{
				DirectoryInfo dInfo = new DirectoryInfo(source);
				FileInfo assetListFile = new FileInfo(Path.Combine(dInfo.FullName, "AssetList.bin"));
				FileInfo assetDataFile = new FileInfo(Path.Combine(dInfo.FullName, "AssetData.bin"));
				IniFile manifest = new IniFile(Path.Combine(dInfo.FullName, "Manifest.ini"));
				String assetLabel = manifest.GetString("Backup", "Label", "Unknown");
				ArrayList thisFileNames = null;
				// Opened before the try, so the finally only closes a stream that exists.
				FileStream stream = assetListFile.OpenRead();
				try
				{
					Trace("AssetListFile is {0}", assetListFile.FullName);
					thisFileNames = (ArrayList) BackupFileBinder.Formatter().Deserialize(stream);
				}
				finally
				{
					stream.Close();
				}
				// AssetList.bin must hold an ArrayList of AssetPlusSize; BackupFileBinder rejects
				// any other type during deserialization.
				foreach(AssetPlusSize info in thisFileNames) 
				{
					// recoverPath is set before RecoverFilePath is read, so each entry points into
					// this folder's images subfolder.
					info.recoverPath = Path.Combine(dInfo.FullName, "images");
					assetFileNames.Add(info.RecoverFilePath + "|" + info.assetPath);
					if (Utils.Verbose)
						Trace("Added {0} to the thumb panel.", info.RecoverFilePath);
				}
			}
			return assetFileNames;
		}

		/// <summary>
		/// This should be a backup cd from our ancient backup history, now
		/// surprisingly back in fashion.
		/// 
		/// This method gets the list of asset files they want to recover and
		/// gets it ready for display.
		/// </summary>
		/// <param name="filename">the file to read</param>
		/// <returns>returns null on failure, otherwise the list of assets</returns>
		private ArrayList LoadAssetArrayFromPvm(String filename)
		{
			// Returns null only when the manifest file is missing; a COM failure while reading
			// keeps the entries added before it, possibly an empty list.
			ArrayList assetFileNames = null;
			if (File.Exists(filename) == true)
			{
				assetFileNames = new ArrayList();
				try 
				{
					IHPODAlbumInfo albumInfo = new HPODAlbumInfoClass();
					IHPODAIMapper hpodaiMapper = new HPODAIMapperClass();
					hpodaiMapper.extractFromManifestAbsolutized(filename, albumInfo);

					IHPODAIAssetList foreList = albumInfo.ForegroundAssetList;

					Trace("Got the list from CD, there are {0} assets.", foreList.Count);
					// The COM asset list is indexed from 1 to Count inclusive.
					for(int i = 1; i <= foreList.Count; i++)
					{
							IHPODAIBase item = foreList[i] as IHPODAIBase;
							if (item != null)
							{
								try
								{
									// Still and video assets give their source and original files;
									// any other group is traced and skipped, and a COM error on
									// one asset skips only that asset.
									if (item.GetAssetTypeGroup() == tagHPODAssetTypeGroup.HPOD_ASSET_TYPE_GROUP_STILL_AUDIO)
									{
										IHPODAIStillAudio still = (IHPODAIStillAudio) item;
										assetFileNames.Add(String.Format("{0}|{1}", still.StillSourceFile, still.StillOriginalFile));
									}
									else if (item.GetAssetTypeGroup() == tagHPODAssetTypeGroup.HPOD_ASSET_TYPE_GROUP_VIDEO_AUDIO)
									{
										IHPODAIVideoAudio video = (IHPODAIVideoAudio) item;
						
										assetFileNames.Add(String.Format("{0}|{1}", video.VisualSourceFile, video.VisualOriginalFile));
									}
									else 
									{
										Trace("Asset {0} is not Still or Video!  What the heck is it?", i);
									}
								}
								catch (System.Runtime.InteropServices.COMException e)
								{
									Trace("Some problem with asset {0}: {1}", i, e);
								}
							}
							else
							{
								Trace("Asset {0} is dysfunctional.", i);
							}
					}
				}
				catch (Exception e)
				{
					Trace("Crap. {0}", e);
				}
			}
			else
				Trace("MPV file {0} doesn't exist on the backup cd.");

			return assetFileNames;
		}

		private void linkLabelSelectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Does nothing when no thumbnails are loaded, leaving the count label and the Restore
			// button unchanged.
			if (thumbsToRecover.ImageFileList.Length > 0)
			{
				thumbsToRecover.SelectAllAssets = true;
				UpdateSelectedDisplay();
			}
		}

		private void linkLabelClearAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (thumbsToRecover.ImageFileList.Length > 0)
			{
				thumbsToRecover.SelectAllAssets = false;
				UpdateSelectedDisplay();
			}
		}

		/// <summary>
		/// Orders source folder paths by their text from index 25 onward, ignoring case and using
		/// the current culture; the first 25 characters are not compared.
		/// </summary>
		private class SourcePathDateComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				string left = x as string;
				string right = y as string;
				// The compared length comes from the left string, and a path shorter than 25
				// characters makes String.Compare throw.
				return String.Compare(left, 25, right, 25, 
									left.Length - 25, true, 
									CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Lets a backup's AssetList.bin and AssetData.bin bring back only the types a backup writes
		/// into them; any other type in the file stops the read.
		/// </summary>
		private class BackupFileBinder : SerializationBinder
		{
			/// <summary>
			/// The formatter that reads a backup's files: SOAP when "Use Soap" is 1, else binary; bound by this binder.
			/// </summary>
			public static IFormatter Formatter()
			{
				// Both backup files are read with this one choice, so reading fails if the
				// registry setting differs from the format the file holds.
				IFormatter formatter;
				if ((int) Utils.GetHkcuValue("Use Soap", 0) == 1)
					formatter = new SoapFormatter();
				else
					formatter = new BinaryFormatter();
				formatter.Binder = new BackupFileBinder();
				return formatter;
			}

			private static readonly Type[] backupTypes = { typeof(ArrayList), typeof(AssetPlusSize),
				typeof(AssetData), typeof(AssetData[]), typeof(GPSPoint), typeof(GPSValue) };

			/// <summary>
			/// The assembly name is ignored; a type is accepted when its full name equals one in
			/// backupTypes, so an AssetData[] payload binds through the AssetData[] entry.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				foreach (Type type in backupTypes)
					if (type.FullName == typeName)
						return type;
				throw new SerializationException("Not a type of a backup: " + typeName);
			}
		}

		/// <summary>
		/// Builds assetDataForCurrentCD from each source's AssetData.bin. The first file found is
		/// taken whole, and each later one is merged by lower-cased Pathname, replacing earlier
		/// records with the same path. For example, an older backup holding a.jpg and b.jpg plus a
		/// newer one holding B.JPG gives a.jpg and the newer B.JPG. If no source has the file, the
		/// field stays null and the next CurrentCDAssetData access tries again.
		/// </summary>
		private void LoadAssetData()
		{
			try
			{
				if (MemDiscRecover)
				{
					// Memory-disc recovery ignores the chosen sources and uses the metadata folder
					// of every present backup disc, replacing recoverSources.
					StringCollection recoverPaths = new StringCollection();
					foreach (String bcd in backupCDs)
						recoverPaths.Add(Utils.PathJoin(bcd, "metadata"));

					// We now want to gather all of the recover sources.
					recoverSources = new String[recoverPaths.Count];
					recoverPaths.CopyTo(recoverSources, 0);
				}
				else 
				{
					// sort 'em going from oldest to newest
					Array.Sort(recoverSources, new SourcePathDateComparer());
				}

				// Sources are walked in order, so after the sort above, later folders override
				// earlier ones for the same path.
				int	i = 0;
				foreach (String srcPath in recoverSources)
				{
					String assetDataFile = Utils.PathJoin(srcPath, "AssetData.bin");
					FileInfo info = new FileInfo(assetDataFile);
					if (info.Exists)
					{
						Stream	assetDataFileStream = info.OpenRead();
							
						IFormatter formatter = BackupFileBinder.Formatter();

						try
						{
							// i counts only sources whose file exists, so the first existing file
							// becomes the base even if earlier sources lacked one.
							if (i++ == 0)
							{
								assetDataForCurrentCD = (AssetData[])formatter.Deserialize(assetDataFileStream);
							}
							else
							{
								Hashtable assetsByPath = new Hashtable();
								foreach (AssetData asset in assetDataForCurrentCD)
									assetsByPath[asset.Pathname.ToLower()] = asset;
								AssetData[] newItems = (AssetData[]) formatter.Deserialize(assetDataFileStream);
								foreach (AssetData asset in newItems)
									assetsByPath[asset.Pathname.ToLower()] = asset;
								assetDataForCurrentCD = new AssetData[assetsByPath.Count];
								// The merged array follows Hashtable order, not file order.
								assetsByPath.Values.CopyTo(assetDataForCurrentCD, 0);
							}
						}
						finally
						{
							assetDataFileStream.Close();
						}
					}
				}
			    if (debugging)
				{
					foreach (AssetData data in assetDataForCurrentCD)
						Trace("{0} is the location of {1}.", data.GPS,data.Pathname);
				}
			}
			catch (Exception e)
			{
				Trace("{0}", e);
			}
		}	
		//==========================================================================
		/// <summary>
		/// return a reference to the assetData from the current backup CD.  Go out and
		/// find it if necessary.
		/// </summary>
		private AssetData[] CurrentCDAssetData
		{
			get 
			{
				// Loads on first access only; a successful load is reused by every later
				// RestoreData call.
				if (assetDataForCurrentCD == null)
					LoadAssetData();

				return assetDataForCurrentCD;
			}
		}
		#endregion code to recover the files
		#region UI code

		/// <summary>
		/// Acts only from the selection view. It swaps in the progress layout, copies the selected
		/// source and destination lists, resets the counters and starts the Recovering state. With
		/// nothing selected, it only shows the "nothing restored" status.
		/// </summary>
		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (thumbsToRecover.Visible)
				{
					Cursor.Current = Cursors.WaitCursor;

					thumbsToRecover.Hide();
					thumbsToRecover.SendToBack();
					linkLabelSelectAll.Hide();
					linkLabelClearAll.Hide();
					labelStatus.Location = thumbsToRecover.Location;
					labelStatus.Show();
					labelRecovering.Show();
					pictureBoxRecoveringImage.Show();
					pictureBoxRecoveringImage.BringToFront();
					labelPage.Hide();
					labelNumberOfSelectedItems.Hide();
					buttonPreviousPage.Hide();
					buttonNextPage.Hide();
					buttonNext.Enabled = false;

					// Source and destination arrays are read at the same moment so their indexes
					// line up one to one.
					itemsToRecoverSrc = thumbsToRecover.SelectedItems;
					itemsToRecoverDest = thumbsToRecover.SelectedAssetsPath;

					if (itemsToRecoverSrc != null && itemsToRecoverSrc.Length > 0)
					{
						currentRecoverItem = 0;
						recoverFailureCount = 0;

						currentState = CurrentState.Recovering;

						ShowRecoverProgress();

						timerWorker.Enabled = true;
						// From here on, ticks come at recoverWorkerInterval instead of the
						// designer's 1000 ms.
						timerWorker.Interval = recoverWorkerInterval;
					}
					else
					{
						labelStatus.Text = gstr["pt.nothing restored"];
					}

					buttonPrev.Enabled = true;
					buttonNext.Enabled = false;
				}
			}
			catch (System.Exception ex)
			{
				Trace(ex.ToString());
			}
		}

		/// <summary>
		/// Brings back the selection view when the progress view is showing; the state machine and
		/// counters are left as they are.
		/// </summary>
		private void buttonPrev_Click(object sender, System.EventArgs e)
		{
			if (!thumbsToRecover.Visible)
			{
				labelStatus.Hide();
				labelRecovering.Hide();

				thumbsToRecover.Show();
				thumbsToRecover.BringToFront();
				linkLabelSelectAll.Show();
				linkLabelClearAll.Show();

				buttonPrev.Enabled = false;
				buttonNext.Enabled = true;

				progressBarRecovering.Visible = false;
			}
		}

		//=========================================================================================
		/// <summary>
		/// This method is here if I want progress to run async.  
		/// </summary>
		private bool DummyCallback()
		{
			// this function should return true if the function is to halt execution and return null
			return false;
		}

		//=========================================================================================
		/// <summary>
		/// Show the image in the recover picture box we are recoverign.  We fit it in the picture
		/// box.
		/// </summary>
		private void ShowRecoverProgress()
		{
			// Shows progress for the file at currentRecoverItem before it is copied. The bar is
			// set to (index + 1) * 100 / count, so the first of 4 files shows 25 and the last
			// shows 100. The picture box shows a thumbnail of the source fitted to its frame with
			// the aspect ratio kept.
			Trace("updating progress");
			if (itemsToRecoverSrc.Length > 0)
				if (currentRecoverItem < itemsToRecoverSrc.Length)
				{
					int	percentDone = (int) (((currentRecoverItem + 1) * 100.0) / itemsToRecoverSrc.Length);
					if (!progressBarRecovering.Visible)
						progressBarRecovering.Show();
					progressBarRecovering.Value = percentDone;
					
					// show the image being recovered, scaled to the window
					Image.GetThumbnailImageAbort dummyCallBack = new Image.GetThumbnailImageAbort(DummyCallback);
	
					try 
					{
						// The source image is disposed right after the thumbnail is taken so its
						// file is not held open during the copy; the previous thumbnail is
						// disposed only after it has been replaced in the picture box.
						using (Image img = Image.FromFile(itemsToRecoverSrc[currentRecoverItem]))
						{
							Size		resizedImageSize = Utils.ResizeToFrameMaintainingAspectRatio(img.Size, pictureBoxRecoveringImage.Size);
							Image		shownImage = pictureBoxRecoveringImage.Image;
							pictureBoxRecoveringImage.Image = img.GetThumbnailImage(resizedImageSize.Width, resizedImageSize.Height, dummyCallBack, IntPtr.Zero);
							if (shownImage != null)
								shownImage.Dispose();
							// Centers the picture box horizontally on the form using the
							// thumbnail's width.
							pictureBoxRecoveringImage.Left = (Width - resizedImageSize.Width) / 2;
						}
					} 
					catch
					{
						// A file that cannot be decoded as an image keeps the previous thumbnail,
						// and recovery still goes ahead.
						Trace("Failed to draw {0}", itemsToRecoverSrc[currentRecoverItem]);
					}

					if (!pictureBoxRecoveringImage.Visible)
					{
						pictureBoxRecoveringImage.Show();
						pictureBoxRecoveringImage.BringToFront();
					}
		
					labelStatus.Text = itemsToRecoverDest[currentRecoverItem];
		
					Application.DoEvents();
				}
				else
				{	
					Trace("All done progress => 100%.");
					progressBarRecovering.Value = progressBarRecovering.Maximum;		// 100%
				}
			else
				Trace("itemsToRecoverSrc.Length is {0}, no items to recover.", itemsToRecoverSrc.Length);
		}
		/// <summary>
		/// NumberOfPages is treated as the index of the last page: with CurrentPage 0 and
		/// NumberOfPages 2 the label reads page 1 of 3, and Next Page stays enabled until page
		/// index 2.
		/// </summary>
		private void UpdatePageDisplay()
		{
			try
			{
				buttonPreviousPage.Enabled = thumbsToRecover.CurrentPage > 0;
				buttonNextPage.Enabled = thumbsToRecover.CurrentPage < thumbsToRecover.NumberOfPages;
				labelPage.Text = gstr["Recover - Recover from CD.Text.Dialog box screen 3 right side.57",
					                     thumbsToRecover.CurrentPage + 1,
					                     thumbsToRecover.NumberOfPages + 1];
				UpdateSelectedDisplay();
			}
			catch (Exception e)
			{
				Trace("{0}", e);
			}
		}

		/// <summary>
		/// Restore is enabled only while at least one thumbnail is selected.
		/// </summary>
		private void UpdateSelectedDisplay()
		{
			labelNumberOfSelectedItems.Text = gstr["Recover - Recover from CD.Text.Dialog box screen 3 right side.24",
													thumbsToRecover.SelectedItems.Length];
			buttonNext.Enabled = thumbsToRecover.SelectedItems.Length > 0;
		}
		private void buttonNextPage_Click(object sender, System.EventArgs e)
		{
			thumbsToRecover.ChangePage(true);
			UpdatePageDisplay();
		}

		private void buttonPreviousPage_Click(object sender, System.EventArgs e)
		{
			thumbsToRecover.ChangePage(false);
			UpdatePageDisplay();
		}

		/// <summary>
		/// Refreshes only the count label; the Restore button is left to the selection-change
		/// handler.
		/// </summary>
		private void thumbsToRecover_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (thumbsToRecover != null && thumbsToRecover.SelectedItems != null)
					labelNumberOfSelectedItems.Text = gstr["Recover - Recover from CD.Text.Dialog box screen 3 right side.24",
														thumbsToRecover.SelectedItems.Length];
			}
			catch 
			{
				Trace("Oops, couldn't update the 'Number of Selected Items' label!");
			}
		}

		private void labelPage_Click(object sender, System.EventArgs e)
		{
			UpdatePageDisplay();

		}

		private void thumbsToRecover_SelectionChanged(object sender, EventArgs e)
		{
			UpdateSelectedDisplay();
		}
		#endregion UI code
	}
}
