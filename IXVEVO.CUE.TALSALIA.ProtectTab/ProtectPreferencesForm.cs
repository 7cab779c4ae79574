/*
 * Builds a preferences tab page for backup reminders and the image vault and hands the page, not
 * the form itself, to a host TabControl. Activate loads the reminder interval from HKCU through
 * Utils and reflects the Vault singleton in the radio buttons. It then applies localized text from
 * GString. UpdateData writes the interval back as a day count and pushes the vault choices into
 * Vault. Whether the empty-vault group or the orphan checkbox shows follows the on/off radio
 * buttons, and a self-disabling timer fills the usage label once each time it is re-enabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.Interfaces;
using IXVEVO.CUE.TALSALIA.Utilities;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.TALSALIA.AssetVault;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
    public class ProtectPreferencesForm : Form, IPreference
    {
        private GString gstr = GString.Instance;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage protectTabPage;
        private System.Windows.Forms.GroupBox groupBoxBackupIntervals;
        private System.Windows.Forms.RadioButton radioButtonMonth;
        private System.Windows.Forms.RadioButton radioButtonWeek;
        private System.Windows.Forms.RadioButton radioButtonDay;
        private System.Windows.Forms.NumericUpDown backupFrequency;
        private System.Windows.Forms.CheckBox checkBoxReminder;
        private System.Windows.Forms.Label labelDeleteDescrip;
        private System.Windows.Forms.GroupBox groupBoxVaultStatus;
        private System.Windows.Forms.RadioButton radioButtonVaultOn;
        private System.Windows.Forms.RadioButton radioButtonVaultOff;
        private System.Windows.Forms.GroupBox groupBoxDeleteOriginals;
        private System.Windows.Forms.RadioButton radioButtonNoDontEmptyTheVault;
        private System.Windows.Forms.RadioButton radioButtonYesEmptyTheVault;
        private System.Windows.Forms.Label labelVaultUsage;
        private System.Windows.Forms.Timer timerUpdateVaultUsage;
        private System.Windows.Forms.GroupBox groupBoxSavingOriginals;
        private System.Windows.Forms.CheckBox checkBoxDeleteOrphans;
        /// <summary>
        /// Registry value names shared by UpdateData and UpdateControlsFromRegSetting; the interval
        /// value is always stored in days.
        /// </summary>
        private string backupIntervalRegKey = "Days To Wait Before Backup Reminder";
        private string backupReminderEnabledRegKey = "Reminder Enabled";
        private System.Windows.Forms.GroupBox groupBox1;
        private GallerySkin _PrefsGallerySkin;


        // ctor
        public ProtectPreferencesForm()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
       }

        /// <summary>
        /// Called last in Activate, so its visibility settings re-read Vault.Active and override
        /// whatever the radio-button handlers set earlier.
        /// </summary>
        private void InitStringsAndValues()
        {
            protectTabPage.Text = gstr["Pt.TabTitle"];

            checkBoxReminder.Text = gstr["pt.show backup reminder"];
            radioButtonDay.Text = gstr["pt.day"];
            radioButtonWeek.Text = gstr["pt.week"];
            radioButtonMonth.Text = gstr["pt.month"];
            groupBoxSavingOriginals.Text = gstr["Backup .Text.Initial screen right side.6"];
            
            labelDeleteDescrip.Text = gstr["pt.delete originals summary"];
            groupBoxVaultStatus.Text = gstr["Preferences Tab - for Backup & Restore.Text.Dialog.1"];
            radioButtonVaultOn.Text = gstr["B&R Summary.Text.right side.15"];
            radioButtonVaultOff.Text = gstr["B&R Summary.Text.right side.16"];
            groupBoxDeleteOriginals.Text = gstr["Preferences Tab - for Backup & Restore.Text.Dialog.8"];
            radioButtonYesEmptyTheVault.Text = gstr["Backup.Command.Cancel Screen.107"];
            radioButtonNoDontEmptyTheVault.Text= gstr["Backup.Command.Cancel Screen.106"];
            checkBoxDeleteOrphans.Text= gstr["PreferencesTab.vault.text1"];

            Vault vault = Vault.Instance;
            radioButtonVaultOn.Checked = vault.Active;
            // The empty-vault choice is only offered while the vault is off, and the orphan
            // checkbox only while it is on.
            groupBoxDeleteOriginals.Visible = !vault.Active;
            checkBoxDeleteOrphans.Visible = vault.Active;
            checkBoxDeleteOrphans.Checked = !vault.KeepingOrphans;

            Color bgColor = Color.Ivory;
            checkBoxDeleteOrphans.BackColor = bgColor;
            labelDeleteDescrip.BackColor = bgColor;
            labelVaultUsage.BackColor = bgColor;
            // Must follow the visibility line above, because UpdateVaultUsageDisplay decides from
            // groupBoxDeleteOriginals.Visible.
            UpdateVaultUsageDisplay();
        }


        /// <summary>
        /// components owns the usage timer, so disposing it also stops further ticks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.protectTabPage = new System.Windows.Forms.TabPage();
            this.groupBoxSavingOriginals = new System.Windows.Forms.GroupBox();
            this.checkBoxDeleteOrphans = new System.Windows.Forms.CheckBox();
            this.groupBoxVaultStatus = new System.Windows.Forms.GroupBox();
            this.radioButtonVaultOff = new System.Windows.Forms.RadioButton();
            this.radioButtonVaultOn = new System.Windows.Forms.RadioButton();
            this.labelDeleteDescrip = new System.Windows.Forms.Label();
            this.labelVaultUsage = new System.Windows.Forms.Label();
            this.groupBoxDeleteOriginals = new System.Windows.Forms.GroupBox();
            this.radioButtonNoDontEmptyTheVault = new System.Windows.Forms.RadioButton();
            this.radioButtonYesEmptyTheVault = new System.Windows.Forms.RadioButton();
            this.groupBoxBackupIntervals = new System.Windows.Forms.GroupBox();
            this.backupFrequency = new System.Windows.Forms.NumericUpDown();
            this.radioButtonDay = new System.Windows.Forms.RadioButton();
            this.radioButtonMonth = new System.Windows.Forms.RadioButton();
            this.radioButtonWeek = new System.Windows.Forms.RadioButton();
            this.checkBoxReminder = new System.Windows.Forms.CheckBox();
            this.timerUpdateVaultUsage = new System.Windows.Forms.Timer(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabControl1.SuspendLayout();
            this.protectTabPage.SuspendLayout();
            this.groupBoxSavingOriginals.SuspendLayout();
            this.groupBoxVaultStatus.SuspendLayout();
            this.groupBoxDeleteOriginals.SuspendLayout();
            this.groupBoxBackupIntervals.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.backupFrequency)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 

            this.tabControl1.Controls.Add(this.protectTabPage);
            this.tabControl1.Location = new System.Drawing.Point(7, 7);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(489, 270);
            this.tabControl1.TabIndex = 2;
            // 
            // protectTabPage
            // 
            this.protectTabPage.Controls.Add(this.groupBox1);
            this.protectTabPage.Controls.Add(this.groupBoxSavingOriginals);
            this.protectTabPage.Location = new System.Drawing.Point(4, 22);
            this.protectTabPage.Name = "protectTabPage";
            this.protectTabPage.Size = new System.Drawing.Size(481, 244);
            this.protectTabPage.TabIndex = 0;
            this.protectTabPage.Text = "Backup & Restore";
            this.protectTabPage.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.protectTabPage_HelpRequested);
            // 
            // groupBoxSavingOriginals
            // 
            this.groupBoxSavingOriginals.Controls.Add(this.checkBoxDeleteOrphans);
            this.groupBoxSavingOriginals.Controls.Add(this.groupBoxVaultStatus);
            this.groupBoxSavingOriginals.Controls.Add(this.labelDeleteDescrip);
            this.groupBoxSavingOriginals.Controls.Add(this.labelVaultUsage);
            this.groupBoxSavingOriginals.Controls.Add(this.groupBoxDeleteOriginals);
            this.groupBoxSavingOriginals.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World, ((Byte)(0)));
            this.groupBoxSavingOriginals.Location = new System.Drawing.Point(184, 8);
            this.groupBoxSavingOriginals.Name = "groupBoxSavingOriginals";
            this.groupBoxSavingOriginals.Size = new System.Drawing.Size(256, 232);
            this.groupBoxSavingOriginals.TabIndex = 7;
            this.groupBoxSavingOriginals.TabStop = false;
            this.groupBoxSavingOriginals.Text = "Original images";
            // 
            // checkBoxDeleteOrphans
            // 
            this.checkBoxDeleteOrphans.Location = new System.Drawing.Point(16, 160);
            this.checkBoxDeleteOrphans.Name = "checkBoxDeleteOrphans";
            this.checkBoxDeleteOrphans.Size = new System.Drawing.Size(226, 48);
            this.checkBoxDeleteOrphans.TabIndex = 8;
            this.checkBoxDeleteOrphans.Text = "Delete the digital negative when its image is deleted";
            this.checkBoxDeleteOrphans.Visible = false;
            // 
            // groupBoxVaultStatus
            // 
            this.groupBoxVaultStatus.Controls.Add(this.radioButtonVaultOff);
            this.groupBoxVaultStatus.Controls.Add(this.radioButtonVaultOn);
            this.groupBoxVaultStatus.Location = new System.Drawing.Point(8, 74);
            this.groupBoxVaultStatus.Name = "groupBoxVaultStatus";
            this.groupBoxVaultStatus.Size = new System.Drawing.Size(240, 64);
            this.groupBoxVaultStatus.TabIndex = 6;
            this.groupBoxVaultStatus.TabStop = false;
            this.groupBoxVaultStatus.Text = "Digital Negative vault is:";
            // 
            // radioButtonVaultOff
            // 
            this.radioButtonVaultOff.Location = new System.Drawing.Point(136, 32);
            this.radioButtonVaultOff.Name = "radioButtonVaultOff";
            this.radioButtonVaultOff.Size = new System.Drawing.Size(96, 24);
            this.radioButtonVaultOff.TabIndex = 1;
            this.radioButtonVaultOff.Text = "Off";
            this.radioButtonVaultOff.CheckedChanged += new System.EventHandler(this.radioButtonVaultOnOff_CheckChanged);
            // 
            // radioButtonVaultOn
            // 
            this.radioButtonVaultOn.Checked = true;
            this.radioButtonVaultOn.Location = new System.Drawing.Point(16, 32);
            this.radioButtonVaultOn.Name = "radioButtonVaultOn";
            this.radioButtonVaultOn.Size = new System.Drawing.Size(96, 24);
            this.radioButtonVaultOn.TabIndex = 0;
            this.radioButtonVaultOn.TabStop = true;
            this.radioButtonVaultOn.Text = "On";
            this.radioButtonVaultOn.CheckedChanged += new System.EventHandler(this.radioButtonVaultOnOff_CheckChanged);
            // 
            // labelDeleteDescrip
            // 
            this.labelDeleteDescrip.BackColor = System.Drawing.Color.Transparent;
            this.labelDeleteDescrip.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((Byte)(0)));
            this.labelDeleteDescrip.Location = new System.Drawing.Point(4, 16);
            this.labelDeleteDescrip.Name = "labelDeleteDescrip";
            this.labelDeleteDescrip.Size = new System.Drawing.Size(244, 56);
            this.labelDeleteDescrip.TabIndex = 2;
            this.labelDeleteDescrip.Text = "An original copy of every image is automatically stored in a protected area of th" +
                "e PC hard drive";
            // 
            // labelVaultUsage
            // 
            this.labelVaultUsage.BackColor = System.Drawing.Color.Transparent;
            this.labelVaultUsage.Location = new System.Drawing.Point(16, 200);
            this.labelVaultUsage.Name = "labelVaultUsage";
            this.labelVaultUsage.Size = new System.Drawing.Size(224, 16);
            this.labelVaultUsage.TabIndex = 2;
            this.labelVaultUsage.Text = "Vault Usage";
            this.labelVaultUsage.Visible = false;
            // 
            // groupBoxDeleteOriginals
            // 
            this.groupBoxDeleteOriginals.Controls.Add(this.radioButtonNoDontEmptyTheVault);
            this.groupBoxDeleteOriginals.Controls.Add(this.radioButtonYesEmptyTheVault);
            this.groupBoxDeleteOriginals.Location = new System.Drawing.Point(8, 144);
            this.groupBoxDeleteOriginals.Name = "groupBoxDeleteOriginals";
            this.groupBoxDeleteOriginals.Size = new System.Drawing.Size(240, 80);
            this.groupBoxDeleteOriginals.TabIndex = 7;
            this.groupBoxDeleteOriginals.TabStop = false;
            this.groupBoxDeleteOriginals.Text = "Empty the digital negative vault";
            this.groupBoxDeleteOriginals.Visible = false;
            // 
            // radioButtonNoDontEmptyTheVault
            // 
            this.radioButtonNoDontEmptyTheVault.Checked = true;
            this.radioButtonNoDontEmptyTheVault.Location = new System.Drawing.Point(136, 32);
            this.radioButtonNoDontEmptyTheVault.Name = "radioButtonNoDontEmptyTheVault";
            this.radioButtonNoDontEmptyTheVault.Size = new System.Drawing.Size(96, 16);
            this.radioButtonNoDontEmptyTheVault.TabIndex = 1;
            this.radioButtonNoDontEmptyTheVault.TabStop = true;
            this.radioButtonNoDontEmptyTheVault.Text = "No";
            // 
            // radioButtonYesEmptyTheVault
            // 
            this.radioButtonYesEmptyTheVault.Location = new System.Drawing.Point(16, 32);
            this.radioButtonYesEmptyTheVault.Name = "radioButtonYesEmptyTheVault";
            this.radioButtonYesEmptyTheVault.Size = new System.Drawing.Size(96, 16);
            this.radioButtonYesEmptyTheVault.TabIndex = 0;
            this.radioButtonYesEmptyTheVault.Text = "Yes";
            // 
            // groupBoxBackupIntervals
            // 
            this.groupBoxBackupIntervals.Controls.Add(this.backupFrequency);
            this.groupBoxBackupIntervals.Controls.Add(this.radioButtonDay);
            this.groupBoxBackupIntervals.Controls.Add(this.radioButtonMonth);
            this.groupBoxBackupIntervals.Controls.Add(this.radioButtonWeek);
            this.groupBoxBackupIntervals.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBoxBackupIntervals.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World, ((Byte)(0)));
            this.groupBoxBackupIntervals.Location = new System.Drawing.Point(8, 80);
            this.groupBoxBackupIntervals.Name = "groupBoxBackupIntervals";
            this.groupBoxBackupIntervals.Size = new System.Drawing.Size(152, 128);
            this.groupBoxBackupIntervals.TabIndex = 6;
            this.groupBoxBackupIntervals.TabStop = false;
            // 
            // backupFrequency
            // 
            this.backupFrequency.Location = new System.Drawing.Point(8, 24);
            this.backupFrequency.Maximum = new decimal(new int[] {
                                                                     120,
                                                                     0,
                                                                     0,
                                                                     0});
            this.backupFrequency.Minimum = new decimal(new int[] {
                                                                     1,
                                                                     0,
                                                                     0,
                                                                     0});
            this.backupFrequency.Name = "backupFrequency";
            this.backupFrequency.Size = new System.Drawing.Size(56, 21);
            this.backupFrequency.TabIndex = 3;
            this.backupFrequency.Value = new decimal(new int[] {
                                                                   1,
                                                                   0,
                                                                   0,
                                                                   0});
            // 
            // radioButtonDay
            // 
            this.radioButtonDay.Checked = true;
            this.radioButtonDay.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World, ((Byte)(0)));
            this.radioButtonDay.Location = new System.Drawing.Point(8, 56);
            this.radioButtonDay.Name = "radioButtonDay";
            this.radioButtonDay.Size = new System.Drawing.Size(136, 24);
            this.radioButtonDay.TabIndex = 0;
            this.radioButtonDay.TabStop = true;
            this.radioButtonDay.Text = "Day";
            // 
            // radioButtonMonth
            // 
            this.radioButtonMonth.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World, ((Byte)(0)));
            this.radioButtonMonth.Location = new System.Drawing.Point(8, 104);
            this.radioButtonMonth.Name = "radioButtonMonth";
            this.radioButtonMonth.Size = new System.Drawing.Size(136, 20);
            this.radioButtonMonth.TabIndex = 2;
            this.radioButtonMonth.Text = "Month";
            // 
            // radioButtonWeek
            // 
            this.radioButtonWeek.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World, ((Byte)(0)));
            this.radioButtonWeek.Location = new System.Drawing.Point(8, 80);
            this.radioButtonWeek.Name = "radioButtonWeek";
            this.radioButtonWeek.Size = new System.Drawing.Size(136, 21);
            this.radioButtonWeek.TabIndex = 1;
            this.radioButtonWeek.Text = "Week";
            // 
            // checkBoxReminder
            // 
            this.checkBoxReminder.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxReminder.Checked = true;
            this.checkBoxReminder.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxReminder.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World, ((Byte)(0)));
            this.checkBoxReminder.Location = new System.Drawing.Point(8, 16);
            this.checkBoxReminder.Name = "checkBoxReminder";
            this.checkBoxReminder.Size = new System.Drawing.Size(158, 56);
            this.checkBoxReminder.TabIndex = 4;
            this.checkBoxReminder.Text = "Show Backup reminder prompt for Backup every:";
            this.checkBoxReminder.CheckedChanged += new System.EventHandler(this.checkBoxReminder_CheckedChanged);
            // 
            // timerUpdateVaultUsage
            // 
            this.timerUpdateVaultUsage.Enabled = true;
            this.timerUpdateVaultUsage.Tick += new System.EventHandler(this.timerUpdateVaultUsage_Tick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxReminder);
            this.groupBox1.Controls.Add(this.groupBoxBackupIntervals);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World, ((Byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(8, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(168, 224);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            // 
            // ProtectPreferencesForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(533, 346);
            this.Controls.Add(this.tabControl1);
            this.Name = "ProtectPreferencesForm";
            this.Text = "ProtectPreferencesForm";
            this.Load += new System.EventHandler(this.ProtectPreferencesForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.protectTabPage.ResumeLayout(false);
            this.groupBoxSavingOriginals.ResumeLayout(false);
            this.groupBoxVaultStatus.ResumeLayout(false);
            this.groupBoxDeleteOriginals.ResumeLayout(false);
            this.groupBoxBackupIntervals.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.backupFrequency)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region IPreference Members

        private void ProtectPreferencesForm_Load(object sender, System.EventArgs e)
        {
            Trace("ProtectPreferencesForm_Load()");
        }

        /// <summary>
        /// With a null tab only a trace is written and the page is never shown, but the controls
        /// are still loaded. Setting the radio buttons here raises
        /// radioButtonVaultOnOff_CheckChanged, which updates visibility before InitStringsAndValues
        /// runs.
        /// </summary>
        public void Activate(TabControl tab, GallerySkin galSkin)
        {
            Trace("Activate( " + tab + ", " + galSkin + " )");
            _PrefsGallerySkin = galSkin;
            if (tab==null) Trace("Bronk -- Got a null tab object!");
            else
            {
                Trace("Adding this to the tab Controls collection...");
                tab.Controls.Add(protectTabPage);
            }

            UpdateControlsFromRegSetting();
            checkBoxReminder.Select();
            checkBoxReminder.Focus();
            if (Vault.Instance.Active) radioButtonVaultOn.Checked = true;
            else radioButtonVaultOff.Checked = true;
            Trace("Updating vault display...");
            UpdateVaultUsageDisplay();
            
            InitStringsAndValues();
        }

        /// <summary>
        /// Converts the spinner to days before saving: 3 with Week gives 21, 2 with Month gives 60.
        /// When the reminder is unchecked the interval is not written and the old stored value
        /// stays.
        /// </summary>
        public void UpdateData()
        {
            Trace("UpdateData()");
            if (checkBoxReminder.Checked)
            {
                int freq = (int) backupFrequency.Value;
                if (radioButtonWeek.Checked) freq *= 7;
                else if (radioButtonMonth.Checked) freq *= 30;

                Utils.SetHkcuValue(backupIntervalRegKey, freq);
            }
            Utils.SetHkcuValue(backupReminderEnabledRegKey, checkBoxReminder.Checked ? 1 : 0);
            UpdateVaultSettings();
        }

        /// <summary>
        /// Active is assigned only when it differs from the radio button. An active vault gets
        /// KeepingOrphans as the inverse of the checkbox. An inactive vault is cleared only if Yes
        /// was chosen, and Yes is reset to No whenever On is selected.
        /// </summary>
        private void UpdateVaultSettings()
        {
            if (Vault.Instance.Active != radioButtonVaultOn.Checked) 
                Vault.Instance.Active = radioButtonVaultOn.Checked;
            if (Vault.Instance.Active)
                Vault.Instance.KeepingOrphans = !checkBoxDeleteOrphans.Checked;
            else if (radioButtonYesEmptyTheVault.Checked)
                Vault.Instance.Clear();
        }

        /// <summary>
        /// Months are tested before weeks, so 210 days shows as 7 months, not 30 weeks. 14 shows as
        /// 2 weeks, 10 as 10 days, and the default 90 as 3 months. The derived count must lie
        /// within the spinner's range of 1 to 120.
        /// </summary>
        public void UpdateControlsFromRegSetting()
        {
            int backupInterval = (int)Utils.GetHkcuValue(backupIntervalRegKey, 90);
            if (backupInterval >= 30 && backupInterval % 30 == 0)
            {
                radioButtonMonth.Checked = true;
                backupFrequency.Value = backupInterval / 30;
            }
            else if (backupInterval >= 7 && backupInterval % 7 == 0)
            {
                radioButtonWeek.Checked = true;
                backupFrequency.Value = backupInterval / 7;
            }
            else
            {
                radioButtonDay.Checked = true;
                backupFrequency.Value = backupInterval;
            }

            // Only an exact stored 1 counts as enabled.
            checkBoxReminder.Checked = (int)Utils.GetHkcuValue(backupReminderEnabledRegKey, 1) == 1;
            // Set explicitly because checkBoxReminder_CheckedChanged flips Enabled rather than
            // copying Checked; this brings the two back in step.
            groupBoxBackupIntervals.Enabled = checkBoxReminder.Checked;
        }

        #endregion

        /// <summary>
        /// Prefixes the runtime class name so these messages can be told apart in the trace output.
        /// </summary>
        public void Trace(string s)
        {
            System.Diagnostics.Trace.WriteLine(this.GetType().Name + ": " + s);
        }

        #region events
		// handle Reminder on/off Checkbox
		private void checkBoxReminder_CheckedChanged(object sender, System.EventArgs e)
        {
            // Toggling stays correct only while Enabled already matches the checkbox before each
            // change.
            groupBoxBackupIntervals.Enabled = !groupBoxBackupIntervals.Enabled;
        }

        private void checkBoxVaultActive_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonVaultOn.Checked)
            {
                groupBoxDeleteOriginals.Hide();
                checkBoxDeleteOrphans.Show();
                radioButtonNoDontEmptyTheVault.Checked = true;
            }
            else
            {
                groupBoxDeleteOriginals.Show();
                checkBoxDeleteOrphans.Hide();
            }
        }

        private void buttonClearVault_Click(object sender, System.EventArgs e)
        {
            if (Vault.Instance.Active) MessageBox.Show("No can do, the vault is still active.");
            else MessageBox.Show("The vault is clean.");
        }
		#endregion

		/// <summary>
		/// Opens the compiled help file at a fixed topic anchor; marking the event handled stops
		/// the request from reaching parent controls.
		/// </summary>
		private void protectTabPage_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
            Help.ShowHelp(this, "help/UT_backup_image.chm", "C5_FreeSpace.html#1010761");
			hlpevent.Handled = true;
		}

 
        /// <summary>
        /// Wired to both radio buttons, so one switch runs this twice, once for the button being
        /// unchecked and once for the one being checked. Each run reads the current states, so the
        /// final result is the same.
        /// </summary>
        private void radioButtonVaultOnOff_CheckChanged(object sender, EventArgs e)
        {
            groupBoxDeleteOriginals.Visible = radioButtonVaultOff.Checked;
            checkBoxDeleteOrphans.Visible = !radioButtonVaultOff.Checked;
            
            if (radioButtonVaultOn.Checked) radioButtonNoDontEmptyTheVault.Checked = true; 
            UpdateVaultUsageDisplay();
        }

        /// <summary>
        /// Showing the label re-enables the timer so the next tick fills in the current size.
        /// Hiding it leaves the timer as it is, and the tick then does nothing.
        /// </summary>
        private void UpdateVaultUsageDisplay()
        {
            if (groupBoxDeleteOriginals.Visible)
            {
                labelVaultUsage.Show();
                labelVaultUsage.BringToFront();
                timerUpdateVaultUsage.Enabled = true;
            }
            else
            {
                labelVaultUsage.SendToBack();
                labelVaultUsage.Hide();
            }
        }

        /// <summary>
        /// The timer disables itself first, so each enable yields one refresh. The size is shown in
        /// whole megabytes with group separators: 1,572,864,000 bytes gives 1500, shown as "1,500"
        /// in an en-US culture. DoEvents lets the label repaint at once.
        /// </summary>
        private void timerUpdateVaultUsage_Tick(object sender, System.EventArgs e)
        {
            timerUpdateVaultUsage.Enabled = false;
            if (groupBoxDeleteOriginals.Visible)
            {
                labelVaultUsage.Text = gstr["B&R Summary.Text.right side.20",
                    (Vault.Instance.Size/(1024*1024)).ToString("n0")];
                labelVaultUsage.Show();
                System.Windows.Forms.Application.DoEvents();
            }
        }
    }
}
