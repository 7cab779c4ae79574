/*
 * Runs a four-page wizard dialog that backs up assets to one or more CD or DVD discs. The user
 * picks full or incremental backup, then media, then drive, and Write on the last page starts the
 * burn. usingImapi picks one of two write paths. The default path steps a MemDiscBackupDisc
 * through its phases on each timerTaskMaster tick. The IMAPI path stages files through an
 * ImapiBackupDisc and burns them with the AxDSK_WRIT control, which lives on its own host form.
 * Both paths report to the same progress bar and time-left label, and IMAPI block progress is
 * first rescaled by a prefilter. InitializeTextAndWhatnot must run before the wizard is used,
 * because it creates backupDisc, which most handlers use without a null check.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.AssetVault;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.ProtectTab;
using IXVEVO.CUE.TALSALIA.Utilities;
using AxDSK_WRITLib;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	public class BackupForm : System.Windows.Forms.Form
	{

		/// <summary>
		/// Both flags are copied from Utils once, when the form is built. debugging also shows the
		/// eject checkbox, skips emptying the buffer on disposal and leaves EjectAfterBurn alone in
		/// PrepareDskWrite.
		/// </summary>
		private bool debugging = Utils.Debugging;
		private bool verbose = Utils.Verbose;
		/// <summary>
		/// Set in InitializeTextAndWhatnot, from the default writer speed when it is known and
		/// otherwise from a registry value.
		/// </summary>
		private int estimatedSecondsToWriteACd;
		/// <summary>
		/// Chooses the write path. True builds an ImapiBackupDisc and burns through the AxDSK_WRIT
		/// control. False builds a MemDiscBackupDisc and drives it from timerTaskMaster_Tick.
		/// </summary>
		private bool usingImapi = false;
		/// <summary>
		/// True unless the registry value read in the constructor is nonzero. When false,
		/// StartWritingCD adds the selected assets instead of the current CD's, and the Finished
		/// phase stops after one disc.
		/// </summary>
		private bool doRealBackup = false;
		/// <summary>
		/// Created at most once, in InitializeTextAndWhatnot, and replaced only by SetBackupDisc or
		/// BurnBackupCd.
		/// </summary>
		private BackupDisc backupDisc;
		/// <summary>
		/// Localized string table. Its indexer also takes format arguments, as in gstr["pt.writing
		/// cd x of x", current, count].
		/// </summary>
		private GString gstr;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelEstimatedTimeLeft;
		private System.Windows.Forms.Timer timerTaskMaster;
		private System.Windows.Forms.Button buttonWrite;
		private System.Windows.Forms.Panel panelBanner;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Timer timerOneShot;
		private System.Windows.Forms.Label labelBackupProgressTitle;
		private System.Windows.Forms.Label labelMoreInfo;
		private System.Windows.Forms.Label labelNoBackupWarning;
		private System.Windows.Forms.Panel panelWizard;
		private System.Windows.Forms.TabPage tabPageSelectBackupType;
		private System.Windows.Forms.TabPage tabPageChooseDrive;
		private System.Windows.Forms.TabPage tabPageWritingCD;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Label labelCurrentTask;
		private System.Windows.Forms.ComboBox comboBoxDrives;
		private System.Windows.Forms.TabControl tabControlBackupWizard;
		private System.Windows.Forms.Button buttonPrevious;
		private System.Windows.Forms.RadioButton radioButtonIncrementalBackup;
		private System.Windows.Forms.RadioButton radioButtonFullBackup;
		private System.Windows.Forms.Label labelCDLabel;
		private System.Windows.Forms.Label labelDriveName;
		private System.Windows.Forms.Label labelBackupPreference;
		private System.Windows.Forms.Timer timerLoadDriveList;
		private System.Windows.Forms.Label labelBackupPref;
		private System.Windows.Forms.Label labelActualDiscLabel;
		private System.Windows.Forms.PictureBox bullet3;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label labelFullDescription;
		private System.Windows.Forms.Label labelIncrementalDescription;
		private System.Windows.Forms.PictureBox bullet4;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.Panel panelLogo;
		private System.Windows.Forms.PictureBox pictureBoxDriveIcon;
		private System.Windows.Forms.PictureBox pictureBoxBackupGraphic;
		private System.Windows.Forms.TabPage tabPageMediaSelection;
		private System.Windows.Forms.GroupBox groupBoxMedia;
		private System.Windows.Forms.RadioButton radioButtonDVDRW;
		private System.Windows.Forms.RadioButton radioButtonCDRW;
		private System.Windows.Forms.PictureBox bullet2;
		private System.Windows.Forms.PictureBox bullet1;
		private System.Windows.Forms.Label labelTimeEstimate;
		private System.Windows.Forms.Label labelCDCountEstimate;
		/// <summary>
		/// CD statistics calculator. It is built with its default capacity in the constructor.
		/// </summary>
		BackupCDStatsCalculator backupCDStats;
		/// <summary>
		/// Points at whichever calculator matches the chosen media. radioButtonCDRW_CheckedChanged
		/// swaps it, and radioButtonBackupType_CheckedChanged reads from it.
		/// </summary>
		BackupCDStatsCalculator backupStats;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelRecommendedMedia;
		private System.Windows.Forms.CheckBox checkBoxEjectAfterWrite;
		private System.Windows.Forms.Label labelSpeedDisclaimer;
		/// <summary>
		/// Built with a DVD capacity the first time DVD media is chosen.
		/// </summary>
		private BackupCDStatsCalculator backupDVDStats;
		
		/// <summary>
		/// Environment.TickCount at the last retry message, which ShowRetryMessage compares
		/// against.
		/// </summary>
		int retryMessageLastShown = 0;
		/// <summary>
		/// Boundaries of each task's slice of the progress bar. IncrementProgressBar indexes it by
		/// task id.
		/// </summary>
		int[] ranges;
		int nextCd;  // -- 0-based index of next CD to write; incremented if an overfille CD must be skipped.

		/// <summary>
		/// Default writer drive found in Load. It is null when DriveInfo reports none, and then the
		/// control's drive is left unset.
		/// </summary>
		string cdWriterDrive;
		/// <summary>
		/// Start of the current IMAPI write. axDSK_WRIT1_NotifyBlockProgress measures elapsed time
		/// from here for the time-left label.
		/// </summary>
		DateTime startedImapiWrite;
		bool imapiWritingStarted;
		/// <summary>
		/// MinValue makes the first AvailableDiscSpace read query the drive. WriteImapiCd sets it
		/// back to MinValue to force a fresh query.
		/// </summary>
		DateTime lastTimeOfAvailableSpaceCheck = DateTime.MinValue;
		private TimeSpan availableSpaceCheckInterval = new TimeSpan( 0, 0, 2, 0, 0 ); // -- two minutes
		/// <summary>
		/// Free bytes from the last drive query. It is reused until availableSpaceCheckInterval has
		/// passed.
		/// </summary>
		long availableBytesOnCurrentDisc;
		private TimeSpan timeElapsedSinceLastProgressNotification;
		private TimeSpan timeEstimateForLeadout;
		private int fudgeBlocksPerInterval = 20;
		/// <summary>
		/// MaxValue means no block event has arrived yet for this burn. StartWritingImapiCD resets
		/// it, and the prefilter replaces it with the time of the first event.
		/// </summary>
		private DateTime timeOfFirstProgressNotification;
		/// <summary>
		/// Time of the first notice whose completed count reached the total. From then on the
		/// prefilter paces progress by the clock.
		/// </summary>
		private DateTime timeOfFirst100PercentProgressNotification;
		/// <summary>
		/// How many notices have reached the raw total during this burn. Zero marks the first one.
		/// The debugging trace in NotifyBurnComplete reports the count.
		/// </summary>
		private int CountOf100PercentNotifications;
		private float finalizingFudgeFactor = -1f;
		/// <summary>
		/// In seconds; it is multiplied by 1000 when added to the finalizing estimate.
		/// </summary>
		private int finalizingOverhead = 15;
		/// <summary>
		/// Scaled block total shared by all rescaled events of one burn. Zero means it has not been
		/// computed yet.
		/// </summary>
		private int fudgedTotal;
		/// <summary>
		/// Highest completed count passed on so far. The prefilter never reports less than this.
		/// </summary>
		private int lastReportedCompletedValue = 0;
		/// <summary>
		/// Last value and maximum shown by the block-progress smoothing in
		/// axDSK_WRIT1_NotifyBlockProgress. A change of maximum resets the baseline.
		/// </summary>
		private int lastProgressBarValue;
		private int lastProgressBarMax;
		/// <summary>
		/// Tick count before which verbose progress traces are held back. The block and
		/// add-progress handlers share it.
		/// </summary>
		private int nextTraceUpdate = 0;
		/// <summary>
		/// Makes the empty-backup-set dialog appear at most once per form instance.
		/// </summary>
		private bool showedEmptyIncrementalSetMsg = false;
		public bool Ready { get { return ready; } }
		bool ready = false;
		private bool ejectedFinishedCD;

		/// <summary>
		/// InitializeComponent must come first so that every control exists. Text, disc and drive
		/// setup waits for the Load event.
		/// </summary>
		public BackupForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// The shared string table is taken once and used for every label below and in the
			// handlers.
			gstr = GString.Instance;
			// The bar's slice of each task (IncrementProgressBar): started, scanning, erasing, slide show, encoding,
			// preparing, premastering, burning, after the burn, finished.
			ranges = new int[] { 0, 2, 5, 8, 10, 25, 35, 40, 90, 98, 100 };
			// backupStats starts on the CD calculator, which matches the CD radio button the
			// designer checks.
			backupCDStats = new BackupCDStatsCalculator();
			backupStats = backupCDStats;
			// The registry value defaults to 0. Any nonzero value turns on the selected-assets
			// test mode.
			doRealBackup = (int) Utils.GetHkcuValue( @"Fake Backup with Selection", 0 ) == 0;
		}

		/// <summary>
		/// Called from BackupForm_Load inside a try that only traces. An exception stops it
		/// partway, and backupDisc may then still be null.
		/// </summary>
		private void InitializeTextAndWhatnot()
		{
			double dEstimatedSecondsToWriteCd;
			
			// The writer speed is a multiple of the base CD speed. Zero or less means it is
			// unknown.
			if ( DriveInfo.DefaultCDWriterSpeed > 0 )
			{
				// 700 MB at N× takes 70/N minutes. For example, at 16× that is 262.5 s, which
				// decimal.Round rounds to even as 262.
				dEstimatedSecondsToWriteCd = ( 70.0 / DriveInfo.DefaultCDWriterSpeed ) * 60 ;	// 700 MB at N X takes 70/N minutes
				estimatedSecondsToWriteACd = (int ) decimal.Round( new decimal( dEstimatedSecondsToWriteCd), 0 );
			}
			else
			{
				// Without a known writer speed, the registry value (default 5) is taken as minutes
				// and converted to seconds.
				estimatedSecondsToWriteACd = (int) Utils.GetHkcuValue( @"Estimated Minutes Per CD", 5 ) * 60;
			}

			// The window caption and the banner title use the same localized string.
			this.Text = gstr["pt.backup to cd title"];
			labelBackupProgressTitle.Text = gstr["pt.backup to cd title"];
			buttonWrite.Text = gstr["pt.write cd"];
			// Write sits where Next is. The handlers show one and hide the other, so they never
			// appear together.
			buttonWrite.Left = buttonNext.Left;
			buttonCancel.Text = gstr["cancel"];
			buttonPrevious.Text = gstr["previous"];
			buttonNext.Text = gstr["next"];
			buttonHelp.Text = gstr["bk.helpbtn"];

			if ( usingImapi )
			{
				// Every "5" in the localized text becomes "30". The text must contain that digit
				// only in the size limit.
				labelNoBackupWarning.Text = gstr["NoBurnMessage1"].Replace( "5", "30" );
			}
			else
			{
				labelNoBackupWarning.Text = gstr["NoBurnMessage1"];
			}

			labelMoreInfo.Text = gstr["NoBurnMessage2"];
			
			// The disc and its two event subscriptions are set up only once. A second call
			// therefore does not subscribe the handlers twice.
			if ( backupDisc == null )
			{
				if ( usingImapi )
				{
					backupDisc = new ImapiBackupDisc();
				}
				else
				{
					backupDisc = new MemDiscBackupDisc();
				}
				// Progress goes to BackupDisc_ProgressNotification. A finished staging goes to
				// BackupDisc_OnBackupFinished, which starts the IMAPI burn.
				backupDisc.OnBackupProgress += new ProgressEventDelegate( this.BackupDisc_ProgressNotification );
				backupDisc.OnBackupFinished += new DiscCompletedEventDelegate( this.BackupDisc_OnBackupFinished );
			}

			// The blank-disc callback is assigned on every call, including for an existing disc.
			backupDisc.GetDisc = new GetDiscCallback( RequestNextBlankCD );
			if ( backupDisc.GetDisc == null )
				Trace( "new GetDiscCallback( RequestNextBlankCD ) returns NULL!!!!" );

			labelCurrentTask.Text = gstr["pt.insert blank"];

			labelBackupPreference.Text = gstr["Backup .Text.Dialog box screen 1 right side.17"];
			// A trailing comma is trimmed. The string is assumed to be non-empty.
			if ( labelBackupPreference.Text[labelBackupPreference.Text.Length-1] == ',' )
				labelBackupPreference.Text = labelBackupPreference.Text.Substring( 0, labelBackupPreference.Text.Length - 1 );
			radioButtonFullBackup.Text = gstr["Backup .Text.Dialog box screen 1 right side.19"];
			labelFullDescription.Text = gstr["Backup .Text.Dialog box screen 1 right side.20"];
			radioButtonIncrementalBackup.Text = gstr["Backup .Text.Dialog box screen 1 right side.22"];
			labelIncrementalDescription.Text = gstr["Backup .Text.Dialog box screen 1 right side.23"];

			// ranges must be assigned before this runs. The bar maximum is its last entry.
			progressBar1.Maximum = ranges[ranges.Length-1];

			labelCDLabel.Text = gstr["Backup .Text.Dialog box screen 5 right side.86"];

			groupBoxMedia.Text = gstr["Backup .Text.Dialog box screen 2 right side.40"];
			radioButtonCDRW.Text = gstr["Backup .Text.Dialog box screen 2 right side.41"];
			radioButtonDVDRW.Text = gstr["Backup .Text.Dialog box screen 2 right side.42"];
			// The speed caveat shows only when the localized table has that key. Otherwise its
			// label stays hidden.
			const string disClaimer = @"pt.SpeedCaveat";
			if ( gstr.Contains( disClaimer ) )
			{
				labelSpeedDisclaimer.Text = gstr[disClaimer];
				labelSpeedDisclaimer.Show();
			}
			else
				labelSpeedDisclaimer.Hide();
			
			// The recommended media text reuses the CD radio button's localized text, so the two
			// always match.
			labelRecommendedMedia.Text = gstr["Backup .Text.Initial screen right side.8"] + " " + radioButtonCDRW.Text;
			// The designer checks the box. Unchecking it here fires
			// checkBoxEjectAfterWrite_CheckedChanged, which sets EjectAfterBurn to 0. Through the
			// axDSK_WRIT1 getter, that also creates the writer's host form.
			if ( debugging )
			{
				checkBoxEjectAfterWrite.Show();
				checkBoxEjectAfterWrite.Checked = false;
			}
			// The registry value (default 2000 ms) overrides the designer's 1000 ms interval.
			timerTaskMaster.Interval = (int) Utils.GetHkcuValue( @"Taskmaster Interval", 2000 );
		}

		/// <summary>
		/// Any buffered stream data is emptied on disposal, except when debugging. Every exception
		/// is traced and none leaves Dispose.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The outer try also covers components.Dispose and base.Dispose.
			try
			{
				// Managed cleanup runs only on an explicit Dispose, not from a finalizer.
				if( disposing )
				{
					// -- empty the stream buffer now, in the event that we may have left a cd in the burner
					if ( ! debugging )
					{
						if ( backupDisc == null )
						{
							Trace( @"backDisk reference was null!" );
						}
						else
						{
							try	{ backupDisc.EmptyBuffer();	}
							catch ( Exception ex )	{ Trace( @"backupDisc.EmptyBuffer() chunked out: {0}", ex ); }
						}
					}

					// components owns the three timers created in InitializeComponent, so they are
					// disposed here as well.
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
			catch ( Exception ex )
			{
				Trace( @"Bronk: {0}", ex );
			}
		}

		/// <summary>
		/// Designer-built layout. The four tab pages are, in order, backup type, media, drive and
		/// writing, and Next and Previous walk TabIndex through that order. Write, Next and
		/// Previous start disabled, the timers start stopped, and the progress bar and several
		/// labels start hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BackupForm));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonWrite = new System.Windows.Forms.Button();
			this.panelBanner = new System.Windows.Forms.Panel();
			this.panelLogo = new System.Windows.Forms.Panel();
			this.labelBackupProgressTitle = new System.Windows.Forms.Label();
			this.panelRight = new System.Windows.Forms.Panel();
			this.panelWizard = new System.Windows.Forms.Panel();
			this.tabControlBackupWizard = new System.Windows.Forms.TabControl();
			this.tabPageSelectBackupType = new System.Windows.Forms.TabPage();
			this.labelIncrementalDescription = new System.Windows.Forms.Label();
			this.labelFullDescription = new System.Windows.Forms.Label();
			this.bullet4 = new System.Windows.Forms.PictureBox();
			this.bullet3 = new System.Windows.Forms.PictureBox();
			this.labelBackupPreference = new System.Windows.Forms.Label();
			this.radioButtonIncrementalBackup = new System.Windows.Forms.RadioButton();
			this.radioButtonFullBackup = new System.Windows.Forms.RadioButton();
			this.labelNoBackupWarning = new System.Windows.Forms.Label();
			this.labelMoreInfo = new System.Windows.Forms.Label();
			this.tabPageMediaSelection = new System.Windows.Forms.TabPage();
			this.checkBoxEjectAfterWrite = new System.Windows.Forms.CheckBox();
			this.labelRecommendedMedia = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.bullet2 = new System.Windows.Forms.PictureBox();
			this.bullet1 = new System.Windows.Forms.PictureBox();
			this.labelTimeEstimate = new System.Windows.Forms.Label();
			this.labelCDCountEstimate = new System.Windows.Forms.Label();
			this.groupBoxMedia = new System.Windows.Forms.GroupBox();
			this.radioButtonDVDRW = new System.Windows.Forms.RadioButton();
			this.radioButtonCDRW = new System.Windows.Forms.RadioButton();
			this.tabPageChooseDrive = new System.Windows.Forms.TabPage();
			this.labelDriveName = new System.Windows.Forms.Label();
			this.labelBackupPref = new System.Windows.Forms.Label();
			this.comboBoxDrives = new System.Windows.Forms.ComboBox();
			this.pictureBoxDriveIcon = new System.Windows.Forms.PictureBox();
			this.tabPageWritingCD = new System.Windows.Forms.TabPage();
			this.labelActualDiscLabel = new System.Windows.Forms.Label();
			this.labelCDLabel = new System.Windows.Forms.Label();
			this.labelCurrentTask = new System.Windows.Forms.Label();
			this.labelEstimatedTimeLeft = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.timerTaskMaster = new System.Windows.Forms.Timer(this.components);
			this.pictureBoxBackupGraphic = new System.Windows.Forms.PictureBox();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.timerOneShot = new System.Windows.Forms.Timer(this.components);
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonPrevious = new System.Windows.Forms.Button();
			this.timerLoadDriveList = new System.Windows.Forms.Timer(this.components);
			this.labelSpeedDisclaimer = new System.Windows.Forms.Label();
			this.panelBanner.SuspendLayout();
			this.panelWizard.SuspendLayout();
			this.tabControlBackupWizard.SuspendLayout();
			this.tabPageSelectBackupType.SuspendLayout();
			this.tabPageMediaSelection.SuspendLayout();
			this.groupBoxMedia.SuspendLayout();
			this.tabPageChooseDrive.SuspendLayout();
			this.tabPageWritingCD.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonCancel.Location = new System.Drawing.Point(632, 344);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(104, 23);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonWrite
			// 
			this.buttonWrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonWrite.Enabled = false;
			this.buttonWrite.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonWrite.Location = new System.Drawing.Point(176, 344);
			this.buttonWrite.Name = "buttonWrite";
			this.buttonWrite.Size = new System.Drawing.Size(112, 23);
			this.buttonWrite.TabIndex = 4;
			this.buttonWrite.Text = "&Write CD";
			this.buttonWrite.Click += new System.EventHandler(this.buttonWrite_Click);
			// 
			// panelBanner
			// 
			this.panelBanner.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.panelBanner.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelBanner.BackgroundImage")));
			this.panelBanner.Controls.Add(this.panelLogo);
			this.panelBanner.Controls.Add(this.labelBackupProgressTitle);
			this.panelBanner.Controls.Add(this.panelRight);
			this.panelBanner.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelBanner.Location = new System.Drawing.Point(0, 0);
			this.panelBanner.Name = "panelBanner";
			this.panelBanner.Size = new System.Drawing.Size(752, 71);
			this.panelBanner.TabIndex = 2;
			this.panelBanner.Paint += new System.Windows.Forms.PaintEventHandler(this.panelBanner_Paint);
			// 
			// panelLogo
			// 
			this.panelLogo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelLogo.BackgroundImage")));
			this.panelLogo.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLogo.Location = new System.Drawing.Point(0, 0);
			this.panelLogo.Name = "panelLogo";
			this.panelLogo.Size = new System.Drawing.Size(184, 71);
			this.panelLogo.TabIndex = 4;
			// 
			// labelBackupProgressTitle
			// 
			this.labelBackupProgressTitle.BackColor = System.Drawing.Color.Transparent;
			this.labelBackupProgressTitle.Font = new System.Drawing.Font("Arial", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBackupProgressTitle.Location = new System.Drawing.Point(200, 8);
			this.labelBackupProgressTitle.Name = "labelBackupProgressTitle";
			this.labelBackupProgressTitle.Size = new System.Drawing.Size(472, 48);
			this.labelBackupProgressTitle.TabIndex = 3;
			this.labelBackupProgressTitle.Text = "Backup \"My Images\" to CD";
			this.labelBackupProgressTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// panelRight
			// 
			this.panelRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelRight.BackgroundImage")));
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRight.Location = new System.Drawing.Point(672, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(80, 71);
			this.panelRight.TabIndex = 1;
			// 
			// panelWizard
			// 
			this.panelWizard.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.panelWizard.Controls.Add(this.tabControlBackupWizard);
			this.panelWizard.Location = new System.Drawing.Point(160, 80);
			this.panelWizard.Name = "panelWizard";
			this.panelWizard.Size = new System.Drawing.Size(584, 256);
			this.panelWizard.TabIndex = 3;
			// 
			// tabControlBackupWizard
			// 
			this.tabControlBackupWizard.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
			this.tabControlBackupWizard.Controls.Add(this.tabPageSelectBackupType);
			this.tabControlBackupWizard.Controls.Add(this.tabPageMediaSelection);
			this.tabControlBackupWizard.Controls.Add(this.tabPageChooseDrive);
			this.tabControlBackupWizard.Controls.Add(this.tabPageWritingCD);
			this.tabControlBackupWizard.ItemSize = new System.Drawing.Size(48, 18);
			this.tabControlBackupWizard.Location = new System.Drawing.Point(0, 0);
			this.tabControlBackupWizard.Name = "tabControlBackupWizard";
			this.tabControlBackupWizard.SelectedIndex = 0;
			this.tabControlBackupWizard.Size = new System.Drawing.Size(584, 256);
			this.tabControlBackupWizard.TabIndex = 0;
			// 
			// tabPageSelectBackupType
			// 
			this.tabPageSelectBackupType.Controls.Add(this.labelIncrementalDescription);
			this.tabPageSelectBackupType.Controls.Add(this.labelFullDescription);
			this.tabPageSelectBackupType.Controls.Add(this.bullet4);
			this.tabPageSelectBackupType.Controls.Add(this.bullet3);
			this.tabPageSelectBackupType.Controls.Add(this.labelBackupPreference);
			this.tabPageSelectBackupType.Controls.Add(this.radioButtonIncrementalBackup);
			this.tabPageSelectBackupType.Controls.Add(this.radioButtonFullBackup);
			this.tabPageSelectBackupType.Controls.Add(this.labelNoBackupWarning);
			this.tabPageSelectBackupType.Controls.Add(this.labelMoreInfo);
			this.tabPageSelectBackupType.Location = new System.Drawing.Point(4, 22);
			this.tabPageSelectBackupType.Name = "tabPageSelectBackupType";
			this.tabPageSelectBackupType.Size = new System.Drawing.Size(576, 230);
			this.tabPageSelectBackupType.TabIndex = 0;
			this.tabPageSelectBackupType.Text = "Select Backup Type";
			// 
			// labelIncrementalDescription
			// 
			this.labelIncrementalDescription.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelIncrementalDescription.Location = new System.Drawing.Point(40, 104);
			this.labelIncrementalDescription.Name = "labelIncrementalDescription";
			this.labelIncrementalDescription.Size = new System.Drawing.Size(528, 32);
			this.labelIncrementalDescription.TabIndex = 22;
			this.labelIncrementalDescription.Text = "Only backup images that have not been backed up or images that have been modified" +
				" since the last backup.";
			this.labelIncrementalDescription.Click += new System.EventHandler(this.labelIncrementalDescription_Click);
			// 
			// labelFullDescription
			// 
			this.labelFullDescription.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelFullDescription.Location = new System.Drawing.Point(40, 56);
			this.labelFullDescription.Name = "labelFullDescription";
			this.labelFullDescription.Size = new System.Drawing.Size(528, 16);
			this.labelFullDescription.TabIndex = 21;
			this.labelFullDescription.Text = "Backup all images to disc";
			this.labelFullDescription.Click += new System.EventHandler(this.labelFullDescription_Click);
			// 
			// bullet4
			// 
			this.bullet4.BackColor = System.Drawing.Color.Transparent;
			this.bullet4.Image = ((System.Drawing.Image)(resources.GetObject("bullet4.Image")));
			this.bullet4.Location = new System.Drawing.Point(24, 168);
			this.bullet4.Name = "bullet4";
			this.bullet4.Size = new System.Drawing.Size(10, 8);
			this.bullet4.TabIndex = 20;
			this.bullet4.TabStop = false;
			this.bullet4.Visible = false;
			// 
			// bullet3
			// 
			this.bullet3.BackColor = System.Drawing.Color.Transparent;
			this.bullet3.Image = ((System.Drawing.Image)(resources.GetObject("bullet3.Image")));
			this.bullet3.Location = new System.Drawing.Point(24, 204);
			this.bullet3.Name = "bullet3";
			this.bullet3.Size = new System.Drawing.Size(10, 8);
			this.bullet3.TabIndex = 19;
			this.bullet3.TabStop = false;
			this.bullet3.Visible = false;
			// 
			// labelBackupPreference
			// 
			this.labelBackupPreference.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBackupPreference.Location = new System.Drawing.Point(16, 8);
			this.labelBackupPreference.Name = "labelBackupPreference";
			this.labelBackupPreference.Size = new System.Drawing.Size(552, 23);
			this.labelBackupPreference.TabIndex = 10;
			this.labelBackupPreference.Text = "Select a backup preference";
			// 
			// radioButtonIncrementalBackup
			// 
			this.radioButtonIncrementalBackup.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonIncrementalBackup.Location = new System.Drawing.Point(24, 80);
			this.radioButtonIncrementalBackup.Name = "radioButtonIncrementalBackup";
			this.radioButtonIncrementalBackup.Size = new System.Drawing.Size(160, 16);
			this.radioButtonIncrementalBackup.TabIndex = 9;
			this.radioButtonIncrementalBackup.Text = "Incremental";
			this.radioButtonIncrementalBackup.CheckedChanged += new System.EventHandler(this.radioButtonBackupType_CheckedChanged);
			// 
			// radioButtonFullBackup
			// 
			this.radioButtonFullBackup.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonFullBackup.Location = new System.Drawing.Point(24, 32);
			this.radioButtonFullBackup.Name = "radioButtonFullBackup";
			this.radioButtonFullBackup.Size = new System.Drawing.Size(168, 16);
			this.radioButtonFullBackup.TabIndex = 8;
			this.radioButtonFullBackup.Text = "Full Backup";
			this.radioButtonFullBackup.CheckedChanged += new System.EventHandler(this.radioButtonBackupType_CheckedChanged);
			// 
			// labelNoBackupWarning
			// 
			this.labelNoBackupWarning.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelNoBackupWarning.Location = new System.Drawing.Point(40, 200);
			this.labelNoBackupWarning.Name = "labelNoBackupWarning";
			this.labelNoBackupWarning.Size = new System.Drawing.Size(528, 24);
			this.labelNoBackupWarning.TabIndex = 7;
			this.labelNoBackupWarning.Text = "Video files larger than 300 MB will not be backed up.";
			// 
			// labelMoreInfo
			// 
			this.labelMoreInfo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMoreInfo.Location = new System.Drawing.Point(192, 32);
			this.labelMoreInfo.Name = "labelMoreInfo";
			this.labelMoreInfo.Size = new System.Drawing.Size(376, 24);
			this.labelMoreInfo.TabIndex = 6;
			this.labelMoreInfo.Text = "4435 Images";
			this.labelMoreInfo.Visible = false;
			// 
			// tabPageMediaSelection
			// 
			this.tabPageMediaSelection.Controls.Add(this.labelSpeedDisclaimer);
			this.tabPageMediaSelection.Controls.Add(this.checkBoxEjectAfterWrite);
			this.tabPageMediaSelection.Controls.Add(this.labelRecommendedMedia);
			this.tabPageMediaSelection.Controls.Add(this.pictureBox1);
			this.tabPageMediaSelection.Controls.Add(this.bullet2);
			this.tabPageMediaSelection.Controls.Add(this.bullet1);
			this.tabPageMediaSelection.Controls.Add(this.labelTimeEstimate);
			this.tabPageMediaSelection.Controls.Add(this.labelCDCountEstimate);
			this.tabPageMediaSelection.Controls.Add(this.groupBoxMedia);
			this.tabPageMediaSelection.Location = new System.Drawing.Point(4, 22);
			this.tabPageMediaSelection.Name = "tabPageMediaSelection";
			this.tabPageMediaSelection.Size = new System.Drawing.Size(576, 230);
			this.tabPageMediaSelection.TabIndex = 4;
			this.tabPageMediaSelection.Text = "Media Selection";
			// 
			// checkBoxEjectAfterWrite
			// 
			this.checkBoxEjectAfterWrite.Checked = true;
			this.checkBoxEjectAfterWrite.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxEjectAfterWrite.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxEjectAfterWrite.Location = new System.Drawing.Point(56, 80);
			this.checkBoxEjectAfterWrite.Name = "checkBoxEjectAfterWrite";
			this.checkBoxEjectAfterWrite.Size = new System.Drawing.Size(160, 16);
			this.checkBoxEjectAfterWrite.TabIndex = 33;
			this.checkBoxEjectAfterWrite.Text = "Eject CD After Writing";
			this.checkBoxEjectAfterWrite.Visible = false;
			this.checkBoxEjectAfterWrite.CheckedChanged += new System.EventHandler(this.checkBoxEjectAfterWrite_CheckedChanged);
			// 
			// labelRecommendedMedia
			// 
			this.labelRecommendedMedia.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelRecommendedMedia.Location = new System.Drawing.Point(56, 40);
			this.labelRecommendedMedia.Name = "labelRecommendedMedia";
			this.labelRecommendedMedia.Size = new System.Drawing.Size(272, 16);
			this.labelRecommendedMedia.TabIndex = 32;
			this.labelRecommendedMedia.Text = "Recommended Meda: CDRW";
			this.labelRecommendedMedia.Visible = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 32);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(40, 40);
			this.pictureBox1.TabIndex = 31;
			this.pictureBox1.TabStop = false;
			// 
			// bullet2
			// 
			this.bullet2.BackColor = System.Drawing.Color.Transparent;
			this.bullet2.Image = ((System.Drawing.Image)(resources.GetObject("bullet2.Image")));
			this.bullet2.Location = new System.Drawing.Point(8, 139);
			this.bullet2.Name = "bullet2";
			this.bullet2.Size = new System.Drawing.Size(10, 8);
			this.bullet2.TabIndex = 30;
			this.bullet2.TabStop = false;
			// 
			// bullet1
			// 
			this.bullet1.BackColor = System.Drawing.Color.Transparent;
			this.bullet1.Image = ((System.Drawing.Image)(resources.GetObject("bullet1.Image")));
			this.bullet1.Location = new System.Drawing.Point(8, 107);
			this.bullet1.Name = "bullet1";
			this.bullet1.Size = new System.Drawing.Size(10, 8);
			this.bullet1.TabIndex = 29;
			this.bullet1.TabStop = false;
			// 
			// labelTimeEstimate
			// 
			this.labelTimeEstimate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTimeEstimate.Location = new System.Drawing.Point(24, 136);
			this.labelTimeEstimate.Name = "labelTimeEstimate";
			this.labelTimeEstimate.Size = new System.Drawing.Size(536, 24);
			this.labelTimeEstimate.TabIndex = 28;
			// 
			// labelCDCountEstimate
			// 
			this.labelCDCountEstimate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelCDCountEstimate.Location = new System.Drawing.Point(24, 104);
			this.labelCDCountEstimate.Name = "labelCDCountEstimate";
			this.labelCDCountEstimate.Size = new System.Drawing.Size(536, 24);
			this.labelCDCountEstimate.TabIndex = 27;
			this.labelCDCountEstimate.Text = "Estimated 1 blank discs will be required";
			// 
			// groupBoxMedia
			// 
			this.groupBoxMedia.Controls.Add(this.radioButtonDVDRW);
			this.groupBoxMedia.Controls.Add(this.radioButtonCDRW);
			this.groupBoxMedia.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxMedia.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBoxMedia.Location = new System.Drawing.Point(56, 16);
			this.groupBoxMedia.Name = "groupBoxMedia";
			this.groupBoxMedia.Size = new System.Drawing.Size(464, 56);
			this.groupBoxMedia.TabIndex = 26;
			this.groupBoxMedia.TabStop = false;
			this.groupBoxMedia.Text = "Select type of media to use:";
			// 
			// radioButtonDVDRW
			// 
			this.radioButtonDVDRW.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonDVDRW.Location = new System.Drawing.Point(240, 24);
			this.radioButtonDVDRW.Name = "radioButtonDVDRW";
			this.radioButtonDVDRW.Size = new System.Drawing.Size(216, 24);
			this.radioButtonDVDRW.TabIndex = 24;
			this.radioButtonDVDRW.Text = "&DVDRW";
			this.radioButtonDVDRW.CheckedChanged += new System.EventHandler(this.radioButtonCDRW_CheckedChanged);
			// 
			// radioButtonCDRW
			// 
			this.radioButtonCDRW.Checked = true;
			this.radioButtonCDRW.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonCDRW.Location = new System.Drawing.Point(16, 24);
			this.radioButtonCDRW.Name = "radioButtonCDRW";
			this.radioButtonCDRW.Size = new System.Drawing.Size(216, 24);
			this.radioButtonCDRW.TabIndex = 23;
			this.radioButtonCDRW.TabStop = true;
			this.radioButtonCDRW.Text = "&CDRW";
			this.radioButtonCDRW.CheckedChanged += new System.EventHandler(this.radioButtonCDRW_CheckedChanged);
			// 
			// tabPageChooseDrive
			// 
			this.tabPageChooseDrive.Controls.Add(this.labelDriveName);
			this.tabPageChooseDrive.Controls.Add(this.labelBackupPref);
			this.tabPageChooseDrive.Controls.Add(this.comboBoxDrives);
			this.tabPageChooseDrive.Controls.Add(this.pictureBoxDriveIcon);
			this.tabPageChooseDrive.Location = new System.Drawing.Point(4, 22);
			this.tabPageChooseDrive.Name = "tabPageChooseDrive";
			this.tabPageChooseDrive.Size = new System.Drawing.Size(576, 230);
			this.tabPageChooseDrive.TabIndex = 2;
			this.tabPageChooseDrive.Text = "Drive Selection";
			// 
			// labelDriveName
			// 
			this.labelDriveName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDriveName.Location = new System.Drawing.Point(96, 48);
			this.labelDriveName.Name = "labelDriveName";
			this.labelDriveName.Size = new System.Drawing.Size(120, 16);
			this.labelDriveName.TabIndex = 8;
			this.labelDriveName.Text = "IXVEVO DVD Writer 300n";
			this.labelDriveName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelDriveName.Visible = false;
			// 
			// labelBackupPref
			// 
			this.labelBackupPref.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBackupPref.Location = new System.Drawing.Point(88, 8);
			this.labelBackupPref.Name = "labelBackupPref";
			this.labelBackupPref.Size = new System.Drawing.Size(248, 32);
			this.labelBackupPref.TabIndex = 7;
			this.labelBackupPref.Text = "Backup Preference: Full";
			// 
			// comboBoxDrives
			// 
			this.comboBoxDrives.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDrives.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxDrives.Location = new System.Drawing.Point(96, 48);
			this.comboBoxDrives.Name = "comboBoxDrives";
			this.comboBoxDrives.Size = new System.Drawing.Size(64, 23);
			this.comboBoxDrives.TabIndex = 6;
			this.comboBoxDrives.SelectedIndexChanged += new System.EventHandler(this.comboBoxDrives_SelectedIndexChanged);
			// 
			// pictureBoxDriveIcon
			// 
			this.pictureBoxDriveIcon.BackColor = System.Drawing.Color.Transparent;
			this.pictureBoxDriveIcon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDriveIcon.Image")));
			this.pictureBoxDriveIcon.Location = new System.Drawing.Point(24, 40);
			this.pictureBoxDriveIcon.Name = "pictureBoxDriveIcon";
			this.pictureBoxDriveIcon.Size = new System.Drawing.Size(64, 56);
			this.pictureBoxDriveIcon.TabIndex = 3;
			this.pictureBoxDriveIcon.TabStop = false;
			// 
			// tabPageWritingCD
			// 
			this.tabPageWritingCD.Controls.Add(this.labelActualDiscLabel);
			this.tabPageWritingCD.Controls.Add(this.labelCDLabel);
			this.tabPageWritingCD.Controls.Add(this.labelCurrentTask);
			this.tabPageWritingCD.Controls.Add(this.labelEstimatedTimeLeft);
			this.tabPageWritingCD.Controls.Add(this.progressBar1);
			this.tabPageWritingCD.Location = new System.Drawing.Point(4, 22);
			this.tabPageWritingCD.Name = "tabPageWritingCD";
			this.tabPageWritingCD.Size = new System.Drawing.Size(576, 230);
			this.tabPageWritingCD.TabIndex = 3;
			this.tabPageWritingCD.Text = "Writing CD";
			// 
			// labelActualDiscLabel
			// 
			this.labelActualDiscLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelActualDiscLabel.Location = new System.Drawing.Point(168, 88);
			this.labelActualDiscLabel.Name = "labelActualDiscLabel";
			this.labelActualDiscLabel.Size = new System.Drawing.Size(400, 16);
			this.labelActualDiscLabel.TabIndex = 9;
			this.labelActualDiscLabel.Text = "Administrator Backup 1 of 33 3/3/2003 3:33 pm";
			this.labelActualDiscLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.labelActualDiscLabel.Visible = false;
			// 
			// labelCDLabel
			// 
			this.labelCDLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelCDLabel.Location = new System.Drawing.Point(8, 88);
			this.labelCDLabel.Name = "labelCDLabel";
			this.labelCDLabel.Size = new System.Drawing.Size(160, 16);
			this.labelCDLabel.TabIndex = 8;
			this.labelCDLabel.Text = "Label CD:";
			this.labelCDLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			this.labelCDLabel.Visible = false;
			// 
			// labelCurrentTask
			// 
			this.labelCurrentTask.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelCurrentTask.Location = new System.Drawing.Point(8, 16);
			this.labelCurrentTask.Name = "labelCurrentTask";
			this.labelCurrentTask.Size = new System.Drawing.Size(560, 56);
			this.labelCurrentTask.TabIndex = 7;
			this.labelCurrentTask.Text = "Writing CD...";
			this.labelCurrentTask.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelEstimatedTimeLeft
			// 
			this.labelEstimatedTimeLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelEstimatedTimeLeft.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelEstimatedTimeLeft.Location = new System.Drawing.Point(8, 160);
			this.labelEstimatedTimeLeft.Name = "labelEstimatedTimeLeft";
			this.labelEstimatedTimeLeft.Size = new System.Drawing.Size(560, 32);
			this.labelEstimatedTimeLeft.TabIndex = 4;
			this.labelEstimatedTimeLeft.Text = "Estimated time left: 20 minutes";
			this.labelEstimatedTimeLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelEstimatedTimeLeft.Visible = false;
			// 
			// progressBar1
			// 
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar1.Location = new System.Drawing.Point(8, 200);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(560, 18);
			this.progressBar1.TabIndex = 6;
			this.progressBar1.Visible = false;
			this.progressBar1.Click += new System.EventHandler(this.progressBar1_Click);
			// 
			// timerTaskMaster
			// 
			this.timerTaskMaster.Interval = 1000;
			this.timerTaskMaster.Tick += new System.EventHandler(this.timerTaskMaster_Tick);
			// 
			// pictureBoxBackupGraphic
			// 
			this.pictureBoxBackupGraphic.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBackupGraphic.Image")));
			this.pictureBoxBackupGraphic.Location = new System.Drawing.Point(0, 96);
			this.pictureBoxBackupGraphic.Name = "pictureBoxBackupGraphic";
			this.pictureBoxBackupGraphic.Size = new System.Drawing.Size(148, 132);
			this.pictureBoxBackupGraphic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxBackupGraphic.TabIndex = 5;
			this.pictureBoxBackupGraphic.TabStop = false;
			// 
			// buttonHelp
			// 
			this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonHelp.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonHelp.Location = new System.Drawing.Point(16, 344);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.TabIndex = 7;
			this.buttonHelp.Text = "&Help";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// timerOneShot
			// 
			this.timerOneShot.Interval = 1000;
			this.timerOneShot.Tick += new System.EventHandler(this.timerOneShot_Tick);
			// 
			// buttonNext
			// 
			this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonNext.Enabled = false;
			this.buttonNext.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonNext.Location = new System.Drawing.Point(504, 344);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(112, 23);
			this.buttonNext.TabIndex = 9;
			this.buttonNext.Text = "&Next >";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonPrevious
			// 
			this.buttonPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonPrevious.Enabled = false;
			this.buttonPrevious.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonPrevious.Location = new System.Drawing.Point(384, 344);
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.Size = new System.Drawing.Size(112, 23);
			this.buttonPrevious.TabIndex = 11;
			this.buttonPrevious.Text = "< &Previous";
			this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
			// 
			// timerLoadDriveList
			// 
			this.timerLoadDriveList.Tick += new System.EventHandler(this.timerLoadDriveList_Tick);
			// 
			// labelSpeedDisclaimer
			// 
			this.labelSpeedDisclaimer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelSpeedDisclaimer.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSpeedDisclaimer.Location = new System.Drawing.Point(16, 168);
			this.labelSpeedDisclaimer.Name = "labelSpeedDisclaimer";
			this.labelSpeedDisclaimer.Size = new System.Drawing.Size(544, 48);
			this.labelSpeedDisclaimer.TabIndex = 34;
			this.labelSpeedDisclaimer.Text = "These are estimates that may vary greatly based on the speed of your optical driv" +
				"e and the type of media you are using.";
			this.labelSpeedDisclaimer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelSpeedDisclaimer.Visible = false;
			// 
			// BackupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(752, 382);
			this.ControlBox = false;
			this.Controls.Add(this.buttonPrevious);
			this.Controls.Add(this.buttonNext);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.pictureBoxBackupGraphic);
			this.Controls.Add(this.buttonWrite);
			this.Controls.Add(this.panelWizard);
			this.Controls.Add(this.panelBanner);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(576, 386);
			this.Name = "BackupForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "BackupForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.BackupForm_Closing);
			this.Load += new System.EventHandler(this.BackupForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BackupForm_HelpRequested);
			this.panelBanner.ResumeLayout(false);
			this.panelWizard.ResumeLayout(false);
			this.tabControlBackupWizard.ResumeLayout(false);
			this.tabPageSelectBackupType.ResumeLayout(false);
			this.tabPageMediaSelection.ResumeLayout(false);
			this.groupBoxMedia.ResumeLayout(false);
			this.tabPageChooseDrive.ResumeLayout(false);
			this.tabPageWritingCD.ResumeLayout(false);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Shows a string loaded by id from the system shell32.dll in the task label. Calls that
		/// come in quick succession do not reload it.
		/// </summary>
		private void ShowRetryMessage()
		{
			// Environment.TickCount counts milliseconds. The text is set again unless it was set
			// within the last 30 of them.
			if ( Environment.TickCount - retryMessageLastShown > 30 )
			{
				try
				{
					// The system folder comes from the environment, so the path does not depend on
					// where Windows is installed.
					string shell32Path = Utils.PathJoin( Environment.GetFolderPath( Environment.SpecialFolder.System ), @"shell32.dll" );
					string message = Utils.LoadResourceString( shell32Path, 5890 );
					labelCurrentTask.Text = message;
					// Recorded only after a successful load, so a failed load is tried again on
					// the next call.
					retryMessageLastShown = Environment.TickCount;
				}
				catch ( Exception ex )
				{
					Trace( @"Unable to show the retry message!  {0}", ex );
				}
			}
		}

		/// <summary>
		/// Stops the taskmaster, shows Write for a retry and resets only the current CD. CDs
		/// already finished stay finished.
		/// </summary>
		private void ResetAfterFailure()
		{
			// Stopping the timer first keeps another tick from running while the reset is under
			// way.
			timerTaskMaster.Enabled = false;
			buttonWrite.Show();
			// Next and Write share a spot, so Next hides while Write shows.
			buttonNext.Visible = !buttonWrite.Visible;
			ShowRetryMessage();
			// Only the current CD is reset, as the summary says. Progress on earlier discs is
			// kept.
			backupDisc.ResetCurrentCD();
		}

		/// <summary>
		/// bd must be a MemDiscBackupDisc. Any other type leaves backupDisc null, and the next line
		/// then throws.
		/// </summary>
		private void SetBackupDisc( BackupDisc bd )
		{
			backupDisc = bd as MemDiscBackupDisc;
			// An existing callback is kept. A new one is created only when none is set.
			if ( backupDisc.GetDisc == null )
				backupDisc.GetDisc = new GetDiscCallback( RequestNextBlankCD );

			if ( backupDisc.GetDisc == null )
				Trace( "new GetDiscCallback( RequestNextBlankCD ) returns NULL!!!!" );
		}

		/// <summary>
		/// The timer is stopped on entry so that DoEvents and modal dialogs inside this tick cannot
		/// start another tick. It is re-enabled at the bottom, unless the tick returns before: after a
		/// failure or a finished CD it waits for Write, while a blank CD is requested for the one-shot timer.
		/// </summary>
		private void timerTaskMaster_Tick(object sender, System.EventArgs e)
		{
			this.timerTaskMaster.Enabled = false;

			// After a failure, ResetAfterFailure shows Write so the user can retry the current CD.
			if ( backupDisc.Croaked )
			{
				this.timerTaskMaster.Enabled = false;
				// The failure text is built from the disc's own message, on a new line.
				string msg = string.Format( @"Backup Disc failed:{0}{1}", System.Environment.NewLine, backupDisc.Message );

				// The dialog appears only in verbose mode when burning is not skipped. Otherwise
				// the failure and the stack trace of discWriterException go to the trace.
				if ( Utils.Verbose && ! SkipCDBurning )
					MsgDlg.ShowDlg( msg );
				else
					Trace( msg + @" -- {0}", backupDisc.discWriterException.StackTrace );
				
				// discWriterException carries the COM error when one was recorded. Its ErrorCode
				// is traced after the message.
				COMException comException = backupDisc.discWriterException;
				if ( comException != null )
					Trace( @"COM Error code for the above is {0}.", comException.ErrorCode );

				ResetAfterFailure();
				// With the "Skip CD Burning" registry value set to 1, a failed attempt is
				// restarted at once instead of waiting for Write.
				if ( SkipCDBurning )
					StartWritingCD();
				return;
			}

			// While the disc reports work in progress, the phase switch below drives the labels.
			// Otherwise the else branch shows a full bar and the Finish button.
			if ( backupDisc.WorkInProgress )
			{
				// TimeElapsed is in milliseconds. For example, 95,000 is passed on as 95 seconds.
				labelEstimatedTimeLeft.Text = gstr["elapsed"] + " " + Utils.SecsToHms( backupDisc.TimeElapsed / 1000 );
				// DoEvents lets the label repaint and queued clicks, such as Cancel, run inside
				// this tick.
				Application.DoEvents();
				if ( verbose )
					Trace( @"Work in progress: {0}", backupDisc.CurrentTask.ToString() );

				try 
				{
					// The next phase starts only once the current one reports it is complete.
					// Checking and starting both run inside the COMException catch below.
					if ( backupDisc.CompletedCurrentTask )
					{
						Trace( @"Starting next task..." );
						// StartNextTask returning false at Finished is normal. Only a false return
						// in any other phase counts as a failure.
						if ( !backupDisc.StartNextTask() )
						{
							if ( backupDisc.CurrentTask != BackupTask.Finished )
							{
								Trace( @"Failed to start next task: ""{0}"", stopping.", backupDisc.Message );
								// The failure label names the phase in which the next task could
								// not start, using the enum's text.
								labelCurrentTask.Text = string.Format( @"CD Creation Failed in the {0} phase.", backupDisc.CurrentTask );
								ResetAfterFailure();
								if ( SkipCDBurning )
									StartWritingCD();
								return;
							}
						}
					}
				}
				catch ( COMException cex )
				{
					// The COM exception, its inner message if any and the disc's message are
					// combined into one trace.
					string msg = @"backupDisc.CompletedCurrentTask threw an exception: " + cex.ToString();
					if ( cex.InnerException != null )
						msg += @" -- " + cex.InnerException.Message;
					msg = backupDisc.Message + System.Environment.NewLine + msg;
					Trace( msg );
					if ( ! SkipCDBurning )
						MsgDlg.ShowDlg( backupDisc.CurrentTask.ToString() + @" failed, press okay to retry from the start." );
					ResetAfterFailure();
					if ( SkipCDBurning )
						StartWritingCD();
					return;
				}

				// Only some phases change the labels. The rest fall through to
				// IncrementProgressBar.
				switch ( backupDisc.CurrentTask )
				{
					case BackupTask.JustStarted:
						// ejectedFinishedCD is cleared for each new CD so that Finished ejects
						// exactly once per disc, even though Finished is seen on many ticks.
						ejectedFinishedCD = false;
						break;
					case BackupTask.ScanningAssets:
						break;
					case BackupTask.RequestCD:
						if ( ! SkipCDBurning )
						{
							this.timerTaskMaster.Enabled = false;
							// The one-shot timer turns the taskmaster back on after its own
							// interval.
							this.timerOneShot.Enabled = true;
							// The CD count is shown only while the current CD number is below the
							// total. Otherwise just the insert prompt is shown.
							if ( backupDisc.CurrentCD < backupDisc.CdCount )
								labelCurrentTask.Text = gstr["pt.writing cd x of x", backupDisc.CurrentCD, backupDisc.CdCount ] 
									+ Environment.NewLine 
									+ gstr["pt.insert blank"];
							else
								labelCurrentTask.Text = gstr["pt.insert blank"];
							return;
						}
						// In skip mode the prompt and the one-shot pause are skipped, so the tick
						// goes straight on to the progress update.
						Application.DoEvents();
						break;
					case BackupTask.Erasing:
						// Erasing shows the preparing text with the current CD and the total.
						labelCurrentTask.Text = gstr["pt.preparingcdxofx", backupDisc.CurrentCD, backupDisc.CdCount];
						break;
					case BackupTask.EncodingSlideShow:
						break;
					case BackupTask.Encoding:
						break;
					case BackupTask.Preparing:
						break;
					case BackupTask.Premastering:
						break;
					case BackupTask.Burning:
						
						// Burning shows the writing text with the current CD and the total.
						labelCurrentTask.Text = gstr["pt.writingCdxOfx", backupDisc.CurrentCD, backupDisc.CdCount];  
						string s = System.Environment.NewLine;
						break;
					case BackupTask.Finished:
						// nextCd moves on when a tick sees Finished. It is what StartWritingCD
						// shows in its first label.
						nextCd++;
						// The bar is filled for a finished disc before the labels are updated.
						progressBar1.Value = progressBar1.Maximum; 
						// The label-this-disc text gets the current CD number and an empty second
						// argument.
						labelCurrentTask.Text = gstr["pt.cd should be labeled", backupDisc.CurrentCD, ""];
						labelEstimatedTimeLeft.Text = gstr["pt.finished cd x of x", backupDisc.CurrentCD, backupDisc.CdCount];
						if ( ! ejectedFinishedCD )
						{
							Trace( @"All Finished -- ejecting CD." );
							ejectedFinishedCD = true;
							backupDisc.Eject();
						}
						// When more CDs remain, the method returns without re-enabling the timer.
						// The next CD starts only when Write is clicked.
						if ( doRealBackup )
						{
							Trace( @"This is the real thing, so let's continue, if necessary..." );
							if ( backupDisc.CurrentCD < backupDisc.CdCount )
							{
								labelCurrentTask.Text = gstr["pt.insert blank"];
								labelEstimatedTimeLeft.Text = gstr["pt.finished cd x of x", backupDisc.CurrentCD, backupDisc.CdCount];
								buttonWrite.Show();
								buttonNext.Visible = !buttonWrite.Visible;
								return;
							}
							else
							{
								// On the last disc, Cancel becomes Finish, so BackupForm_Closing
								// lets the form close without a prompt.
								buttonCancel.Text = gstr["un.finishbtn"];
							}
						}
						else
						{
							Trace( @"This is a fake selection-based backup, so we can stop here." );
						}
						break;
				}
				// Every phase that does not return above ends with a progress update. Finished,
				// for example, maps to task id 9.
				IncrementProgressBar();
			}
			else
			{
				// With no work in progress, the bar is filled and Cancel becomes Finish, so the
				// form closes without a prompt.
				progressBar1.Value = progressBar1.Maximum;
				labelCurrentTask.Text = gstr["pt.writingCdxOfx", backupDisc.CurrentCD, backupDisc.CdCount];
				buttonCancel.Text = gstr["un.finishbtn"];
			}
			// DoEvents runs before the timer is turned back on, so pending UI work finishes before
			// the next tick can start.
			Application.DoEvents();
			this.timerTaskMaster.Enabled = true;
		}

		/// <summary>
		/// Maps the disc's current phase to a task id, then moves the bar within that task's slice
		/// of ranges. RequestCD and any other unlisted phase fall to the default, id 0.
		/// </summary>
		void IncrementProgressBar()
		{
			int taskId = 0;
			switch ( backupDisc.CurrentTask )
			{
				case BackupTask.JustStarted:
					taskId = 0;
					break;
				case BackupTask.ScanningAssets:
					taskId = 1;
					break;
				case BackupTask.Erasing:
					taskId = 2;
					break;
				case BackupTask.EncodingSlideShow:
					taskId = 3;
					break;
				case BackupTask.Encoding:
					taskId = 4;
					break;
				case BackupTask.Preparing:
					taskId = 5;
					break;
				case BackupTask.Premastering:
					taskId = 6;
					break;
				case BackupTask.Burning:
					// Burning is split at 100%. Below it, the write fills slice 7. At 100% it
					// moves to slice 8, which covers the rest of the burn.
					if ( backupDisc.ProgressPercentage < 100 )
					{
						taskId = 7;
						if ( debugging )
							Trace( "Burning is {0}% done.", backupDisc.ProgressPercentage );
					}
					else
					{
						taskId = 8;
						if ( debugging )
							Trace( "In the afterburn!" );
					}
					break;
				case BackupTask.Finished:
					taskId = 9;
					break;
				default:
					taskId = 0;
					break;
			}

			// ranges[taskId] and ranges[taskId + 1] bound each task's slice of the bar. ranges
			// must hold at least 11 ascending entries, because taskId reaches 9. Its last entry is
			// the bar maximum.
			int taskRange = taskId + 1;
			// With no known percentage (-1), or after the burn reports 100%, the bar creeps one
			// unit per tick and stops at the next boundary.
			if ( ( backupDisc.ProgressPercentage == -1 ) || ( taskId == 8 ) )
			{
				// Creeping stops at the slice's upper bound. For example, after the burn reaches
				// 100%, the bar moves from 90 by one per tick and stops at 98.
				if( progressBar1.Value < ranges[taskRange] )
				{
					// Nothing is done when the bar is already at or past the bound, so a bar set
					// further by another handler is left alone.
					progressBar1.Value += 1;
					if ( debugging )
						Trace ( "Incremented progress to {0}.", progressBar1.Value );
				}
				return;
			}
			else
			{
				// Otherwise the bar is placed proportionally inside the slice. For example,
				// ranges[7] = 40, ranges[8] = 90 and 50% gives 40 + 25 = 65.
				int xtraBar = (int) ( backupDisc.ProgressPercentage / 100.0 * (ranges[taskRange] - ranges[taskId] ) ); 
				// The proportional value is cast to int, so fractions are cut off. For example,
				// 33% of the 10-wide slice from 25 gives 25 + 3 = 28.
				progressBar1.Value = ranges[taskId] + xtraBar;
			}
		}

		/// <summary>
		/// Builds a multi-line notice from several localized strings. The please-wait text is both
		/// the first line and the dialog title.
		/// </summary>
		private void ShowVaultBusyMessage()
		{
			string delimiter = System.Environment.NewLine;
			string pleaseWaitMessage = gstr["pt.PleaseWait"];
			// A localized string beginning "Missing string id" is replaced by one loaded from the
			// system shell32.dll.
			if( pleaseWaitMessage.IndexOf( @"Missing string id" ) == 0 )
				pleaseWaitMessage = Utils.LoadResourceString( @"c:\windows\system32\shell32.dll", 12599 );
			// Each part ends with a new line, so the final message has one part per line.
			string message = pleaseWaitMessage + delimiter;
			message += gstr["Backup .Text.Dialog box screen 4 right side.71"] + delimiter;
			string vaultName = gstr["B&R Summary.Text.right side.18"];
			// A trailing colon is trimmed. The string is assumed to be non-empty.
			if( vaultName[ vaultName.Length - 1 ] == ':' )
				vaultName = vaultName.Substring( 0, vaultName.Length - 1 );
			// The vault name follows the edit text, separated by a space.
			message += gstr["bk.editnewtext"] + " " + vaultName;
			MsgDlg.ShowDlg( message, pleaseWaitMessage, MessageBoxButtons.OK );
		}

		/// <summary>
		/// Shows the vault progress window modally over this form. It returns the window's result,
		/// and the using block disposes the window afterwards.
		/// </summary>
		private DialogResult ShowVaultBusyProgressWindow()
		{
			// OK is the default, which the window's own result then replaces.
			DialogResult dr = DialogResult.OK;
			using ( VaultBusyProgressForm vbpf = new VaultBusyProgressForm() )
			{
				dr = vbpf.ShowDialog( this );
			}
			return dr;
		}

		/// <summary>
		/// Starts the write for the current disc. The same button later serves for each following
		/// disc and for a retry after a failure.
		/// </summary>
		private void buttonWrite_Click( object sender, System.EventArgs e )
		{
			if ( debugging )
			{
				// In debugging mode the current CD and its label are traced before anything else
				// happens.
				Trace( @"Current CD is {0}, current label is {1}", backupDisc.CurrentCD, backupDisc.CurrentCdLabel );
			}

			// While the vault is refreshing, the write waits on a progress window. Cancelling that
			// window abandons the write.
			if ( Vault.Instance.BusyRefreshing )
			{
				if ( ShowVaultBusyProgressWindow() == DialogResult.Cancel )
				{
					return;
				}
			}

			// Write and Previous are disabled before the write starts, so a second click cannot
			// start another one. DoEvents repaints them as disabled at once.
			buttonPrevious.Enabled = false;
			buttonWrite.Enabled = false;
			Application.DoEvents();

			// The writer format follows the media choice at the moment Write is clicked.
			if ( this.radioButtonDVDRW.Checked )
				axDSK_WRIT1.Format = (int) WriteType.WriterType_DVD;
			else
				axDSK_WRIT1.Format = (int) WriteType.WriterType_CDR;

			try
			{
				// Exceptions from either path are only traced. ArgumentOutOfRangeException is
				// traced with its value and parameter name.
				if ( usingImapi )
					WriteImapiCd();
				else
					StartWritingCD();
			}
			catch ( ArgumentOutOfRangeException ex )
			{
				Trace( @"actual value: {0}, param name: {1}", ex.ActualValue, ex.ParamName );
			}
			catch ( Exception ex )
			{
				Trace( @"{0}", ex );
			}
		}

		/// <summary>
		/// Prepares one disc on the default path. It switches the page to progress display,
		/// reinitialises the disc, adds its assets and, unless the disc is overfilled, starts the
		/// taskmaster that runs the remaining phases.
		/// </summary>
		private void StartWritingCD()
		{
			// Zero means nextCd has not been set yet, so it is taken from the backup disc's
			// current CD.
			if ( nextCd == 0 )
				nextCd = backupDisc.CurrentCD;
			// The first label uses nextCd. It is replaced by the disc's own current CD once
			// StartNextTask has run.
			labelCurrentTask.Text = gstr["pt.preparingCdXofX", nextCd, backupDisc.CdCount];
			labelCDLabel.Hide();
			// The label is hidden until the real disc label is known, and brought to the front so
			// that other controls do not cover it.
			labelCDLabel.BringToFront();
			labelNoBackupWarning.Hide();
			labelMoreInfo.Hide();
			Application.DoEvents();
			// Cancel is reset from a possible Finish, so closing during this disc asks for
			// confirmation again.
			buttonCancel.Text = gstr["cancel"];
			buttonWrite.Hide();
			buttonWrite.Enabled = true;	// for the next disc or a retry, when it shows again
			buttonNext.Visible = !buttonWrite.Visible;
			progressBar1.Show();
			labelEstimatedTimeLeft.Show();
			// The bar restarts at zero for every disc and every retry.
			progressBar1.Value = 0;
			Application.DoEvents();
			if ( backupDisc.GetDisc == null )
			{
				Trace( @"backupDisc.GetDisc was still null, so setting it." );
				backupDisc.GetDisc = new GetDiscCallback( RequestNextBlankCD );
				if ( backupDisc.GetDisc == null ) 
					Trace( "new GetDiscCallback( RequestNextBlankCD ) returns NULL!!!" );
			}

			// The disc state is reinitialised before the first task starts. The CD label is read
			// only afterwards, because StartNextTask may change the current CD.
			backupDisc.ReInit();
			// Cleared again here, so a retry that starts at Finished can still eject.
			ejectedFinishedCD = false;
			backupDisc.StartNextTask();
			labelCDLabel.Text = backupDisc.CurrentCdLabel;
			labelCDLabel.Show();
			labelCurrentTask.Text = gstr["pt.preparingCdXofX", backupDisc.CurrentCD, backupDisc.CdCount];
			Application.DoEvents();
			// The real mode adds the assets planned for the current CD. The test mode adds the
			// selected assets and only traces any failure.
			if ( doRealBackup )
				backupDisc.AddCurrentCDAssets();
			else
			{
				Trace( @"Adding selected assets -- For testing purposes only." );
				try { backupDisc.AddSelectedAssets(); Trace( @"Added selected assets." ); }
				catch ( Exception ex ) { Trace( "backupDisc.AddSelectedAssets() chunked out: {0}", ex ); }
			}

			// Megabytes here are decimal, 1,000,000 bytes each.
			Trace( "backupDisc.DiscSpaceUsed = {0} megabytes.", ( (int) Math.Round( backupDisc.DiscSpaceUsed / 1000.0 / 1000.0, 2 ) ).ToString("n0") );
			// An overfilled disc stops here with a message. The taskmaster is not started, so
			// nothing is burned.
			if ( backupDisc.OverFilled )
			{
				// The message shows the raw byte count. Write stays hidden and the taskmaster
				// stays off.
				MsgDlg.ShowDlg( backupDisc.DiscSpaceUsed.ToString() + @" is too much for one CD!" );
			}
			else
			{
				// A disc still in ScanningAssets is moved on, so the taskmaster begins at the
				// following phase.
				if ( backupDisc.CurrentTask == BackupTask.ScanningAssets )
					backupDisc.StartNextTask();
				
				// The backup time is saved before the taskmaster starts.
				backupDisc.SaveBackupTime();
				this.timerTaskMaster.Enabled = true;
			}
			return;
		}

		/// <summary>
		/// Copies the media page's time estimate into the progress page's time label and makes sure
		/// that label is visible.
		/// </summary>
		private void DisplayOverallTimeEstimate()
		{
			labelEstimatedTimeLeft.Text = labelTimeEstimate.Text;
			if ( !labelEstimatedTimeLeft.Visible )
				labelEstimatedTimeLeft.Show();
		}

		/// <summary>
		/// Always returns false after the prompt.
		/// </summary>
		public bool RequestNextBlankCD()
		{
			// Pending UI work runs before the modal prompt blocks.
			Application.DoEvents();
			MsgDlg.ShowDlg( gstr["pt.insert blank"] );
			return false;
		}

		/// <summary>
		/// Generates the backup sets, selects the assets of set 0 and adds them to the disc. With
		/// no disc yet, it first creates a MemDiscBackupDisc with the blank-CD callback.
		/// </summary>
		private void BurnBackupCd( int cdNo )
		{
			Trace( @"burning backup cd {0} of {1}...", cdNo, backupDisc.CdCount );
			if ( backupDisc == null )
			{
				backupDisc = new MemDiscBackupDisc();
				backupDisc.GetDisc = new GetDiscCallback( RequestNextBlankCD );
			}
			backupDisc.GenerateBackupSets();
			backupDisc.SelectCdAssets( 0 );
			backupDisc.AddSelectedAssets();
		}

		/// <summary>
		/// Every trace in this form goes through here, with the form as the source and the format
		/// arguments passed on. The formatted result is returned.
		/// </summary>
		private string Trace( string msg, params object[] things )
		{
			return Utils.Trace( this, msg, things );
		}

		private void panelBanner_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Close raises BackupForm_Closing, which may ask for confirmation and cancel the
			// close.
			this.Close();
		}

		/// <summary>
		/// A Cancel button that already reads Finish means the backup is done, so the form closes
		/// without a prompt.
		/// </summary>
		private void BackupForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The comparison is with the localized text, so it works in every language.
			if ( buttonCancel.Text == gstr["un.finishbtn"] )
				return;
			
			// The IMAPI path decides by wizard page. The other path decides by whether the disc
			// still has work in progress.
			if( usingImapi )
			{
				// TabIndex serves throughout this form as the current wizard page. Closing before
				// the last page needs no confirmation.
				if( tabControlBackupWizard.TabIndex + 1 < tabControlBackupWizard.TabCount )
				{
					e.Cancel = false;
				}
				else
				{
					// The taskmaster is paused so that no tick runs while the prompt is open.
					this.timerTaskMaster.Enabled = false;
			
					string cancelMessage = gstr["CancelCreate"];
					DialogResult result = DialogResult.No;
					// If the dialog throws, result stays No, so the close is cancelled rather than
					// forced.
					try
					{
						result = MsgDlg.ShowDlg( cancelMessage, this.Text, MessageBoxButtons.YesNo );
					}
					catch ( Exception ex )
					{
						Trace ( @"Eek!  {0}", ex );
					}

					Application.DoEvents();
					if ( result.Equals( DialogResult.Yes ) )
					{
						Trace ( "Process was cancelled." );
						// The control's Cancel is called only while Write is running, as marked by
						// imapiWritingStarted.
						if ( imapiWritingStarted )
						{
							axDSK_WRIT1.Cancel();
						}
						e.Cancel = false;
					}
					else
					{
						Trace ( "Process was not cancelled." );
						e.Cancel = true;
					}
				}
			}
			else
			{
				// A confirmed cancel stops the backup disc's work. Declining resumes the
				// taskmaster that was paused for the prompt.
				if ( backupDisc.WorkInProgress )
				{

					// The pause stops ticks from advancing the backup under the prompt.
					this.timerTaskMaster.Enabled = false;
			
					string cancelMessage = gstr["CancelCreate"];
					DialogResult result = 
						MsgDlg.ShowDlg(	cancelMessage, this.Text, MessageBoxButtons.YesNo );
					Application.DoEvents();
					if ( result.Equals( DialogResult.Yes ) )
					{
						Trace ( @"Process was cancelled {0}", result.ToString() );
						// CancelProcess is called before the form is allowed to close.
						backupDisc.CancelProcess();
						e.Cancel = false;
					}
					else
					{
						Trace ( @"Process was not cancelled {0}", result.ToString() );
						this.timerTaskMaster.Enabled = true;
						e.Cancel = true;
					}
				}
				else
				{
					// With no work in progress there is nothing to stop, so the form closes
					// without a prompt.
					e.Cancel = false;
				}
			}
			// A declined cancel keeps the form, and with it the writer's host form, open.
			if ( e.Cancel )
				return;
			try
			{
				// The host form is dropped here, so the next use of axDSK_WRIT1 creates a new host
				// and wires the events again.
				dskWriteHostForm.Close();
				dskWriteHostForm = null;
			}
			catch ( Exception ex )
			{
				Trace( @"Oops, tried to close the dskWriteHostForm: {0}", ex );
			}
		}

		/// <summary>
		/// Both backup-type buttons are cleared, so Next stays disabled until a type is picked.
		/// </summary>
		private void InitializeFormComponentsForNewBackup()
		{
			// TabIndex is used as the page number, so it is reset together with the selected page.
			tabControlBackupWizard.TabIndex = 0;
			tabControlBackupWizard.SelectedTab = tabControlBackupWizard.TabPages[tabControlBackupWizard.TabIndex];
			buttonPrevious.Enabled = false;
			buttonNext.Enabled = false;
			// On the first page Next shows and Write hides. Next stays disabled until a backup
			// type is chosen.
			buttonWrite.Visible = false;
			buttonNext.Visible = true;
			progressBar1.Visible = false;
			labelMoreInfo.Visible = false;
			radioButtonFullBackup.Checked = false;
			radioButtonIncrementalBackup.Checked = false;
			labelMoreInfo.Visible = false;
			// CD is the default media each time. A real change of state fires
			// radioButtonCDRW_CheckedChanged, which recomputes the estimates.
			radioButtonCDRW.Checked = true;
			radioButtonDVDRW.Checked = false;
		}

		/// <summary>
		/// Sets up text and the disc, resets the wizard, shows the estimate, chooses the default
		/// writer, hides the tab strip and starts the drive-list timer, in that order. Any failure
		/// is traced and the form stays open.
		/// </summary>
		private void BackupForm_Load(object sender, System.EventArgs e)
		{
			try
			{
				// The inner try lets the wizard reset and the drive setup run even if the text
				// setup fails.
				try
				{
					this.InitializeTextAndWhatnot();
					Trace("InitializeTextAndWhatnot() worked fine.");
				}
				catch ( Exception ex ) { Trace( @"{0}", ex ); }

				InitializeFormComponentsForNewBackup();
				
				if ( Utils.Debugging && Utils.Verbose )
				{
					// backupDisc is checked directly, but naming axDSK_WRIT1 calls its getter,
					// which creates the host form when none exists.
					string ds = @"backupDisc is " + ( ( backupDisc == null ) ? "" : "not " ) + @"null and axDSK_WRIT1 is " + ( ( axDSK_WRIT1 == null ) ? "" : "not " ) + "null.";
					Trace( ds );
				}

				// An existing disc is reset so that each showing of the form starts a new backup.
				if ( backupDisc != null )
				    this.backupDisc.Reset();

				DisplayOverallTimeEstimate();
				
				// ToThreeLetterDrive is passed the default writer before the control gets it, and
				// the label shows the raw name.
				cdWriterDrive = DriveInfo.DefaultCDWriter;
				if ( cdWriterDrive != null )
				{
					axDSK_WRIT1.Drive = DriveInfo.ToThreeLetterDrive( cdWriterDrive );
					labelDriveName.Text = cdWriterDrive;
				}

				// The tab control is shifted up by one page offset so that its tab strip is
				// hidden. Pages change only through Next and Previous.
				this.tabControlBackupWizard.Top = -tabPageSelectBackupType.Top;
				this.tabControlBackupWizard.TabIndex = 0;
				// The drive list is built on the first timer tick after Load, so the form is
				// already shown when LoadDriveChoicesCombo reports no writer and closes it.
				timerLoadDriveList.Enabled = true;
				// The banner panels are set back to fixed sizes after the rest of the setup.
				AdjustPanelLocationsForKorea();
			}
			catch ( System.MissingMethodException mmex )
			{
				Trace( @"{0}: {1}", mmex, mmex.Message );
			}
			catch ( Exception ex )
			{
				Trace( @"{0} ... {1}", ex, ex.InnerException );
			}
		}

		/// <summary>
		/// With no CD writer at all, the user is told and the form closes.
		/// </summary>
		private void LoadDriveChoicesCombo()
		{
			// The check covers CD writers only. Closing here, inside a timer tick after Load,
			// needs the form to be already showing.
			if( DriveInfo.CDWriters.Length < 1 )
			{
				string title = gstr["Backup .Title.Title.1"];
				string message = gstr["Backup .Text.Dialog box screen 2 right side.44"];
				MsgDlg.ShowDlg( message, title, MessageBoxButtons.OK );
				this.Close();
				return;
			}
			// The media choice is shown only when a DVD writer exists. Otherwise the CD
			// recommendation is shown instead.
			bool canDoDvds = ( DriveInfo.DVDWriters.Length > 0 );
			groupBoxMedia.Visible = canDoDvds;
			labelRecommendedMedia.Visible = ! canDoDvds;
			// The list is rebuilt on every call. Which writers it lists follows the media radio
			// button at that moment.
			comboBoxDrives.Items.Clear();
			if ( radioButtonDVDRW.Checked )
			{
				foreach ( string drive in DriveInfo.DVDWriters )
				{
					comboBoxDrives.Items.Add( DriveInfo.ToThreeLetterDrive( drive ) );
				}
			}
			else
			{
				foreach ( string drive in DriveInfo.CDWriters )
				{
					comboBoxDrives.Items.Add( DriveInfo.ToThreeLetterDrive( drive ) );
				}
			}
			// Items are replaced in place by index, so the loop covers every entry exactly once.
			for( int i = 0; i < comboBoxDrives.Items.Count; i++ )
			{
				string drive = (string)( comboBoxDrives.Items[i] );
				string description = DriveInfo.GetWriterDescription( drive );
				if ( description.Length > 0 )
				{
					// The combo is widened to 300 pixels only when at least one drive has a
					// description.
					comboBoxDrives.Width = 300;
					// Items become "X:\ - description". comboBoxDrives_SelectedIndexChanged parses
					// only the first two characters.
					comboBoxDrives.Items[i] = drive + @" - " + description;
				}
			}

			// With one drive or none, a label replaces the combo and no selection is made. The
			// target drive stays as it was set in BackupForm_Load.
			if ( comboBoxDrives.Items.Count <= 1 )
			{
				labelDriveName.Top = comboBoxDrives.Top;
				labelDriveName.Show();
				comboBoxDrives.Hide();
				if ( comboBoxDrives.Items.Count == 0 )
					labelDriveName.Text = gstr["Backup .Text.Dialog box screen 2 right side.44"];
				else
					labelDriveName.Text = (string) comboBoxDrives.Items[0];
			}
			else
			{
				labelDriveName.Hide();
				comboBoxDrives.Show();
				comboBoxDrives.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Opens a topic in the help file, using a path relative to the working directory. F1,
		/// through BackupForm_HelpRequested, opens the same topic.
		/// </summary>
		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp( this, @"help/UT_backup_image.chm", @"C2_BackingUp_Back.html#1010579" );
		}

		/// <summary>
		/// Turns itself off, so each RequestCD pause lasts a single 1,000 ms interval before the
		/// taskmaster resumes.
		/// </summary>
		private void timerOneShot_Tick(object sender, System.EventArgs e)
		{
			this.timerOneShot.Enabled = false;
			// The banner is repainted each time the pause ends.
			panelBanner.Invalidate();
			this.timerTaskMaster.Enabled = true;
		}

		/// <summary>
		/// Puts the banner and its two side panels back to their designer sizes: 71 pixels high,
		/// with the logo 184 and the right panel 80 pixels wide.
		/// </summary>
		private void AdjustPanelLocationsForKorea()
		{
			panelBanner.Height = 71;
			panelLogo.Width = 184;
			panelLogo.Height = 71;
			panelRight.Width = 80;
			panelRight.Height = 71;
		}

		/// <summary>
		/// Read from the registry on every access. The value 1 turns on the retry-without-burning
		/// path.
		/// </summary>
		private bool SkipCDBurning
		{
			get
			{ return (int) Utils.GetHkcuValue( @"Skip CD Burning", 0 ) == 1; }
		}

		/// <summary>
		/// Checks the free space on the inserted disc, then either asks for a blank disc or stages
		/// the current CD's assets. The burn starts later, from BackupDisc_OnBackupFinished.
		/// </summary>
		private void WriteImapiCd()
		{
			buttonWrite.Enabled = false;
			progressBar1.Show();
			// The first label gets the current CD number as its format argument.
			labelCurrentTask.Text = gstr["Backup .Text.Dialog box screen 4 right side.67", backupDisc.CurrentCD];
			string oldTask = labelCurrentTask.Text;

			// Ten million bytes is the least usable space accepted.
			long unitOfSpace = (long) 10000000;
			// The disc may have been changed since the last check, so the drive is asked again.
			lastTimeOfAvailableSpaceCheck = DateTime.MinValue;
			long availableSpace = AvailableDiscSpace;
			// Dividing before multiplying keeps 95% of the free space, truncated to whole
			// hundreds. For example, 700,000,000 becomes 665,000,000.
			availableSpace = availableSpace / 100 * 95;	
			Trace( @"{0} has {1} bytes space available.", axDSK_WRIT1.Drive, availableSpace.ToString("n0") );

			// Less than 10,000,000 usable bytes is treated as a disc that cannot be written, so
			// the user is asked for a blank one and Write is re-enabled.
			if ( availableSpace < unitOfSpace )
			{
				labelCurrentTask.Text = gstr["pt.insert blank"];
				this.RequestNextBlankCD();
				Application.DoEvents();
				// The too-small figure is still handed to the disc before Write and Previous are
				// enabled again.
				backupDisc.AvailableDiscSpace = availableSpace;
				buttonPrevious.Enabled = true;
				buttonWrite.Enabled = true;
			}
			else
			{
				backupDisc.AvailableDiscSpace = availableSpace;
				// The disc is told the usable space before its assets are added.
				backupDisc.AddCurrentCDAssets();
			}
		}

		/// <summary>
		/// Burns the staged folder through the IMAPI control. A zero burn status means success; any
		/// other value is shown to the user and re-enables Write and Previous.
		/// </summary>
		private void StartWritingImapiCD()
		{
			// In skip mode a note is shown and nothing is burned. The temporary staging folder is
			// left as it is.
			if ( SkipCDBurning )
			{
				Trace( @"Skipped CD burning!" );
				MsgDlg.ShowDlg( @"Have a gander at the temp directory." );
				return;
			}

			// The start time is recorded before the control is set up.
			// axDSK_WRIT1_NotifyBlockProgress extrapolates time left from it.
			startedImapiWrite = DateTime.Now;
			// Each burn's block progress starts afresh: no first notification yet, nothing reported.
			timeOfFirstProgressNotification = DateTime.MaxValue;
			fudgedTotal = lastReportedCompletedValue = CountOf100PercentNotifications = lastProgressBarMax = 0;
			int writeStatus = 0;
			
			// The preparing text is shown before PrepareDskWrite and again after it.
			labelCurrentTask.Text = gstr["Backup .Text.Dialog box screen 4 right side.72"];  // Preparing to burn
			
			// PrepareDskWrite points the control at the staged folder. Through the getter, it may
			// also create the host form and wire its events.
			PrepareDskWrite();
			labelCurrentTask.Text = gstr["Backup .Text.Dialog box screen 4 right side.72"];  // Preparing to burn
			
			// imapiWritingStarted is true only around Write(), so closing the form cancels the
			// control only while a write is under way.
			imapiWritingStarted = true;
			Trace( @"Starting the write from ""{0}"" to {1}...", axDSK_WRIT1.Folder, axDSK_WRIT1.Drive );

			Trace( @"Doing an axDSK_WRIT1.Write()..." );
			// Block, track and add events from the control arrive during the write and pass
			// through the prefilter and the other handlers.
			this.axDSK_WRIT1.Write();
			imapiWritingStarted = false;
			
			// The burn status is read from the control after Write returns. The trace shows it as
			// eight hex digits, with the IMAPI name where one is known.
			writeStatus = axDSK_WRIT1.Status( (int) WriteStatusType.WriteStatusType_Burn );
			Trace( @"Finished with axDSK_WRIT.write() call, status = {0}, {1}", writeStatus.ToString( "x8" ), GetImapiErrorStatusText( writeStatus ) );

			if ( writeStatus == 0 )
				return;

			// A failure is shown to the user, and Write and Previous are enabled so the same disc
			// can be tried again.
			DisplayErrorStatus( writeStatus );
			buttonWrite.Enabled = true;
			buttonPrevious.Enabled = true;
		}

		long AvailableDiscSpace
		{
			get
			{
				// The drive is queried at most once per availableSpaceCheckInterval. In between,
				// the cached availableBytesOnCurrentDisc is returned.
				if ( DateTime.Now.Subtract( lastTimeOfAvailableSpaceCheck ) >= availableSpaceCheckInterval )
				{
					// When this variable is "1", a fixed byte count is returned without touching
					// the drive or the cache.
					if ( Environment.GetEnvironmentVariable( "ExtraCarefulWithDiskie" ) == "1" )
						return 650000000;
						
					// The staged folder is saved before it is cleared for the probing Write.
					string orgFolder = axDSK_WRIT1.Folder;
					axDSK_WRIT1.Folder = "";    // no datafeed
					axDSK_WRIT1.Write();
					Trace ( @"Doing a axDSK_WRIT1.Write()..." );
					// Free bytes are block size * (total - used). For example, 2048 * (300,000 -
					// 100,000) = 409,600,000. The Write with an empty Folder is made only to
					// refresh these block counts.
					availableBytesOnCurrentDisc = axDSK_WRIT1.JDMDataBlockSize * ( (long) axDSK_WRIT1.JDMTotalDataBlocks - (long) axDSK_WRIT1.JDMUsedDataBlocks );
					// The Folder is restored so that a later real Write still feeds the staged
					// files.
					if ( orgFolder!=  null )
					    axDSK_WRIT1.Folder = orgFolder;
					// The check time is recorded after the query, so the next query is at least
					// two minutes later.
					lastTimeOfAvailableSpaceCheck = DateTime.Now;
				}
				return availableBytesOnCurrentDisc;
			}
		}

		/// <summary>
		/// Points the control at the backup's staging folder and allows files to be overwritten.
		/// Outside debugging it also sets the disc to eject after the burn.
		/// </summary>
		private void PrepareDskWrite()
		{
			if( !debugging)
				axDSK_WRIT1.EjectAfterBurn = 1;
			axDSK_WRIT1.Folder = backupDisc.TempRootDir;
			axDSK_WRIT1.FileOverwrite = 1;
			Trace( @"Writing to drive ""{0}"" from ""{1}"" with the new IMAPI control.", axDSK_WRIT1.Drive,  axDSK_WRIT1.Folder );
		}

		/// <summary>
		/// Read once and cached; -1 marks the value as not yet read.
		/// </summary>
		private float FinalizingFudgeFactor
		{
			get
			{
				if ( finalizingFudgeFactor < 0 )
				{
					try
					{
						// The value was saved under a particular culture. Its number format is
						// used so that the decimal separator parses the same way on every machine.
						System.Globalization.CultureInfo cultureInfo = Utils.GetSettingCultureInfo( "Protect Tab", "Finalizing Fudge Factor" );
						Trace( @"This value was originally set for the {0} cultcha.", cultureInfo.ThreeLetterISOLanguageName );
						// The 0.2 default applies when the setting is absent. A FormatException
						// also falls back to 0.2. Other exceptions leave the property.
						if ( finalizingFudgeFactor < 0 )
							finalizingFudgeFactor = float.Parse( Utils.GetSettingString( @"Protect Tab", @"Finalizing Fudge Factor", @"0.2" ), cultureInfo.NumberFormat );
					}
					catch ( FormatException ex )
					{
						Trace( "{0}", ex );
						finalizingFudgeFactor = 0.2f;
					}
					
				}
				return finalizingFudgeFactor;
			}
		}

		/// <summary>
		/// Rescales IMAPI block progress so that the raw write fills only part of the bar and the
		/// rest is left for finalizing. fudgedTotal is nTotal * (1 + factor). For example, 300,000
		/// blocks with factor 0.2 gives 360,000, so a raw 100% shows as about 83%.
		/// </summary>
		private void axDSK_WRIT1_NotifyBlockProgress_Prefilter( object sender, AxDSK_WRITLib._DDSK_WRITEvents_NotifyBlockProgressEvent e )
		{
			// Only the first event of a burn sets this time. Later events compare against it.
			if ( timeOfFirstProgressNotification == DateTime.MaxValue )
				timeOfFirstProgressNotification = DateTime.Now;
			
			// The scaled total is recomputed only when it is still zero or when the raw total has
			// grown past it. While nTotal stays put, the denominator stays put too.
			if ( fudgedTotal == 0 || fudgedTotal < e.nTotal )
				fudgedTotal = (int) decimal.Round( new decimal( e.nTotal * ( 1 + FinalizingFudgeFactor )  ), 0 );
			
			AxDSK_WRITLib._DDSK_WRITEvents_NotifyBlockProgressEvent fudgedEvent;

			// Before the raw total is reached, the raw count goes out against the scaled total.
			// For example, 150,000 of 300,000 blocks shows as 150,000 of 360,000.
			if ( e.nCompleted < e.nTotal )
				fudgedEvent = new AxDSK_WRITLib._DDSK_WRITEvents_NotifyBlockProgressEvent( e.nCompleted, fudgedTotal );
			else
			{
				// The first notice at the raw total records its time and still goes out
				// block-based, at about 83% for a factor of 0.2.
				if ( CountOf100PercentNotifications == 0 )
				{
					timeOfFirst100PercentProgressNotification = DateTime.Now;
					fudgedEvent = new AxDSK_WRITLib._DDSK_WRITEvents_NotifyBlockProgressEvent( e.nCompleted, fudgedTotal );
				}
				else
				{
					// After the first 100% notice, progress is paced by the clock instead of by
					// blocks. With 400 s to the first 100%, factor 0.2 and 15 s overhead, the
					// estimate is 15,000 + 480,000 = 495,000 ms. At 450 s that gives 450,000 *
					// 360,000 / 495,000 = 327,273 blocks, clamped to fudgedTotal.
					TimeSpan timeSinceFirstProgress = DateTime.Now - timeOfFirstProgressNotification;
					TimeSpan timeFromFirstProgressToFirst100Percent = timeOfFirst100PercentProgressNotification - timeOfFirstProgressNotification;
					
					// -- Use the times up to the first 100% notification to predict the rest.
					int totalTimeEstimate = this.finalizingOverhead * 1000 + (int) decimal.Round( new decimal( timeFromFirstProgressToFirst100Percent.TotalMilliseconds * ( 1 + FinalizingFudgeFactor ) ), 0 );
					// The elapsed share of the estimated total time is turned into blocks of the
					// scaled total.
					int completedByTime = (int) decimal.Round( new decimal( timeSinceFirstProgress.TotalMilliseconds * fudgedTotal / totalTimeEstimate ), 0 );
					if ( completedByTime > fudgedTotal )
						completedByTime = fudgedTotal;
					fudgedEvent = new AxDSK_WRITLib._DDSK_WRITEvents_NotifyBlockProgressEvent( completedByTime, fudgedTotal );
				}
				// Counted only for notices at or past the raw total. Zero therefore still means
				// the first such notice has not come.
				CountOf100PercentNotifications++;
			}
			// Traces at most once per Trace_Progress_Interval, or near the end. nextTraceUpdate is
			// advanced only in axDSK_WRIT1_NotifyBlockProgress.
			if ( verbose && ( nextTraceUpdate <= Environment.TickCount || e.nCompleted > e.nTotal - 10 ) )
			{
				int fudgedPercent = 0;
				// Both percentages stay 0 when nothing has completed, so the division runs only
				// for a positive count.
				if ( e.nCompleted > 0 )
					fudgedPercent = (int) (100.0 * ( e.nCompleted ) / e.nTotal );
				Trace( @"Unfudged: Completed {1} of {2} blocks => {0}% complete.", fudgedPercent, e.nCompleted, e.nTotal );

				if ( fudgedEvent.nCompleted > 0 )
					fudgedPercent = (int) ( 100.0 * ( fudgedEvent.nCompleted ) / fudgedEvent.nTotal );
				Trace( @"Fudged:   Completed {1} of {2} blocks => {0}% complete.", fudgedPercent, fudgedEvent.nCompleted, fudgedEvent.nTotal );
			}

			// Keeps the reported count from ever going backwards, whether the event is
			// block-driven or time-driven.
			if ( fudgedEvent.nCompleted < lastReportedCompletedValue )
				fudgedEvent.nCompleted = lastReportedCompletedValue;
			else
				lastReportedCompletedValue = fudgedEvent.nCompleted;
			// Only the rescaled event reaches the bar handler. The raw event never does.
			axDSK_WRIT1_NotifyBlockProgress( sender, fudgedEvent );
		}
		
		/// <summary>
		/// Every block event arrives here already scaled by the prefilter. The bar is reset
		/// whenever the control reports a new total.
		/// </summary>
		private void axDSK_WRIT1_NotifyBlockProgress( object sender, AxDSK_WRITLib._DDSK_WRITEvents_NotifyBlockProgressEvent e )
		{
			// Layout is suspended while the label and bar change, and resumed before the time
			// estimate.
			this.SuspendLayout();
			if ( labelCurrentTask.Text != gstr["Backup .Text.Dialog box screen 4 right side.72"] )
				labelCurrentTask.Text = gstr["Backup .Text.Dialog box screen 4 right side.72"];  // Preparing to burn
			
			// A zero total has no fraction to show, so the bar is set to 1 of 100.
			if ( e.nTotal == 0 )
			{
				this.progressBar1.Maximum = 100;
				progressBar1.Value = 1;
			}
			else
			{
				if ( this.progressBar1.Maximum != e.nTotal )
					this.progressBar1.Maximum = e.nTotal;
				// Below 1% the bar is held at 1% of the total. For example, 500 of 360,000 blocks
				// shows 3,600.
				if ( e.nCompleted * 100 >= e.nTotal )
					this.progressBar1.Value = e.nCompleted;
				else
					this.progressBar1.Value = e.nTotal / 100;
			}
			
			// While the maximum is unchanged, the bar never moves back and moves only halfway
			// toward each new value. For example, last 100 and new 200 shows 150. A new maximum
			// resets the baseline.
			if ( this.lastProgressBarMax != this.progressBar1.Maximum )
			{
				this.lastProgressBarMax = this.progressBar1.Maximum;
				this.lastProgressBarValue = this.progressBar1.Value;
			}
			else
			{
				if ( this.progressBar1.Value < this.lastProgressBarValue )
					this.progressBar1.Value = this.lastProgressBarValue;
				else
				{
					this.progressBar1.Value = ( this.progressBar1.Value + this.lastProgressBarValue ) / 2;
					this.lastProgressBarValue = this.progressBar1.Value;
				}
			}
			this.ResumeLayout();
			if ( e.nCompleted > 0 )
			{
				// Elapsed time is counted from the start of the write, not from the first block
				// event.
				TimeSpan tsSpent = System.DateTime.Now - startedImapiWrite;
				// Extrapolates total time from elapsed time and bar fraction, msTotal in milliseconds
				// and secondsLeft in seconds. For example, max 360,000, value 90,000 and 120 s spent give
				// msTotal 480,000 and secondsLeft (480,000 - 120,000) / 1000 = 360.
				int msTotal = (int) ( this.progressBar1.Maximum * tsSpent.TotalMilliseconds ) / this.progressBar1.Value;
				int secondsLeft = (int) ( msTotal - tsSpent.TotalMilliseconds ) / 1000;
				Trace( @"Time spent so far: {0}, Estimated total time is {1} seconds, Estimated remaining time is {2} seconds.", tsSpent, msTotal/1000, secondsLeft/1000 );
				Trace( @"Progress bar: value = {0}, max = {1}", progressBar1.Value, progressBar1.Maximum );
				// A negative remainder means elapsed time has passed the estimate. The magnitude
				// is shown instead.
				if ( secondsLeft < 0 )
				{
					Trace( @"Time spent is {0}, estimated total time is {1}.", tsSpent, msTotal );
					secondsLeft = -secondsLeft;
				}
				// The time-left text is the localized prefix followed by the seconds converted by
				// SecsToHms.
				labelEstimatedTimeLeft.Text = gstr["Backup .Text.Dialog box screen 4 right side.76"] + @" " + Utils.SecsToHms( secondsLeft );
			}
			// Refresh repaints at once, because these events arrive while Write is still running.
			this.Refresh();
			if ( verbose && ( nextTraceUpdate <= Environment.TickCount || e.nCompleted > e.nTotal - 10 ) )
			{
				float percentage = 0.0f;
				if ( e.nCompleted > 0 )
					percentage = (float) ( 100.0 * ( e.nCompleted ) / e.nTotal );
				Trace( @"Completed {1} of {2} blocks => {0}% complete.", (int) percentage, e.nCompleted, e.nTotal );
				// The next verbose trace is held back for Trace_Progress_Interval milliseconds.
				nextTraceUpdate = Environment.TickCount + Trace_Progress_Interval;
			}
		}

		/// <summary>
		/// Milliseconds between verbose progress traces, compared against Environment.TickCount.
		/// </summary>
		const int Trace_Progress_Interval = 5000;

		/// <summary>
		/// Only a burn with status None marks the collection as backed up and advances CurrentCD. A
		/// failed burn leaves CurrentCD unchanged, so the next Write reburns the same set.
		/// </summary>
		private void axDSK_WRIT1_NotifyBurnComplete( object sender, AxDSK_WRITLib._DDSK_WRITEvents_NotifyBurnCompleteEvent e )
		{
			// The bar is filled and the label set whatever the status, before the status is
			// checked.
			progressBar1.Value = progressBar1.Maximum;
			labelCurrentTask.Text = @"Finito!";
			if ( debugging )
			{
				Trace( @"Burn complete!   Status: {0}", e.status.ToString( "x8" ) );
				Trace( @"Got {0} 100% notifications before the burn was really complete.", CountOf100PercentNotifications );
				Trace ( @"Burn time with progress: {0}", timeOfFirst100PercentProgressNotification - timeOfFirstProgressNotification );
				Trace( @"Burn time with 100% progress: {0}", DateTime.Now - timeOfFirst100PercentProgressNotification );
				Trace( @"Burn time total: {0} (do the math!)", DateTime.Now - timeOfFirstProgressNotification );
			}
			if ( e.status == (int) WriteStatusType.WriteStatusType_None )
			{
				backupDisc.MarkCurrentCollectionAsBackedUp();
				backupDisc.CurrentCD += 1;
			}
			else
			{
				Trace( @"*** Burn FAILED!!! ***   status: {0}, {1}.", e.status.ToString( "x8" ), GetImapiErrorStatusText( e.status ) );
			}
			
			// Write is enabled in both cases, so the next disc or a retry can be started.
			buttonWrite.Enabled = true;
			// BackupCompleted decides between the finished state and a prompt for another blank
			// disc.
			if ( backupDisc.BackupCompleted )
			{
				Trace( "The backup is completed." );
				SetControlsToFinishedState();
			}
			else
			{
				Trace( "The backup is not yet complete." );
				this.buttonWrite.Enabled = true;
				this.labelCurrentTask.Text = gstr["pt.insert blank"];
			}
		}

		/// <summary>
		/// Shows the finished page. Finish on Cancel lets the form close without a prompt, and the
		/// summary names the backup type.
		/// </summary>
		private void SetControlsToFinishedState()
		{
			buttonCancel.Text = gstr["un.finishbtn"];
			string backupTypeString = backupDisc.Incremental ? gstr["Backup .Text.Dialog box screen 2 right side.31"] : gstr["Backup .Text.Dialog box screen 2 right side.30"];
			labelCurrentTask.Text = gstr["Backup .Text.Dialog box screen 6 right side.93", backupTypeString];
			labelEstimatedTimeLeft.Text = gstr["Backup .Text.Dialog box screen 6 right side.98"];
			progressBar1.Hide();
			buttonWrite.Hide();
		}

		/// <summary>
		/// Reuses the progress bar to count staging steps. The maximum changes only when the step
		/// total changes.
		/// </summary>
		private void axDSK_WRIT1_NotifyAddProgress( object sender, AxDSK_WRITLib._DDSK_WRITEvents_NotifyAddProgressEvent e )
		{
			if ( labelCurrentTask.Text != "Adding items to the CD..." )
				labelCurrentTask.Text = "Adding items to the CD...";
			if ( this.progressBar1.Maximum != e.nTotalSteps )
				this.progressBar1.Maximum = e.nTotalSteps;
			this.progressBar1.Value = e.nCompletedSteps;
			Application.DoEvents();
			// Traces at most every Trace_Progress_Interval, or within the last ten steps, and
			// shares the throttle with the block handler.
			if ( verbose && ( nextTraceUpdate <= Environment.TickCount || e.nCompletedSteps > e.nTotalSteps - 10 ) )
			{
				Trace( @"Completed {0} steps of {1}.", e.nCompletedSteps, e.nTotalSteps );
				nextTraceUpdate = Environment.TickCount + Trace_Progress_Interval;
			}
		}


		/// <summary>
		/// Trace only. The control's estimated closing seconds are logged.
		/// </summary>
		private void axDSK_WRIT1_NotifyClosingDisc( object sender, AxDSK_WRITLib._DDSK_WRITEvents_NotifyClosingDiscEvent e )
		{
			Trace( @"Closing the disc; should take about {0} seconds...", e.nEstimatedSeconds );
		}

		/// <summary>
		/// Trace only. The erase status is logged as a number.
		/// </summary>
		private void axDSK_WRIT1_NotifyEraseComplete( object sender, AxDSK_WRITLib._DDSK_WRITEvents_NotifyEraseCompleteEvent e )
		{
			Trace( @"Finished erasing status is {0}.", e.status );
		}

		/// <summary>
		/// Trace only.
		/// </summary>
		private void axDSK_WRIT1_NotifyPnPActivity( object sender, System.EventArgs e )
		{
			Trace( @"Got some PNP action." );
		}

		/// <summary>
		/// Trace only. The control's estimated preparing seconds are logged.
		/// </summary>
		private void axDSK_WRIT1_NotifyPreparingBurn( object sender, AxDSK_WRITLib._DDSK_WRITEvents_NotifyPreparingBurnEvent e )
		{
			Trace( @"Preparing to burn, estimated seconds is {0}.", e.nEstimatedSeconds );
		}

		/// <summary>
		/// Reuses the progress bar to count tracks, current track against total.
		/// </summary>
		private void axDSK_WRIT1_NotifyTrackProgress( object sender, AxDSK_WRITLib._DDSK_WRITEvents_NotifyTrackProgressEvent e )
		{
			if ( labelCurrentTask.Text != "Writing tracks..." )
				labelCurrentTask.Text = "Writing tracks...";
			if ( this.progressBar1.Maximum != e.nTotalTracks )
				this.progressBar1.Maximum = e.nTotalTracks;
			this.progressBar1.Value = e.nCurrentTrack;
			Application.DoEvents();
			if ( verbose )
				Trace( @"There are {1} tracks, Current track is {0}, so that's {2}% copmlete.", e.nCurrentTrack, e.nTotalTracks, (int) ( 100.0 * e.nCurrentTrack / e.nTotalTracks ) );
		}

		private void axDSK_WRIT1_QueryCancel( object sender, EventArgs e )
		{
			return;
		}

		/// <summary>
		/// Handles progress from backupDisc. The bar is switched to a 0–100 scale and set to the
		/// task's percentage.
		/// </summary>
		private void BackupDisc_ProgressNotification(object sender, BackupProgressEventArgs args)
		{
			Trace( @"Got a progress update!  Task: ""{3}"", step {1} of {2}  {0}% done", args.currentTaskPercentage, args.currentStep, args.totalSteps, args.currentTaskDescription );
			if ( this.progressBar1.Maximum != 100 )
				this.progressBar1.Maximum = 100;
			this.progressBar1.Value = args.currentTaskPercentage;

			// A zero percentage is skipped, which also keeps the division below from dividing by
			// zero.
			if (args.currentTaskPercentage > 0)
			{
				// TimeElapsed is in milliseconds. For example, 60,000 ms at 25% gives 240,000 -
				// 60,000 = 180,000 ms left. The 300,000 ms margin makes that 480 s.
				int estimatedTimeLeft = 
					( 100 * backupDisc.TimeElapsed ) / args.currentTaskPercentage - backupDisc.TimeElapsed;
				int fudgeFactor = 300 * 1000; // -- 5 minutes
				labelEstimatedTimeLeft.Text = string.Format (  @"Remaining time: {0}.", Utils.SecsToHms( ( estimatedTimeLeft + fudgeFactor ) / 1000 ) );
			}
		
			Application.DoEvents();
		}

		/// <summary>
		/// Fires once the staged files for a disc are ready. It then hands them to the IMAPI
		/// writer.
		/// </summary>
		private void BackupDisc_OnBackupFinished(object sender, BackupFinishedEventArgs args)
		{
			// The backup time is saved before the burn starts.
			backupDisc.SaveBackupTime();
			this.labelCDLabel.Show();
			labelActualDiscLabel.Show();
			// The label on screen is the one the user should write on the disc.
			labelActualDiscLabel.Text = backupDisc.CurrentCdLabel;
			// StartWritingImapiCD returns after Write and its status check, before this handler
			// decides whether the whole backup is done.
			this.StartWritingImapiCD();
			if ( args.FinishedWithAllCDs )
			{
				Trace ( @"Finished the whole backup." );
				SetControlsToFinishedState();
			}
			else
			{
				Trace( @"Finsihed a CD." );
			}
		}

		private void progressBar1_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Moves the wizard one page forward. TabIndex serves as the page number, and each button's
		/// state is recomputed from it.
		/// </summary>
		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			try
			{
				// On the last page nothing moves and only a trace is written.
				if( tabControlBackupWizard.TabIndex + 1 < tabControlBackupWizard.TabCount )
				{
					tabControlBackupWizard.TabIndex++;
					tabControlBackupWizard.SelectedTab = tabControlBackupWizard.TabPages[tabControlBackupWizard.TabIndex];
				}
				else
				{
					Trace( @"Index ({0}) is already at the end ({1}).", tabControlBackupWizard.TabIndex, tabControlBackupWizard.TabCount );
				}
				// Next is enabled only before the last page, and Previous only after the first.
				this.buttonNext.Enabled = ( tabControlBackupWizard.TabIndex + 1 ) < tabControlBackupWizard.TabCount;
				this.buttonPrevious.Enabled = ( tabControlBackupWizard.TabIndex > 0 );
				// On the last page Write takes Next's place.
				this.buttonWrite.Visible = ( tabControlBackupWizard.TabIndex + 1 == tabControlBackupWizard.TabCount );
				// Write is enabled exactly when it becomes visible on the last page.
				this.buttonWrite.Enabled = buttonWrite.Visible;
				this.buttonNext.Visible = ! buttonWrite.Visible;
			}
			catch ( Exception ex )
			{
				Trace( @"{0}", ex );
			}
		}

		/// <summary>
		/// There is no lower-bound check. This relies on Previous being disabled on the first page.
		/// </summary>
		private void buttonPrevious_Click(object sender, System.EventArgs e)
		{
			try
			{
				tabControlBackupWizard.TabIndex --;
				tabControlBackupWizard.SelectedTab = tabControlBackupWizard.TabPages[tabControlBackupWizard.TabIndex];
				// The button states follow the same rules as in buttonNext_Click.
				this.buttonPrevious.Enabled = ( tabControlBackupWizard.TabIndex > 0 );
				this.buttonNext.Enabled = ( tabControlBackupWizard.TabIndex + 1 < tabControlBackupWizard.TabCount );
				this.buttonWrite.Visible = ( tabControlBackupWizard.TabIndex + 1 == tabControlBackupWizard.TabCount );
				this.buttonNext.Visible = ! buttonWrite.Visible;
			}
			catch ( Exception ex )
			{
				Trace( "{0}", ex );
			}
		}

		/// <summary>
		/// Picks the localized name of the disc's backup type, incremental or full.
		/// </summary>
		private string GetBackupTypeString()
		{
			string incrementalBackupString = gstr["Backup .Text.Dialog box screen 2 right side.31"];
			string fullBackupString = gstr["Backup .Text.Dialog box screen 2 right side.30"];
			return backupDisc.Incremental ? incrementalBackupString : fullBackupString;
		}

		/// <summary>
		/// Both backup-type buttons are wired here, so one switch runs this twice. Each run picks
		/// the counts for the chosen type from the current media's calculator and refreshes the
		/// labels.
		/// </summary>
		private void radioButtonBackupType_CheckedChanged(object sender, System.EventArgs e)
		{
			labelMoreInfo.Visible = false;
			if( radioButtonFullBackup.Checked || radioButtonIncrementalBackup.Checked )
			{
				this.buttonNext.Enabled = true;
				// backupDisc.Incremental must be set before the statistics below are chosen.
				backupDisc.Incremental = radioButtonIncrementalBackup.Checked;
				labelBackupPref.Text = gstr["Backup.Text.Dialog box screen 2 right side.29", GetBackupTypeString()];
			}
			// Full-backup figures are the default. The incremental figures replace them when the
			// disc is incremental.
			int cdNeededForSelectedBackup = backupStats.FullBackupCDsNeeded;
			int assetCountForSelectedBackup = backupStats.FullBackupAssetCount;
			long byteCountForSelectedBackup = backupStats.FullBackupByteCount;
			if ( backupDisc.Incremental )
			{
				cdNeededForSelectedBackup = backupStats.IncrementalBackupCDsNeeded;
				assetCountForSelectedBackup = backupStats.IncrementalBackupAssetCount;
				byteCountForSelectedBackup = backupStats.IncrementalBackupByteCount;
				// The image count is placed on the row of the chosen button.
				labelMoreInfo.Top = radioButtonIncrementalBackup.Top;
			}
			else
			{
				labelMoreInfo.Top = radioButtonFullBackup.Top;
			}
			// The disc-count text gets the number of discs needed for the chosen type.
			this.labelCDCountEstimate.Text = gstr["Backup .Text.Dialog box screen 2 right side.33", cdNeededForSelectedBackup];
			// As in radioButtonCDRW_CheckedChanged, every "6" and "15" in the text is replaced, here with
			// the default minutes of the chosen media: 4 and 7 for a CD, 29 and 51 for a DVD.
			bool dvd = radioButtonDVDRW.Checked;
			this.labelTimeEstimate.Text = gstr["pt.cd time estimate"].Replace( @"6", dvd ? "29" : "4" ).Replace( @"15", dvd ? "51" : "7" );
			labelMoreInfo.Show();
			// An empty backup set keeps Next disabled. The explanation pops up only once per form
			// instance.
			if ( assetCountForSelectedBackup == 0 )
			{
				labelMoreInfo.Text = gstr["Backup.text.HD.error.6"];
				if ( ! showedEmptyIncrementalSetMsg )
				{
					MsgDlg.ShowDlg( labelMoreInfo.Text );
					showedEmptyIncrementalSetMsg = true;
				}
				this.buttonNext.Enabled = false;
			}
			else
			{
				// The count is formatted with group separators. For example, 4435 shows as "4,435"
				// followed by the localized word for images.
				labelMoreInfo.Text = assetCountForSelectedBackup.ToString("n0") + @" " + gstr["images"];
				this.buttonNext.Enabled = true;
			}

			// labelMoreInfo ends visible whichever branch ran.
			labelMoreInfo.Visible = true;
		}

		/// <summary>
		/// F1 and the form's help button open the same topic as buttonHelp_Click.
		/// </summary>
		private void BackupForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// -- C2 BackingUp and making backup CD's
			Help.ShowHelp( this, @"help/UT_backup_image.chm", @"C2_BackingUp_Back.html#1010579" );
		}

		/// <summary>
		/// Turns the selected combo text into a drive path and sets it as the writer control's
		/// target.
		/// </summary>
		private void comboBoxDrives_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// drive stays null when no string item is selected or the item is shorter than two
			// characters.
			string drive = null;
			string selectedDriveString = comboBoxDrives.SelectedItem as string;
			if( selectedDriveString != null )
			{
				// A two-character item is a bare "X:", so a backslash is added. Longer items are
				// cut back to their drive letter and colon.
				if ( selectedDriveString.Length == 2 )
				{
					drive = selectedDriveString + @"\";
				}
				else if ( selectedDriveString.Length > 2 )
				{
					drive = DriveInfo.ToThreeLetterDrive( selectedDriveString.Substring(0,2) );
				}
			}

			axDSK_WRIT1.Drive = DriveInfo.ToThreeLetterDrive( drive );
			// The trace shows the drive as the control reports it back.
			Trace( "Set the target CD drive to [{0}]", axDSK_WRIT1.Drive );
		}

		/// <summary>
		/// Turns itself off, so the drive list is built only once after Load.
		/// </summary>
		private void timerLoadDriveList_Tick(object sender, System.EventArgs e)
		{
			this.timerLoadDriveList.Enabled = false;
			LoadDriveChoicesCombo();
		}

		/// <summary>
		/// Clicking the description checks its radio button, which fires
		/// radioButtonBackupType_CheckedChanged.
		/// </summary>
		private void labelFullDescription_Click(object sender, System.EventArgs e)
		{
			radioButtonFullBackup.Checked = true;
		}

		/// <summary>
		/// The same applies to the incremental description and its button.
		/// </summary>
		private void labelIncrementalDescription_Click(object sender, System.EventArgs e)
		{
			radioButtonIncrementalBackup.Checked = true;
		}

		private void DisplayErrorStatus(int writeStatus)
		{
			// Zero is success, so nothing is shown for it.
			if( writeStatus != 0 )
			{			
				// A generic message is used unless a code has its own. Disc full and not enough
				// disk for the stash share one message.
				string error = gstr["Backup .Text.Dialog box screen 4 right side.80"] + " - " + gstr["Backup .Text.Dialog box screen 4 right side.79"];

				// Each known IMAPI code is traced by name. Only disc full, not enough disk for the
				// stash and missing medium change the message. Unknown codes are traced in hex.
				switch( writeStatus )
				{
					case ( int ) HRESULT.IMAPI_E_ALREADYOPEN:
						Trace( @"ImapiError: IMAPI_E_ALREADYOPEN" );
						break;
					case ( int ) HRESULT.IMAPI_E_BADJOLIETNAME:
						Trace( @"ImapiError: IMAPI_E_BADJOLIETNAME" );
						break;
					case ( int ) HRESULT.IMAPI_E_BOOTIMAGE_AND_NONBLANK_DISC:
						Trace( @"ImapiError: IMAPI_E_BOOTIMAGE_AND_NONBLANK_DISC" );
						break;
					case ( int ) HRESULT.IMAPI_E_CANNOT_WRITE_TO_MEDIA:
						Trace( @"ImapiError: IMAPI_E_CANNOT_WRITE_TO_MEDIA" );
						break;
					case ( int ) HRESULT.IMAPI_E_COMPRESSEDSTASH:
						Trace( @"ImapiError: IMAPI_E_COMPRESSEDSTASH" );
						break;
					case ( int ) HRESULT.IMAPI_E_DEVICE_INVALIDTYPE:
						Trace( @"ImapiError: IMAPI_E_DEVICE_INVALIDTYPE" );
						break;
					case ( int ) HRESULT.IMAPI_E_DEVICE_NOPROPERTIES:
						Trace( @"ImapiError: IMAPI_E_DEVICE_NOPROPERTIES" );
						break;
					case ( int ) HRESULT.IMAPI_E_DEVICE_NOTACCESSIBLE:
						Trace( @"ImapiError: IMAPI_E_DEVICE_NOTACCESSIBLE" );
						break;
					case ( int ) HRESULT.IMAPI_E_DEVICE_NOTPRESENT:
						Trace( @"ImapiError: IMAPI_E_DEVICE_NOTPRESENT" );
						break;
					case ( int ) HRESULT.IMAPI_E_DEVICE_STILL_IN_USE:
						Trace( @"ImapiError: IMAPI_E_DEVICE_STILL_IN_USE" );
						break;
					case ( int ) HRESULT.IMAPI_E_DISCFULL:
						Trace( @"ImapiError: IMAPI_E_DISCFULL" );
						error = gstr["Backup.text.HD.error"];
						break;
					case ( int ) HRESULT.IMAPI_E_DISCINFO:
						Trace( @"ImapiError: IMAPI_E_DISCINFO" );
						break;
					case ( int ) HRESULT.IMAPI_E_ENCRYPTEDSTASH:
						Trace( @"ImapiError: IMAPI_E_ENCRYPTEDSTASH" );
						break;
					case ( int ) HRESULT.IMAPI_E_FILEACCESS:
						Trace( @"ImapiError: IMAPI_E_FILEACCESS" );
						break;
					case ( int ) HRESULT.IMAPI_E_FILEEXISTS:
						Trace( @"ImapiError: IMAPI_E_FILEEXISTS" );
						break;
					case ( int ) HRESULT.IMAPI_E_FILESYSTEM:
						Trace( @"ImapiError: IMAPI_E_FILESYSTEM" );
						break;
					case ( int ) HRESULT.IMAPI_E_GENERIC:
						Trace( @"ImapiError: IMAPI_E_GENERIC" );
						break;
					case ( int ) HRESULT.IMAPI_E_INITIALIZE_ENDWRITE:
						Trace( @"ImapiError: IMAPI_E_INITIALIZE_ENDWRITE" );
						break;
					case ( int ) HRESULT.IMAPI_E_INITIALIZE_WRITE:
						Trace( @"ImapiError: IMAPI_E_INITIALIZE_WRITE" );
						break;
					case ( int ) HRESULT.IMAPI_E_INVALIDIMAGE:
						Trace( @"ImapiError: IMAPI_E_INVALIDIMAGE" );
						break;
					case ( int ) HRESULT.IMAPI_E_LOSS_OF_STREAMING:
						Trace( @"ImapiError: IMAPI_E_LOSS_OF_STREAMING" );
						break;
					case ( int ) HRESULT.IMAPI_E_MEDIUM_INVALIDTYPE:
						Trace( @"ImapiError: IMAPI_E_MEDIUM_INVALIDTYPE" );
						break;
					case ( int ) HRESULT.IMAPI_E_MEDIUM_NOTPRESENT:
						Trace( @"ImapiError: IMAPI_E_MEDIUM_NOTPRESENT" );
						error = @"Missing disc!";
						break;
					case ( int ) HRESULT.IMAPI_E_NOACTIVEFORMAT:
						Trace( @"ImapiError: IMAPI_E_NOACTIVEFORMAT" );
						break;
					case ( int ) HRESULT.IMAPI_E_NOACTIVERECORDER:
						Trace( @"ImapiError: IMAPI_E_NOACTIVERECORDER" );
						break;
					case ( int ) HRESULT.IMAPI_E_NOTENOUGHDISKFORSTASH:
						Trace( @"ImapiError: IMAPI_E_NOTENOUGHDISKFORSTASH" );
						error = gstr["Backup.text.HD.error"];
						break;
					case ( int ) HRESULT.IMAPI_E_NOTINITIALIZED:
						Trace( @"ImapiError: IMAPI_E_NOTINITIALIZED" );
						break;
					case ( int ) HRESULT.IMAPI_E_NOTOPENED:
						Trace( @"ImapiError: IMAPI_E_NOTOPENED" );
						break;
					case ( int ) HRESULT.IMAPI_E_REMOVABLESTASH:
						Trace( @"ImapiError: IMAPI_E_REMOVABLESTASH" );
						break;
					case ( int ) HRESULT.IMAPI_E_STASHINUSE:
						Trace( @"ImapiError: IMAPI_E_STASHINUSE" );
						break;
					case ( int ) HRESULT.IMAPI_E_TRACK_NOT_BIG_ENOUGH:
						Trace( @"ImapiError: IMAPI_E_TRACK_NOT_BIG_ENOUGH" );
						break;
					case ( int ) HRESULT.IMAPI_E_TRACKNOTOPEN:
						Trace( @"ImapiError: IMAPI_E_TRACKNOTOPEN" );
						break;
					case ( int ) HRESULT.IMAPI_E_TRACKOPEN:
						Trace( @"ImapiError: IMAPI_E_TRACKOPEN" );
						break;
					case ( int ) HRESULT.IMAPI_E_USERABORT:
						Trace( @"ImapiError: IMAPI_E_USERABORT" );
						break;
					case ( int ) HRESULT.IMAPI_E_WRONGDISC:
						Trace( @"ImapiError: IMAPI_E_WRONGDISC" );
						break;
					case ( int ) HRESULT.IMAPI_E_WRONGFORMAT:
						Trace( @"ImapiError: IMAPI_E_WRONGFORMAT" );
						break;
					case ( int ) HRESULT.IMAPI_S_BUFFER_TO_SMALL:
						Trace( @"ImapiError: IMAPI_S_BUFFER_TO_SMALL" );
						break;
					case ( int ) HRESULT.IMAPI_S_PROPERTIESIGNORED:
						Trace( @"ImapiError: IMAPI_S_PROPERTIESIGNORED" );
						break;
					default:
						Trace( @"Unexpected ImapiError: 0x{0}", writeStatus.ToString("x8") );
						break;
				}
				// In debugging mode the raw code is added. "x8" prints eight lowercase hex digits,
				// so -1 shows as 0xffffffff.
				if ( debugging )
					error += System.Environment.NewLine + System.Environment.NewLine + string.Format( @"0x{0}; {1}", writeStatus.ToString("x8"), GetImapiErrorStatusText( writeStatus ) );
				Trace( error );
				// If the custom dialog throws, a plain MessageBox shows the same text.
				try
				{
					MsgDlg.ShowDlg( error );
				}
				catch
				{
					MessageBox.Show( error );
				}
			}
		}

		private string GetImapiErrorStatusText( int status )
		{
			// Starts from the system text for the code. Known IMAPI codes replace it with their
			// constant name.
			string message = Utils.FormatSystemError( status );
			// Any code not listed keeps the text from FormatSystemError.
			switch( status )
			{
				case ( int ) HRESULT.IMAPI_E_ALREADYOPEN:
					message = @"IMAPI_E_ALREADYOPEN";
					break;
				case ( int ) HRESULT.IMAPI_E_BADJOLIETNAME:
					message = @"IMAPI_E_BADJOLIETNAME";
					break;
				case ( int ) HRESULT.IMAPI_E_BOOTIMAGE_AND_NONBLANK_DISC:
					message = @"IMAPI_E_BOOTIMAGE_AND_NONBLANK_DISC";
					break;
				case ( int ) HRESULT.IMAPI_E_CANNOT_WRITE_TO_MEDIA:
					message = @"IMAPI_E_CANNOT_WRITE_TO_MEDIA";
					break;
				case ( int ) HRESULT.IMAPI_E_COMPRESSEDSTASH:
					message = @"IMAPI_E_COMPRESSEDSTASH";
					break;
				case ( int ) HRESULT.IMAPI_E_DEVICE_INVALIDTYPE:
					message = @"IMAPI_E_DEVICE_INVALIDTYPE";
					break;
				case ( int ) HRESULT.IMAPI_E_DEVICE_NOPROPERTIES:
					message = @"IMAPI_E_DEVICE_NOPROPERTIES";
					break;
				case ( int ) HRESULT.IMAPI_E_DEVICE_NOTACCESSIBLE:
					message = @"IMAPI_E_DEVICE_NOTACCESSIBLE";
					break;
				case ( int ) HRESULT.IMAPI_E_DEVICE_NOTPRESENT:
					message = @"IMAPI_E_DEVICE_NOTPRESENT";
					break;
				case ( int ) HRESULT.IMAPI_E_DEVICE_STILL_IN_USE:
					message = @"IMAPI_E_DEVICE_STILL_IN_USE";
					break;
				case ( int ) HRESULT.IMAPI_E_DISCFULL:
					message = @"IMAPI_E_DISCFULL";
					break;
				case ( int ) HRESULT.IMAPI_E_DISCINFO:
					message = @"IMAPI_E_DISCINFO";
					break;
				case ( int ) HRESULT.IMAPI_E_ENCRYPTEDSTASH:
					message = @"IMAPI_E_ENCRYPTEDSTASH";
					break;
				case ( int ) HRESULT.IMAPI_E_FILEACCESS:
					message = @"IMAPI_E_FILEACCESS";
					break;
				case ( int ) HRESULT.IMAPI_E_FILEEXISTS:
					message = @"IMAPI_E_FILEEXISTS";
					break;
				case ( int ) HRESULT.IMAPI_E_FILESYSTEM:
					message = @"IMAPI_E_FILESYSTEM";
					break;
				case ( int ) HRESULT.IMAPI_E_GENERIC:
					message = @"IMAPI_E_GENERIC";
					break;
				case ( int ) HRESULT.IMAPI_E_INITIALIZE_ENDWRITE:
					message = @"IMAPI_E_INITIALIZE_ENDWRITE";
					break;
				case ( int ) HRESULT.IMAPI_E_INITIALIZE_WRITE:
					message = @"IMAPI_E_INITIALIZE_WRITE";
					break;
				case ( int ) HRESULT.IMAPI_E_INVALIDIMAGE:
					message = @"IMAPI_E_INVALIDIMAGE";
					break;
				case ( int ) HRESULT.IMAPI_E_LOSS_OF_STREAMING:
					message = @"IMAPI_E_LOSS_OF_STREAMING";
					break;
				case ( int ) HRESULT.IMAPI_E_MEDIUM_INVALIDTYPE:
					message = @"IMAPI_E_MEDIUM_INVALIDTYPE";
					break;
				case ( int ) HRESULT.IMAPI_E_MEDIUM_NOTPRESENT:
					message = @"IMAPI_E_MEDIUM_NOTPRESENT";
					break;
				case ( int ) HRESULT.IMAPI_E_NOACTIVEFORMAT:
					message = @"IMAPI_E_NOACTIVEFORMAT";
					break;
				case ( int ) HRESULT.IMAPI_E_NOACTIVERECORDER:
					message = @"IMAPI_E_NOACTIVERECORDER";
					break;
				case ( int ) HRESULT.IMAPI_E_NOTENOUGHDISKFORSTASH:
					message = @"IMAPI_E_NOTENOUGHDISKFORSTASH";
					break;
				case ( int ) HRESULT.IMAPI_E_NOTINITIALIZED:
					message = @"IMAPI_E_NOTINITIALIZED";
					break;
				case ( int ) HRESULT.IMAPI_E_NOTOPENED:
					message = @"IMAPI_E_NOTOPENED";
					break;
				case ( int ) HRESULT.IMAPI_E_REMOVABLESTASH:
					message = @"IMAPI_E_REMOVABLESTASH";
					break;
				case ( int ) HRESULT.IMAPI_E_STASHINUSE:
					message = @"IMAPI_E_STASHINUSE";
					break;
				case ( int ) HRESULT.IMAPI_E_TRACK_NOT_BIG_ENOUGH:
					message = @"IMAPI_E_TRACK_NOT_BIG_ENOUGH";
					break;
				case ( int ) HRESULT.IMAPI_E_TRACKNOTOPEN:
					message = @"IMAPI_E_TRACKNOTOPEN";
					break;
				case ( int ) HRESULT.IMAPI_E_TRACKOPEN:
					message = @"IMAPI_E_TRACKOPEN";
					break;
				case ( int ) HRESULT.IMAPI_E_USERABORT:
					message = @"IMAPI_E_USERABORT";
					break;
				case ( int ) HRESULT.IMAPI_E_WRONGDISC:
					message = @"IMAPI_E_WRONGDISC";
					break;
				case ( int ) HRESULT.IMAPI_E_WRONGFORMAT:
					message = @"IMAPI_E_WRONGFORMAT";
					break;
				case ( int ) HRESULT.IMAPI_S_BUFFER_TO_SMALL:
					message = @"IMAPI_S_BUFFER_TO_SMALL";
					break;
				case ( int ) HRESULT.IMAPI_S_PROPERTIESIGNORED:
					message = @"IMAPI_S_PROPERTIESIGNORED";
					break;
			}

			return message;
		}

		/// <summary>
		/// Sets the writer format for the chosen media and rebuilds the drive list to match.
		/// </summary>
		private void mediaSelection_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( radioButtonDVDRW.Checked )
				axDSK_WRIT1.Format = (int) WriteType.WriterType_DVD;
			else
				axDSK_WRIT1.Format = (int) WriteType.WriterType_CDR;

			LoadDriveChoicesCombo();
		}

		/// <summary>
		/// Both media radio buttons are wired here, so one switch runs this twice: once for the
		/// button being cleared and once for the button being set.
		/// </summary>
		private void radioButtonCDRW_CheckedChanged(object sender, System.EventArgs e)
		{
			// Defaults used only until the registry values below are read for the chosen media.
			int minutesPerCd = 4;
			int maxMinutesPerCd = 7;
			if ( radioButtonCDRW.Checked )
			{
				// The CD calculator becomes the source for the counts below and for
				// radioButtonBackupType_CheckedChanged.
				backupStats = backupCDStats;
				minutesPerCd = (int) Utils.GetHkcuValue( @"Estimated Minutes Per CD", 4 );
				maxMinutesPerCd = (int) Utils.GetHkcuValue( @"Estimated Minutes Per CD Max", 7 );
			}
			else
			{
				// The DVD calculator is built on first use with a capacity of 4,700,000,000 bytes.
				if ( backupDVDStats == null )
					backupDVDStats = new BackupCDStatsCalculator( 4700000000 );
				// The DVD calculator is used from now on, along with the DVD minute values from
				// the registry.
				backupStats = backupDVDStats;
				minutesPerCd =(int) Utils.GetHkcuValue( @"Estimated Minutes Per DVD", 29 );
				maxMinutesPerCd = (int) Utils.GetHkcuValue( @"Estimated Minutes Per DVD Max", 51 );
			}

			// The drive list is rebuilt so that it lists writers for the chosen media.
			LoadDriveChoicesCombo();
			int cdsNeeded = 0;
			int assetCount = 0;
			long byteCount = 0;
			// The counts follow the backup type already stored on the disc.
			if ( backupDisc.Incremental )
			{
				cdsNeeded = backupStats.IncrementalBackupCDsNeeded;
				assetCount = backupStats.IncrementalBackupAssetCount;
				byteCount = backupStats.IncrementalBackupByteCount;
			}
			else
			{
				cdsNeeded = backupStats.FullBackupCDsNeeded;
				assetCount = backupStats.FullBackupAssetCount;
				byteCount = backupStats.FullBackupByteCount;
			}
			
			// A single disc filled to less than 1/1.2 of capacity has its time range scaled by the
			// fill ratio. For example, 1,175,000,000 of 4,700,000,000 bytes is 0.25, which turns
			// 29–51 minutes into 7–13.
			if( cdsNeeded == 1 && byteCount * 1.2 < backupStats.DiscCapacity )
			{
				float ratio = ( float ) byteCount / ( float ) backupStats.DiscCapacity;
				minutesPerCd = (int) decimal.Round( new decimal( ratio * minutesPerCd ), 0 );
				maxMinutesPerCd = (int) decimal.Round( new decimal( ratio * maxMinutesPerCd ), 0 );
				// The range is kept at least one minute wide, with a floor of one minute.
				if( minutesPerCd < 1 )
					minutesPerCd = 1;
				if( maxMinutesPerCd <= minutesPerCd )
					maxMinutesPerCd = minutesPerCd + 1;
			}

			// The disc-count text gets the number of discs needed.
			this.labelCDCountEstimate.Text = gstr["Backup .Text.Dialog box screen 2 right side.33", cdsNeeded];
			// Every "6" and every "15" in the resource text is replaced. The text must contain
			// them only as the two placeholders.
			this.labelTimeEstimate.Text = gstr["pt.cd time estimate"].Replace( @"6", minutesPerCd.ToString()  ).Replace( @"15", maxMinutesPerCd.ToString() );
		}

		/// <summary>
		/// Copies the checkbox into the control's eject setting. The box shows only in debugging
		/// mode.
		/// </summary>
		private void checkBoxEjectAfterWrite_CheckedChanged(object sender, System.EventArgs e)
		{
			bool ejectAfterWrite = checkBoxEjectAfterWrite.Checked;
			axDSK_WRIT1.EjectAfterBurn = ejectAfterWrite ? 1 : 0;
			Trace( @"The CD will {0}be ejected after burning; the value of axDSK_WRIT1.EjectAfterBurn is {1}.", ejectAfterWrite?"":"not ", axDSK_WRIT1.EjectAfterBurn );
		}

		/// <summary>
		/// Null until the first use of axDSK_WRIT1, and set back to null when the form is allowed
		/// to close.
		/// </summary>
		DskWriteHostForm dskWriteHostForm;
		/// <summary>
		/// The writer control is hosted on its own form, created on first access. Block progress is
		/// routed through the prefilter, never directly.
		/// </summary>
		private AxDSK_WRITLib.AxDSK_WRIT axDSK_WRIT1
		{
			get
			{
				// A new host form is created and its control's events wired only when none exists,
				// so each handler is attached once per host.
				if ( dskWriteHostForm == null )
				{
					dskWriteHostForm = new DskWriteHostForm();
					Trace( "Created DskWriteHostForm." );
					dskWriteHostForm.AxDSK_WRIT.NotifyAddProgress += new AxDSK_WRITLib._DDSK_WRITEvents_NotifyAddProgressEventHandler( axDSK_WRIT1_NotifyAddProgress );
					dskWriteHostForm.AxDSK_WRIT.NotifyBlockProgress += new AxDSK_WRITLib._DDSK_WRITEvents_NotifyBlockProgressEventHandler( axDSK_WRIT1_NotifyBlockProgress_Prefilter );
					dskWriteHostForm.AxDSK_WRIT.NotifyBurnComplete += new AxDSK_WRITLib._DDSK_WRITEvents_NotifyBurnCompleteEventHandler( axDSK_WRIT1_NotifyBurnComplete );
					dskWriteHostForm.AxDSK_WRIT.NotifyClosingDisc += new AxDSK_WRITLib._DDSK_WRITEvents_NotifyClosingDiscEventHandler( axDSK_WRIT1_NotifyClosingDisc );
					dskWriteHostForm.AxDSK_WRIT.NotifyEraseComplete += new AxDSK_WRITLib._DDSK_WRITEvents_NotifyEraseCompleteEventHandler( axDSK_WRIT1_NotifyEraseComplete );
					dskWriteHostForm.AxDSK_WRIT.NotifyPreparingBurn += new AxDSK_WRITLib._DDSK_WRITEvents_NotifyPreparingBurnEventHandler( axDSK_WRIT1_NotifyPreparingBurn );
					dskWriteHostForm.AxDSK_WRIT.NotifyTrackProgress += new AxDSK_WRITLib._DDSK_WRITEvents_NotifyTrackProgressEventHandler( axDSK_WRIT1_NotifyTrackProgress );
				}
				// Every use of axDSK_WRIT1 returns the current host form's control.
				return dskWriteHostForm.AxDSK_WRIT;
			}
		}
	}
}
