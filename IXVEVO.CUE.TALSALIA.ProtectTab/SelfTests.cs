/*
 * Shows assets from the ImageManagerProxy singleton in a checked list, with each item's check mark
 * mirroring that asset's Archive flag, and writes check changes back to the flag. Loading the
 * form, the Refresh From DB button and toggling the selected-only checkbox all call
 * PopulateListFromSelection. That method lists either the selected assets or all of them, repaints
 * a progress bar at a limited rate, and sets a summary tooltip. Set All and Clear All change the
 * check marks through the list box, so the ItemCheck handler updates the Archive flags as well.
 */
using System;
using AssetManagement = IXVEVO.CUE.TALSALIA.AssetManagement;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Summary description for SelfTests.
	/// </summary>
	public class SelfTests : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckedListBox assetListBox;
		private System.Windows.Forms.Button buttonSelectAll;
		private System.Windows.Forms.Button buttonClearAll;
		private System.Windows.Forms.CheckBox checkBoxSelectedOnly;
		private System.Windows.Forms.Button buttonRefreshFromDb;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label labelListTitle;
		private System.Windows.Forms.ProgressBar progressBar;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public SelfTests()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.assetListBox = new System.Windows.Forms.CheckedListBox();
			this.labelListTitle = new System.Windows.Forms.Label();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonRefreshFromDb = new System.Windows.Forms.Button();
			this.buttonSelectAll = new System.Windows.Forms.Button();
			this.buttonClearAll = new System.Windows.Forms.Button();
			this.checkBoxSelectedOnly = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// assetListBox
			// 
			this.assetListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.assetListBox.Location = new System.Drawing.Point(4, 28);
			this.assetListBox.Name = "assetListBox";
			this.assetListBox.Size = new System.Drawing.Size(956, 214);
			this.assetListBox.TabIndex = 1;
			this.assetListBox.SelectedValueChanged += new System.EventHandler(this.assetListBox_SelectedValueChanged);
			this.assetListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.assetListBox_ItemCheck);
			// 
			// labelListTitle
			// 
			this.labelListTitle.Location = new System.Drawing.Point(4, 12);
			this.labelListTitle.Name = "labelListTitle";
			this.labelListTitle.Size = new System.Drawing.Size(176, 16);
			this.labelListTitle.TabIndex = 2;
			this.labelListTitle.Text = "Archive Bits for Selected Assets:";
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.Location = new System.Drawing.Point(852, 252);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(108, 24);
			this.buttonClose.TabIndex = 3;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonRefreshFromDb
			// 
			this.buttonRefreshFromDb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonRefreshFromDb.Location = new System.Drawing.Point(4, 252);
			this.buttonRefreshFromDb.Name = "buttonRefreshFromDb";
			this.buttonRefreshFromDb.Size = new System.Drawing.Size(128, 23);
			this.buttonRefreshFromDb.TabIndex = 4;
			this.buttonRefreshFromDb.Text = "Refresh From DB";
			this.buttonRefreshFromDb.Click += new System.EventHandler(this.buttonRefreshFromDb_Click);
			// 
			// buttonSelectAll
			// 
			this.buttonSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonSelectAll.Location = new System.Drawing.Point(140, 252);
			this.buttonSelectAll.Name = "buttonSelectAll";
			this.buttonSelectAll.Size = new System.Drawing.Size(76, 23);
			this.buttonSelectAll.TabIndex = 5;
			this.buttonSelectAll.Text = "Set All";
			this.buttonSelectAll.Click += new System.EventHandler(this.button3_Click);
			// 
			// buttonClearAll
			// 
			this.buttonClearAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonClearAll.Location = new System.Drawing.Point(228, 252);
			this.buttonClearAll.Name = "buttonClearAll";

			this.buttonClearAll.TabIndex = 6;
			this.buttonClearAll.Text = "Clear All";
			this.buttonClearAll.Click += new System.EventHandler(this.buttonClearAll_Click);
			// 
			// checkBoxSelectedOnly
			// 
			this.checkBoxSelectedOnly.Checked = true;
			this.checkBoxSelectedOnly.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSelectedOnly.Location = new System.Drawing.Point(212, 8);
			this.checkBoxSelectedOnly.Name = "checkBoxSelectedOnly";
			this.checkBoxSelectedOnly.Size = new System.Drawing.Size(292, 16);
			this.checkBoxSelectedOnly.TabIndex = 7;
			this.checkBoxSelectedOnly.Text = "Just list selected files (unchecked means list all files)";
			this.checkBoxSelectedOnly.CheckedChanged += new System.EventHandler(this.checkBoxSelectedOnly_CheckedChanged);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(312, 256);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(532, 12);
			this.progressBar.TabIndex = 8;
			// 
			// SelfTests
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(964, 278);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.checkBoxSelectedOnly);
			this.Controls.Add(this.buttonClearAll);
			this.Controls.Add(this.buttonSelectAll);
			this.Controls.Add(this.buttonRefreshFromDb);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.labelListTitle);
			this.Controls.Add(this.assetListBox);
			this.Name = "SelfTests";
			this.Text = "SelfTests";
			this.Load += new System.EventHandler(this.SelfTests_Load);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Clean up any resources being used.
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


		private void SelfTests_Load(object sender, System.EventArgs e)
		{
			PopulateListFromSelection();
		}

		private void PopulateListFromSelection()
		{
			// The wait cursor is set at the start and restored at the end, so it stays for the
			// whole gather.
			Cursor = Cursors.WaitCursor;
			AssetManagement.ImageManagerProxy imageManager = ImageManagerProxy.Instance;
			AssetManagement.AssetInfoProxy [] assets = null;

			if (this.checkBoxSelectedOnly.Checked)
				assets = imageManager.SelectedAssets;
			else
				assets = imageManager.AllAssets;

			// The progress bar is repainted only when TickCount reaches now, which is then moved
			// 200 ms on. With now = 5000, the first item repaints, and the next repaint waits
			// until TickCount is at least 5200.
			int now = Environment.TickCount;
			int poll = 200;		// Five times a second

			// The list is cleared first so that repeated calls replace the items instead of
			// appending duplicates.
			this.assetListBox.Items.Clear();

			// Show a progress bar if it's going to take a long time to gather archive bit...
			if (assets.Length > 0) {
				progressBar.Maximum = assets.Length;
				progressBar.Visible = true;
			}
			int numArchived = 0;
			for (int i = 0; i < assets.Length; i++) {
				AssetManagement.AssetInfoProxy asset = assets[i];
				if (asset.Archive) numArchived++;		// keep count, too
				// The check state comes from Archive, so the checked items show the archived
				// assets.
				this.assetListBox.Items.Add(asset, asset.Archive);
				if (Environment.TickCount >= now) {
					progressBar.Value = i;
					Refresh();
					now += poll;
				}
			}
			// "n0" adds group separators, so 1234 assets shows as "1,234" under an en-US culture.
			this.toolTip1.SetToolTip(assetListBox, assets.Length.ToString("n0") + " assets, " + numArchived.ToString("n0") + " have been backed up (archived).");

			// The image manager is closed after every population, and each call gets the instance
			// again from ImageManagerProxy.Instance.
			imageManager.Close();
			Cursor = Cursors.Default;
			progressBar.Visible = false;
		}

		private void assetListBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
		}

		private void assetListBox_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// ItemCheck fires before the new state is applied, so e.NewValue is used rather than
			// the item's current check state. An Indeterminate value leaves Archive unchanged.
			AssetManagement.AssetInfoProxy asset = this.assetListBox.Items[e.Index] as AssetManagement.AssetInfoProxy;
			if (null != asset)
			{
				if (CheckState.Checked == e.NewValue) 
					asset.Archive = true;	// tag that we will want to archive this file
				else
					if (CheckState.Unchecked == e.NewValue)
					asset.Archive = false;	// tag that we don't want to archive this file
			}
			else 
			{
				Utils.Trace(this, "Bronk: assetListBox.SelectedItem is a {0}", this.assetListBox.SelectedItem.GetType());
				// Shouldn't get here...
			}
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Each SetItemChecked call raises ItemCheck, which sets Archive on every listed asset.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			// Set All
			for (int i = 0; i < this.assetListBox.Items.Count; i++)
				this.assetListBox.SetItemChecked(i, true);
		}

		private void buttonClearAll_Click(object sender, System.EventArgs e)
		{
			// Clear All
			for (int i = 0; i < this.assetListBox.Items.Count; i++)
				this.assetListBox.SetItemChecked(i, false);
		}

		private void buttonRefreshFromDb_Click(object sender, System.EventArgs e)
		{
			PopulateListFromSelection();
		}

		private void checkBoxSelectedOnly_CheckedChanged(object sender, System.EventArgs e)
		{
			string title = "Archive Bits for {0} Assets:";
			// The label reads "Selected" or "All" to match the checkbox, and the list is then
			// rebuilt from that same choice.
			this.labelListTitle.Text = string.Format(title, checkBoxSelectedOnly.Checked ? "Selected" : "All");
			// Hack to cause an update, a quick refresh apparently doesn't do the trick here...
			this.Refresh();
			PopulateListFromSelection();
		}
	}
}
