/*
 * Shows a summary of disc backups and the vault inside a user control. Load and every paint of the
 * text panel arm a timer. Its tick disarms it and calls UpdateStatusValues, which runs at most
 * once per second. That method fills the labels with localized text from gstr and restacks the
 * full, incremental and vault panels one under another. A context menu, attached only when
 * debugging, opens a self-test window, reports process memory, or appends a list of assets and
 * their vault file names to a text file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;

using System.Diagnostics;

using IXVEVO.CUE.TALSALIA.Utilities;
using IXVEVO.CUE.TALSALIA.AssetVault;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.AssetManagement;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Backup-tab summary: last full and incremental disc backups plus vault file count, size and
	/// state, refreshed through a one-shot timer.
	/// </summary>
	public class SummaryPanel : System.Windows.Forms.UserControl
	{
		private bool usingImapi;
		private MemDiscBackupDisc backupDisc;
		/// <summary>
		/// Indexed by a key, optionally with format arguments, to get localized text; most runtime
		/// label text comes from it.
		/// </summary>
		private GString gstr = new GString();
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelSummaryTitle;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelChangesNote;
		private System.Windows.Forms.Label labelOriginalsTally;
		private System.Windows.Forms.Button buttonReminder;
		private System.Windows.Forms.Panel panelTextAndButtons;
		private System.Windows.Forms.PictureBox bullet2;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox bullet1;
		/// <summary>
		/// Armed by StartStatusValuesUpdate and disarmed in its own Tick handler. No Interval is
		/// set, so it keeps the WinForms default of 100 ms.
		/// </summary>
		private System.Windows.Forms.Timer timerUpdateValuesOneShot;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label labelOriginalsSummary;
		private System.Windows.Forms.Label labelOriginalsBytes;
		private System.Windows.Forms.Label labelVaultPrefsInstructions;
		private System.Windows.Forms.Label labelVaultStatus;
		private System.Windows.Forms.Label labelLastFullBackupName;
		private System.Windows.Forms.Label labelLastFullBackupDate;
		private System.Windows.Forms.Label labelLastFullBackup;
		private System.Windows.Forms.Label labelLastIncrementalBackup;
		private System.Windows.Forms.Label labelLastIncrementalBackupDate;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelLastIncrementalBackupName;
		private System.Windows.Forms.Panel panelVaultInfo;
		private System.Windows.Forms.Panel panelFullInfo;
		private System.Windows.Forms.Panel panelIncrementalInfo;
		private System.Windows.Forms.PictureBox bullet3;
		private System.Windows.Forms.PictureBox bullet4;
		private System.Windows.Forms.PictureBox bullet3a;
		private System.Windows.Forms.PictureBox bullet3b;
		private System.Windows.Forms.MenuItem menuItemCreateImageLists;

		/** The time between updates of the summary information. */
		private TimeSpan updateFrequency = new TimeSpan(0, 0, 1);
		/// <summary>
		/// Written only by UpdateStatusValues, when a refresh passes its rate check.
		/// </summary>
		private DateTime lastUpdate = DateTime.MinValue;
		/// <summary>
		/// Cache behind BackupSize; 0 marks it as not yet computed.
		/// </summary>
		private long backupSize = 0;

		/// <summary>
		/// Sets the title, the changes note and the reminder button's visibility. At design time it
		/// does nothing, so the designer keeps the design-time texts.
		/// </summary>
		private void InitializeFormText()
		{
			// This try-catch exists because if the VS Designer is working on this at design time, we
			// can't use Localization to do our work.
			if (DesignMode)
			{
			}
			else
			{
				// If localization or the registry read throws, the error is traced and the debug
				// menu check below still runs. If that happens, any assignment not yet reached
				// keeps its designer value, such as the reminder button staying hidden.
				try
				{
					labelChangesNote.Text		= gstr["pt.changes note"];
					// The reminder button shows only when this HKCU value is exactly 1; a missing
					// value reads as 0 and keeps it hidden.
					buttonReminder.Visible		= 1 == (int)Utils.GetHkcuValue("Reminder Test Button", 0);
					labelSummaryTitle.Text		= gstr["pt.tab summary"];
				}
				catch (Exception ex)
				{
					Trace("{0}",ex);
				}

				// The debug context menu is attached only when debugging, so its items are
				// unreachable otherwise.
				if (Utils.Debugging)
					pictureBox1.ContextMenu = contextMenu1;
			}

		}
		
		#region construction, destruction stuff (incl InitializeComponent).....
		public SummaryPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Must follow InitializeComponent, because it writes to controls that method creates.
			InitializeFormText();
		}
		/// <summary>
		/// Has the WaitCallback shape; it ignores its argument and runs UpdateStatusValues.
		/// </summary>
		private void UpdateStatusValuesWaitCallback(object statusObject)
		{
			UpdateStatusValues();
		}
		/// <summary>
		/// Defers the refresh to the timer tick instead of running it inside Paint or Load.
		/// </summary>
		private void StartStatusValuesUpdate()
		{
		
			// Each paint or load re-arms the timer, so several calls before it fires produce only
			// one tick.
			this.timerUpdateValuesOneShot.Enabled = true;
		
			

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The timer was created with this container, so disposing the container also
				// disposes the timer.
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SummaryPanel));
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelSummaryTitle = new System.Windows.Forms.Label();
			this.panelTextAndButtons = new System.Windows.Forms.Panel();
			this.panelIncrementalInfo = new System.Windows.Forms.Panel();
			this.labelLastIncrementalBackupDate = new System.Windows.Forms.Label();
			this.labelLastIncrementalBackupName = new System.Windows.Forms.Label();
			this.labelLastIncrementalBackup = new System.Windows.Forms.Label();
			this.bullet2 = new System.Windows.Forms.PictureBox();
			this.panelFullInfo = new System.Windows.Forms.Panel();
			this.labelLastFullBackup = new System.Windows.Forms.Label();
			this.bullet1 = new System.Windows.Forms.PictureBox();
			this.labelLastFullBackupName = new System.Windows.Forms.Label();
			this.labelLastFullBackupDate = new System.Windows.Forms.Label();
			this.panelVaultInfo = new System.Windows.Forms.Panel();
			this.labelOriginalsBytes = new System.Windows.Forms.Label();
			this.labelVaultStatus = new System.Windows.Forms.Label();
			this.labelVaultPrefsInstructions = new System.Windows.Forms.Label();
			this.bullet3 = new System.Windows.Forms.PictureBox();
			this.bullet4 = new System.Windows.Forms.PictureBox();
			this.bullet3a = new System.Windows.Forms.PictureBox();
			this.labelOriginalsTally = new System.Windows.Forms.Label();
			this.bullet3b = new System.Windows.Forms.PictureBox();
			this.labelOriginalsSummary = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.buttonReminder = new System.Windows.Forms.Button();
			this.labelChangesNote = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.timerUpdateValuesOneShot = new System.Windows.Forms.Timer(this.components);
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemCreateImageLists = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.panelTextAndButtons.SuspendLayout();
			this.panelIncrementalInfo.SuspendLayout();
			this.panelFullInfo.SuspendLayout();
			this.panelVaultInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.labelSummaryTitle});
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(776, 48);
			this.panel1.TabIndex = 0;
			// 
			// labelSummaryTitle
			// 
			this.labelSummaryTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelSummaryTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSummaryTitle.Location = new System.Drawing.Point(8, 13);
			this.labelSummaryTitle.Name = "labelSummaryTitle";
			this.labelSummaryTitle.Size = new System.Drawing.Size(760, 23);
			this.labelSummaryTitle.TabIndex = 0;
			this.labelSummaryTitle.Text = "Summary";
			// 
			// panelTextAndButtons
			// 
			this.panelTextAndButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.panelTextAndButtons.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.panelTextAndButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																							  this.panelIncrementalInfo,
																							  this.panelFullInfo,
																							  this.panelVaultInfo,
																							  this.buttonReminder,
																							  this.labelChangesNote});
			this.panelTextAndButtons.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelTextAndButtons.Location = new System.Drawing.Point(8, 60);
			this.panelTextAndButtons.Name = "panelTextAndButtons";
			this.panelTextAndButtons.Size = new System.Drawing.Size(416, 396);
			this.panelTextAndButtons.TabIndex = 1;
			this.panelTextAndButtons.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
			// 
			// panelIncrementalInfo
			// 
			this.panelIncrementalInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
																								this.labelLastIncrementalBackupDate,
																								this.labelLastIncrementalBackupName,
																								this.labelLastIncrementalBackup,
																								this.bullet2});
			this.panelIncrementalInfo.Location = new System.Drawing.Point(0, 120);
			this.panelIncrementalInfo.Name = "panelIncrementalInfo";
			this.panelIncrementalInfo.Size = new System.Drawing.Size(416, 96);
			this.panelIncrementalInfo.TabIndex = 32;
			// 
			// labelLastIncrementalBackupDate
			// 
			this.labelLastIncrementalBackupDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelLastIncrementalBackupDate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLastIncrementalBackupDate.Location = new System.Drawing.Point(24, 26);
			this.labelLastIncrementalBackupDate.Name = "labelLastIncrementalBackupDate";
			this.labelLastIncrementalBackupDate.Size = new System.Drawing.Size(392, 32);
			this.labelLastIncrementalBackupDate.TabIndex = 29;
			// 
			// labelLastIncrementalBackupName
			// 
			this.labelLastIncrementalBackupName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelLastIncrementalBackupName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLastIncrementalBackupName.Location = new System.Drawing.Point(24, 59);
			this.labelLastIncrementalBackupName.Name = "labelLastIncrementalBackupName";
			this.labelLastIncrementalBackupName.Size = new System.Drawing.Size(392, 32);
			this.labelLastIncrementalBackupName.TabIndex = 30;
			// 
			// labelLastIncrementalBackup
			// 
			this.labelLastIncrementalBackup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelLastIncrementalBackup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLastIncrementalBackup.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelLastIncrementalBackup.Location = new System.Drawing.Point(24, 4);
			this.labelLastIncrementalBackup.Name = "labelLastIncrementalBackup";
			this.labelLastIncrementalBackup.Size = new System.Drawing.Size(392, 16);
			this.labelLastIncrementalBackup.TabIndex = 28;
			this.labelLastIncrementalBackup.Text = "The last incremental backup occurred:";
			this.labelLastIncrementalBackup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// bullet2
			// 
			this.bullet2.BackColor = System.Drawing.Color.Transparent;
			this.bullet2.Image = ((System.Drawing.Image)(resources.GetObject("bullet2.Image")));
			this.bullet2.Location = new System.Drawing.Point(8, 8);
			this.bullet2.Name = "bullet2";
			this.bullet2.Size = new System.Drawing.Size(10, 10);
			this.bullet2.TabIndex = 17;
			this.bullet2.TabStop = false;
			// 
			// panelFullInfo
			// 
			this.panelFullInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.labelLastFullBackup,
																						this.bullet1,
																						this.labelLastFullBackupName,
																						this.labelLastFullBackupDate});
			this.panelFullInfo.Location = new System.Drawing.Point(0, 0);
			this.panelFullInfo.Name = "panelFullInfo";
			this.panelFullInfo.Size = new System.Drawing.Size(416, 120);
			this.panelFullInfo.TabIndex = 31;
			// 
			// labelLastFullBackup
			// 
			this.labelLastFullBackup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelLastFullBackup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLastFullBackup.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelLastFullBackup.Location = new System.Drawing.Point(24, 4);
			this.labelLastFullBackup.Name = "labelLastFullBackup";
			this.labelLastFullBackup.Size = new System.Drawing.Size(384, 32);
			this.labelLastFullBackup.TabIndex = 3;
			this.labelLastFullBackup.Text = "Eine vollständige Sicherung auf CD/DVD wurde nicht durchgeführt";
			// 
			// bullet1
			// 
			this.bullet1.BackColor = System.Drawing.Color.Transparent;
			this.bullet1.Image = ((System.Drawing.Image)(resources.GetObject("bullet1.Image")));
			this.bullet1.Location = new System.Drawing.Point(8, 8);
			this.bullet1.Name = "bullet1";
			this.bullet1.Size = new System.Drawing.Size(10, 10);
			this.bullet1.TabIndex = 16;
			this.bullet1.TabStop = false;
			// 
			// labelLastFullBackupName
			// 
			this.labelLastFullBackupName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelLastFullBackupName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLastFullBackupName.Location = new System.Drawing.Point(24, 80);
			this.labelLastFullBackupName.Name = "labelLastFullBackupName";
			this.labelLastFullBackupName.Size = new System.Drawing.Size(392, 32);
			this.labelLastFullBackupName.TabIndex = 6;
			// 
			// labelLastFullBackupDate
			// 
			this.labelLastFullBackupDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelLastFullBackupDate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLastFullBackupDate.Location = new System.Drawing.Point(24, 41);
			this.labelLastFullBackupDate.Name = "labelLastFullBackupDate";
			this.labelLastFullBackupDate.Size = new System.Drawing.Size(392, 32);
			this.labelLastFullBackupDate.TabIndex = 5;
			// 
			// panelVaultInfo
			// 
			this.panelVaultInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.labelOriginalsBytes,
																						 this.labelVaultStatus,
																						 this.labelVaultPrefsInstructions,
																						 this.bullet3,
																						 this.bullet4,
																						 this.bullet3a,
																						 this.labelOriginalsTally,
																						 this.bullet3b,
																						 this.labelOriginalsSummary,
																						 this.label6});
			this.panelVaultInfo.Location = new System.Drawing.Point(0, 216);
			this.panelVaultInfo.Name = "panelVaultInfo";
			this.panelVaultInfo.Size = new System.Drawing.Size(416, 152);
			this.panelVaultInfo.TabIndex = 27;
			// 
			// labelOriginalsBytes
			// 
			this.labelOriginalsBytes.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelOriginalsBytes.Location = new System.Drawing.Point(40, 60);
			this.labelOriginalsBytes.Name = "labelOriginalsBytes";
			this.labelOriginalsBytes.Size = new System.Drawing.Size(368, 32);
			this.labelOriginalsBytes.TabIndex = 22;
			this.labelOriginalsBytes.Text = "Uses 33 MB of space";
			this.labelOriginalsBytes.Visible = false;
			// 
			// labelVaultStatus
			// 
			this.labelVaultStatus.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelVaultStatus.Location = new System.Drawing.Point(24, 96);
			this.labelVaultStatus.Name = "labelVaultStatus";
			this.labelVaultStatus.Size = new System.Drawing.Size(376, 16);
			this.labelVaultStatus.TabIndex = 23;
			this.labelVaultStatus.Text = "The digital negative vault is: Off";
			this.labelVaultStatus.Visible = false;
			// 
			// labelVaultPrefsInstructions
			// 
			this.labelVaultPrefsInstructions.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelVaultPrefsInstructions.Location = new System.Drawing.Point(8, 117);
			this.labelVaultPrefsInstructions.Name = "labelVaultPrefsInstructions";
			this.labelVaultPrefsInstructions.Size = new System.Drawing.Size(400, 30);
			this.labelVaultPrefsInstructions.TabIndex = 24;
			this.labelVaultPrefsInstructions.Text = "Use Preferences (the button in upper right of the main window) to change settings";
			// 
			// bullet3
			// 
			this.bullet3.BackColor = System.Drawing.Color.Transparent;
			this.bullet3.Image = ((System.Drawing.Image)(resources.GetObject("bullet3.Image")));
			this.bullet3.Location = new System.Drawing.Point(8, 11);
			this.bullet3.Name = "bullet3";
			this.bullet3.Size = new System.Drawing.Size(10, 10);
			this.bullet3.TabIndex = 25;
			this.bullet3.TabStop = false;
			this.bullet3.Visible = false;
			// 
			// bullet4
			// 
			this.bullet4.BackColor = System.Drawing.Color.Transparent;
			this.bullet4.Image = ((System.Drawing.Image)(resources.GetObject("bullet4.Image")));
			this.bullet4.Location = new System.Drawing.Point(8, 99);
			this.bullet4.Name = "bullet4";
			this.bullet4.Size = new System.Drawing.Size(10, 8);
			this.bullet4.TabIndex = 26;
			this.bullet4.TabStop = false;
			this.bullet4.Visible = false;
			// 
			// bullet3a
			// 
			this.bullet3a.BackColor = System.Drawing.Color.Transparent;
			this.bullet3a.Image = ((System.Drawing.Image)(resources.GetObject("bullet3a.Image")));
			this.bullet3a.Location = new System.Drawing.Point(24, 31);
			this.bullet3a.Name = "bullet3a";
			this.bullet3a.Size = new System.Drawing.Size(6, 6);
			this.bullet3a.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.bullet3a.TabIndex = 18;
			this.bullet3a.TabStop = false;
			this.bullet3a.Visible = false;
			// 
			// labelOriginalsTally
			// 
			this.labelOriginalsTally.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelOriginalsTally.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelOriginalsTally.Location = new System.Drawing.Point(40, 26);
			this.labelOriginalsTally.Name = "labelOriginalsTally";
			this.labelOriginalsTally.Size = new System.Drawing.Size(368, 32);
			this.labelOriginalsTally.TabIndex = 7;
			this.labelOriginalsTally.Text = "Contains 1437 original images and this is just some additional text";
			this.labelOriginalsTally.Visible = false;
			this.labelOriginalsTally.Click += new System.EventHandler(this.labelOriginalsTally_Click);
			// 
			// bullet3b
			// 
			this.bullet3b.BackColor = System.Drawing.Color.Transparent;
			this.bullet3b.Image = ((System.Drawing.Image)(resources.GetObject("bullet3b.Image")));
			this.bullet3b.Location = new System.Drawing.Point(24, 64);
			this.bullet3b.Name = "bullet3b";
			this.bullet3b.Size = new System.Drawing.Size(6, 6);
			this.bullet3b.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.bullet3b.TabIndex = 20;
			this.bullet3b.TabStop = false;
			this.bullet3b.Visible = false;
			// 
			// labelOriginalsSummary
			// 
			this.labelOriginalsSummary.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelOriginalsSummary.Location = new System.Drawing.Point(24, 8);
			this.labelOriginalsSummary.Name = "labelOriginalsSummary";
			this.labelOriginalsSummary.Size = new System.Drawing.Size(384, 16);
			this.labelOriginalsSummary.TabIndex = 21;
			this.labelOriginalsSummary.Text = "The digital negative vault:";
			this.labelOriginalsSummary.Visible = false;
			// 
			// label6
			// 
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(24, -88);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(368, 16);
			this.label6.TabIndex = 30;
			this.label6.Text = "Date: 12/25/2003";
			// 
			// buttonReminder
			// 
			this.buttonReminder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.buttonReminder.Location = new System.Drawing.Point(32, 360);
			this.buttonReminder.Name = "buttonReminder";
			this.buttonReminder.Size = new System.Drawing.Size(320, 23);
			this.buttonReminder.TabIndex = 13;
			this.buttonReminder.Text = "Show Backup Reminder";
			this.buttonReminder.Visible = false;
			this.buttonReminder.Click += new System.EventHandler(this.buttonReminder_Click);
			// 
			// labelChangesNote
			// 
			this.labelChangesNote.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelChangesNote.ForeColor = System.Drawing.SystemColors.AppWorkspace;
			this.labelChangesNote.Location = new System.Drawing.Point(8, 352);
			this.labelChangesNote.Name = "labelChangesNote";
			this.labelChangesNote.Size = new System.Drawing.Size(328, 32);
			this.labelChangesNote.TabIndex = 4;
			this.labelChangesNote.Text = "Images or related information have been added or changed since the last backup";
			this.labelChangesNote.Visible = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(424, 64);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(360, 392);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			// 
			// timerUpdateValuesOneShot
			// 
			this.timerUpdateValuesOneShot.Tick += new System.EventHandler(this.timerUpdateValuesOneShot_Tick);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem1,
																						 this.menuItem2,
																						 this.menuItemCreateImageLists});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "Self &Tests";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "Memory Usage";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItemCreateImageLists
			// 
			this.menuItemCreateImageLists.Index = 2;
			this.menuItemCreateImageLists.Text = "Create &Image Lists";
			this.menuItemCreateImageLists.Click += new System.EventHandler(this.menuItemCreateImageLists_Click);
			// 
			// SummaryPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pictureBox1,
																		  this.panelTextAndButtons,
																		  this.panel1});
			this.Name = "SummaryPanel";
			this.Size = new System.Drawing.Size(792, 464);
			this.VisibleChanged += new System.EventHandler(this.SummaryPanel_VisibleChanged);
			this.Load += new System.EventHandler(this.SummaryPanel_Load);
			this.panel1.ResumeLayout(false);
			this.panelTextAndButtons.ResumeLayout(false);
			this.panelIncrementalInfo.ResumeLayout(false);
			this.panelFullInfo.ResumeLayout(false);
			this.panelVaultInfo.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		/// <summary>
		/// Vault size plus the size of every file the image manager lists, computed once and
		/// cached. Example: a vault of 1,000 bytes and files of 200 and 300 bytes give 1,500.
		/// </summary>
		private long BackupSize
		{
			get
			{
				// Zero means "not computed yet", so a genuine total of 0 is recomputed on every
				// read.
				if (backupSize == 0)
				{
					backupSize = Vault.Instance.Size;

					ImageManagerProxy imageManager = ImageManagerProxy.Instance;
					// Each size is an int added into the long total.
					foreach(int size in imageManager.AllFileSizes)
						backupSize += size;
					// The proxy is closed once the sizes are summed.
					imageManager.Close();
				}
				return backupSize;
			}
		}

		/// <summary>
		/// Rate-limited refresh. The vault labels are set outside the try block, and the disc
		/// backup labels and panel layout are set inside it.
		/// </summary>
		public void UpdateStatusValues()
		{
			// Refreshes at most once per updateFrequency; lastUpdate starts at MinValue, so the
			// first call always refreshes.
			DateTime start = DateTime.Now;
			// If the clock moves backwards, dt is negative and refreshes stop until it passes the
			// old time plus a second.
			TimeSpan dt = start - lastUpdate;
			if (dt >= updateFrequency)
			{
				// Stamped before the work, so a refresh that throws still blocks calls for the
				// next second.
				lastUpdate = start;

				Trace("Refreshing values, last update was: {0} ago.", dt);

				labelOriginalsSummary.Text = gstr["B&R Summary.Text.right side.18"];	//@The digital negative vault
				// "n0" adds group separators and no decimals, e.g. 1437 becomes "1,437".
				labelOriginalsTally.Text = gstr["B&R Summary.Text.right side.19",Vault.Instance.VaultFileCount.ToString("n0")];
				// Whole mebibytes by integer division, e.g. 34,603,008 bytes gives 33.
				labelOriginalsBytes.Text = gstr["B&R Summary.Text.right side.20",((Vault.Instance.Size / 1048576)).ToString("n0")];
				// The localized On or Off word is inserted into the status template.
				string status = gstr[Vault.Instance.Active ? "B&R Summary.Text.right side.15" : "B&R Summary.Text.right side.16"];	//@On @Off
				labelVaultStatus.Text = gstr["B&R Summary.Text.right side.11", status];
				labelVaultPrefsInstructions.Text = gstr["B&R Summary.Text.right side.21"];
				try
				{
					// Seconds mode changes only the first label; the panel heights and positions
					// below keep their last values.
					if (1 == (int)Utils.GetHkcuValue("Backup Status In Seconds", 0))
					{
						// LastBackupTime also supplies the full backup date shown in the normal
						// mode below.
						TimeSpan diff = DateTime.Now.Subtract(BackupDisc.LastBackupTime);
						string text ="It has been {0} seconds since the last backup of My Images.";
						// "n" keeps the culture's default decimals, e.g. 125 becomes "125.00".
						string seconds = Math.Round(diff.TotalSeconds, 0).ToString("n");
						labelLastFullBackup.Text = string.Format(text, seconds);
					}
					else
					{
						// Only an empty name counts as no backup. A null name is not equal to "",
						// so it takes the else branch.
						if (BackupDisc.LastFullBackupName == "")	// no backup yet
						{
							labelLastFullBackup.Text = gstr["B&R Summary.Text.right side.7"];  // @No CD/DVD backups
							labelLastFullBackupDate.Hide();
							labelLastFullBackupName.Hide();
							// With only the heading left, height is top margin twice plus its
							// height: 4*2+32 = 40.
							panelFullInfo.Height = labelLastFullBackup.Top*2 + labelLastFullBackup.Height;
						}
						else
						{
							// Long date in the current culture's pattern.
							string lastFullBackupDate = BackupDisc.LastBackupTime.ToLongDateString();
							string lastFullBackupName = BackupDisc.LastFullBackupName;

							labelLastFullBackup.Text = gstr["B&R Summary.Text.right side.1"];
							labelLastFullBackupDate.Text = gstr["B&R Summary.Text.right side.2", lastFullBackupDate];
							labelLastFullBackupName.Text = gstr["pt.cd label", lastFullBackupName];
							labelLastFullBackupDate.Show();
							labelLastFullBackupName.Show();
							// Name label bottom plus the top margin again: 80+32+4 = 116.
							panelFullInfo.Height = labelLastFullBackupName.Top + labelLastFullBackupName.Height + labelLastFullBackup.Top;
						}
						// Each panel is placed under the one above, so a height must be set before
						// the next Top is taken from it.
						panelIncrementalInfo.Top = panelFullInfo.Top + panelFullInfo.Height;
						//update display for last incremental backup date
						if (BackupDisc.LastIncrementalBackupName == "")	// no backup yet
						{
							labelLastIncrementalBackup.Text = gstr["B&R Summary.Text.right side.8"];
							labelLastIncrementalBackupDate.Hide();
							labelLastIncrementalBackupName.Hide();
							// 4*2+16 = 24 when only the heading shows.
							panelIncrementalInfo.Height = labelLastIncrementalBackup.Top*2 + labelLastIncrementalBackup.Height;
						}
						else
						{
							string lastIncrementalBackupDate = BackupDisc.LastIncrementalBackupTime.ToLongDateString();
							string lastIncrementalBackupName = BackupDisc.LastIncrementalBackupName;

							labelLastIncrementalBackup.Text = gstr["B&R Summary.Text.right side.4"];
							labelLastIncrementalBackupDate.Text = gstr["B&R Summary.Text.right side.2", lastIncrementalBackupDate];
							labelLastIncrementalBackupName.Text = gstr["pt.cd label",lastIncrementalBackupName];
							labelLastIncrementalBackupDate.Show();
							labelLastIncrementalBackupName.Show();
							// 59+32+4 = 95 with date and name shown.
							panelIncrementalInfo.Height = 	labelLastIncrementalBackupName.Top + 	labelLastIncrementalBackupName.Height + 	labelLastIncrementalBackup.Top;
						}
						// The vault panel goes under the incremental panel, completing the stack.
						panelVaultInfo.Top = panelIncrementalInfo.Top + panelIncrementalInfo.Height;
					}
				}
				catch (Exception ex)
				{
					// Traced only; the vault labels below are still shown.
					Trace("{0}", ex);
				}
				// The vault lines are shown even when the backup section above threw, because its
				// exception is only traced.
				bullet3.Show();
				bullet3a.Show();
				bullet3b.Show();
				labelOriginalsSummary.Show();
				labelOriginalsTally.Show();
				labelOriginalsBytes.Show();
				bullet4.Show();
				labelVaultStatus.Show();
				// Reports how long the refresh took.
				Trace("finish: {0}", DateTime.Now.Subtract(start));
			}
			else
			{
				Trace("No need to refresh values, just did it {0} ago.", dt);
			}
		}
		/// <summary>
		/// Passes this control as the trace source; callers ignore the returned string.
		/// </summary>
		private string Trace(string msg, params object[] things)
		{
			return Utils.Trace(this, msg, things);
		}

		/// <summary>
		/// Any repaint of the text panel arms the timer. The rate check in UpdateStatusValues then
		/// drops ticks that come within a second of the last refresh.
		/// </summary>
		private void panel2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			StartStatusValuesUpdate();
		}

		private void buttonReminder_Click(object sender, System.EventArgs e)
		{
			// Handler for the reminder button, which shows only when the registry value is set.
			BackupDisc.LaunchReminder();
		}

		private void labelOriginalsTally_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Ticks once the default interval has passed since arming.
		/// </summary>
		private void timerUpdateValuesOneShot_Tick(object sender, System.EventArgs e)
		{
			// Disabled first so each arming gives exactly one refresh.
			timerUpdateValuesOneShot.Enabled = false;		//one-shot.
			Trace("tick!");
			UpdateStatusValues();

			// The same title colors are set on VisibleChanged; both places set them.
			panel1.BackColor = Color.FromArgb(0x94, 0xa2, 0xb5);
			labelSummaryTitle.BackColor = panel1.BackColor;
			labelSummaryTitle.ForeColor = Color.White;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Opens the self-test window without blocking this panel.
			new SelfTests().Show();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// Decimal megabytes of private memory, e.g. 52,400,000 bytes shows as 52.4.
			decimal megabytes = new decimal(Process.GetCurrentProcess().PrivateMemorySize/1000000.0);
			// decimal.Round rounds halves to even, e.g. 52.45 shows as 52.4 and 52.55 as 52.6.
			MessageBox.Show("We're shamelessly gobbling up about " + decimal.Round(megabytes,1) + " Megabytes of RAM.");
		}

		/// <summary>
		/// First arming after the control loads; the refresh itself happens on the next tick.
		/// </summary>
		private void SummaryPanel_Load(object sender, System.EventArgs e)
		{
			Trace("Got loaded.");

			StartStatusValuesUpdate();
		}

		/// <summary>
		/// Fires when the control is shown and when it is hidden; the title colors are set in both
		/// cases.
		/// </summary>
		private void SummaryPanel_VisibleChanged(object sender, System.EventArgs e)
		{
			panel1.BackColor = Color.FromArgb(0x94, 0xa2, 0xb5);
			labelSummaryTitle.BackColor = panel1.BackColor;
			labelSummaryTitle.ForeColor = Color.White;
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Appends a block to a text file: a timestamp line and two format comment lines, then a
		/// blank line. After that comes one line per asset with its path and vault file name,
		/// separated by "|".
		/// </summary>
		private void menuItemCreateImageLists_Click(object sender, System.EventArgs e)
		{
			//This creates assetlist.txt, which can be handed off to VaultTool to create 'vaults' (really just a dir full of vault files)
			//of the files.
			StreamWriter sw = new StreamWriter(@"c:\temp\AssetList.txt", true);	//append
			sw.WriteLine("; "+DateTime.Now.ToString());
			sw.WriteLine(@"; Format is:");
			sw.WriteLine(@"; AssetFullPath|vaultfilename");
			sw.WriteLine();
			Vault vault = Vault.Instance;
			string local;
			string linktarget;
			int count = 0;

			// The finally closes the writer even if an asset lookup throws. The exception still
			// propagates, so the completion message is then not shown.
			try
			{
				ImageManagerProxy images = ImageManagerProxy.Instance;
				foreach (AssetInfoProxy aip in images.AllAssets)
				{
					local	 = aip.Pathname;
					// Returns a path, of which only the file name is written.
					linktarget = vault.GetVaultFileNameOfAsset(local);
					// Keeps only the text after the last backslash, e.g. "c:\v\abc.vlt" gives
					// "abc.vlt"; with no backslash the index is -1+1 = 0 and the whole name is kept.
					linktarget = linktarget.Substring(linktarget.LastIndexOf(@"\")+1);
				
					sw.WriteLine(local + "|" + linktarget);
					++count;
				}
			}
			finally
			{
				sw.Close();
			}
			// The count is the number of asset lines written in this run; header lines are not
			// counted.
			MessageBox.Show(string.Format("Finished writing {0} files to the list.",count));
		}
	}
}
