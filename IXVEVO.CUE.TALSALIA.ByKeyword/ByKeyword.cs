/*
 * Keyword menu panel whose five buttons each call PreDefinedSettings first, which on the current
 * user's first run creates eight default keywords through helper ByKeywordUICtrl forms, tags any
 * sample pictures found in My Pictures and records a flag under HKEY_CURRENT_USER. Search, Assign
 * and View then open ByKeywordUICtrl as a modal dialog in the matching ButtonType mode, passing
 * this panel and the current skin. Clear Search asks a short-lived form to clear the search, and
 * Tell Me More opens a help file. OnSearchChange keeps _bSearchActive, _strKeywords and the panel
 * icon in step, and skin changes reach OnSkinChanged through the GallerySkin.SkinChanged event.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.CommonControls;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.Gallery.Framework;

using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA
{
	/// <summary>
	/// Menu panel whose buttons open keyword dialogs for search, assign and view, clear an active
	/// keyword search and open help. Every button first makes sure the per-user default keywords
	/// exist.
	/// </summary>
	public class ByKeyword : SkinnableMenuItemControl
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Opened under HKEY_CURRENT_USER by PreDefinedSettings, so the first-run flag stored here
		/// is kept per user.
		/// </summary>
		private string BUTTON_REG_KEY = @"Software\MellaDor\Consumer Experience\Gallery\TALSALIA\ByKeywordButton";
		/// <summary>
		/// Public and also set through SetTray; while it is null, ClearSelectionTray returns false
		/// without clearing anything.
		/// </summary>
		public IXVEVO.CUE.Gallery.Framework.Tray.ItemTray _ItemTray;
		/// <summary>
		/// Stays null until OnSkinChanged receives a skin with a name; it is passed to every
		/// ByKeywordUICtrl built here and read by both OnSearchChange overloads.
		/// </summary>
		private GallerySkin _skin;
		private Button _Search;
		private Button _Assign;
		private Button _View;
		/// <summary>
		/// Cast to int to pick the mode of ByKeywordUICtrl; VIEWDETAILS is also the mode of the
		/// forms that only create, assign or clear keywords and are never shown.
		/// </summary>
		private enum ButtonType { SEARCH, ASSIGN, VIEWDETAILS };
		private Button _ClearSearch;
		private Button _TellMe;
		/// <summary>
		/// Filled only by CreateKeywords and read by AssignKeywords, so it stays null on every run
		/// where the first-run setup is skipped.
		/// </summary>
		private ArrayList _KeywordList = null;
		/// <summary>
		/// _bSearchActive and _strKeywords are set together by OnSearchChange, and button4_Click
		/// reads the flag to decide whether there is any search to clear.
		/// </summary>
		public bool _bSearchActive = false;
		public string[] _strKeywords = null;

		public ByKeyword()
		{
			// LoadControlStrings must run after InitializeComponent, because it overwrites the
			// Text of the buttons that InitializeComponent creates.
			InitializeComponent();
			LoadControlStrings();
			GallerySkin.SkinChanged += new SkinChangedHandler(GallerySkin_SkinChanged);
		}

		/// <summary>
		/// Runs only once per user. A missing "KWSettings" value under the HKCU key means the
		/// defaults were never made. The value is written only after both steps return, so if
		/// either throws, the setup runs again on the next click.
		/// </summary>
		private void PreDefinedSettings()
		{
			Microsoft.Win32.RegistryKey hkcu = Microsoft.Win32.Registry.CurrentUser;
			// CreateSubKey opens the key or creates it when missing, so the first run gets a
			// writable key to store the flag in.
			Microsoft.Win32.RegistryKey mySoftware = hkcu.CreateSubKey(BUTTON_REG_KEY);

			if (mySoftware != null)
			{
				// Only a missing value counts; any stored value, not just "1", makes every later
				// call skip the setup.
				string regvalue = (string)mySoftware.GetValue("KWSettings");

				if (regvalue == null)
				{
					// Must come before AssignKeywords, which reads the _KeywordList filled here.
					// Without it that list is null.
					CreateKeywords();
					AssignKeywords();

					regvalue = "1";
					mySoftware.SetValue("KWSettings", regvalue);
				}
				mySoftware.Close();
			}	
		}

		private void CreateKeywords()
		{
			// Only the sample-images keyword goes into this list, so the sample pictures get that
			// tag alone. The other keywords are created but assigned to nothing.
			_KeywordList = new ArrayList();
			_KeywordList.Add(LoadResourceString("BK.KWSampleImages", ""));

			// The form is built only as a helper for CreateKeyword and is never shown before
			// Close.
			ByKeywordUICtrl keywordForm = new ByKeywordUICtrl(_skin, (int)ButtonType.VIEWDETAILS, this);

			keywordForm.CreateKeyword(LoadResourceString("BK.KWSampleImages", ""));
			keywordForm.CreateKeyword(LoadResourceString("BK.KWFavorites", ""));
			keywordForm.CreateKeyword(LoadResourceString("BK.KWFamily", ""));
			keywordForm.CreateKeyword(LoadResourceString("BK.KWFriends", ""));
			keywordForm.CreateKeyword(LoadResourceString("BK.KWParents", ""));
			keywordForm.CreateKeyword(LoadResourceString("BK.KWVacation", ""));
			keywordForm.CreateKeyword(LoadResourceString("BK.KWBirthday", ""));
			keywordForm.CreateKeyword(LoadResourceString("BK.KWChildren", ""));

			keywordForm.Close();
		}


		private void AssignKeywords()
		{
			int i;
			ArrayList ImageList = new ArrayList();

			string picturesPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			// Ensures a separator, so "C:\Pictures" with "IMG" and 3 gives "C:\Pictures\IMG3.jpg".
			if (!picturesPath.EndsWith(@"\"))
			{
				picturesPath +=@"\";
			}

			string Pref = "IMG";
			string Suf = ".jpg";


			// Checks IMG0.jpg through IMG13.jpg and keeps only the files that exist.
			for (i = 0; i < 14; i++)
			{	
				if (System.IO.File.Exists(picturesPath + Pref + i + Suf))
				{
					ImageList.Add(picturesPath + Pref + i + Suf);
				}
			}

			ByKeywordUICtrl keywordForm = new ByKeywordUICtrl(_skin, (int)ButtonType.VIEWDETAILS, this);

			// With no sample files found, nothing is assigned, but the form is still closed below.
			if (_KeywordList.Count > 0 && ImageList.Count > 0)
			{
                // Both lists are copied into string arrays for the form's AssignKeywords; with the
                // one-entry keyword list and, for example, IMG0.jpg and IMG5.jpg present, it
                // receives one keyword and two full paths.
                string[] strKW = new string[_KeywordList.Count];
				string[] Images = new string[ImageList.Count];
				ImageList.CopyTo(Images);
				_KeywordList.CopyTo(strKW);

				keywordForm.AssignKeywords(strKW, Images);
			}

			keywordForm.Close();
		}


		private void LoadControlStrings()
		{
			// Each second argument is the fallback that LoadResourceString returns when the
			// resource is missing, empty or the lookup throws, so every label still gets text.
			LabelText = LoadResourceString("BK.ByKeywordTitle", "By Keyword");

			this._Search.Text = LoadResourceString("BK.SearchCttrl2Text", "Seach keyword");
			this._Assign.Text = LoadResourceString("BK.AssignCtrl2Text", "Assign by keyword");
			this._View.Text = LoadResourceString("BK.ViewCtrlText", "View assignments");
			this._ClearSearch.Text = LoadResourceString("BK.ClearCtrl2Text", "Clear Search");
			this._TellMe.Text = LoadResourceString("BK.TellMeCtrlText", "Tell Me More");
		}


		/// <summary>
		/// Falls back to strDefault when the lookup throws or yields an empty string.
		/// </summary>
		private string LoadResourceString(string strIDname, string strDefault)
		{
			string strRet = "";
			try
			{
				GString strLoader = GString.Instance;
				// Indexing the GString singleton by id; any exception it raises is traced and
				// swallowed, not rethrown.
				strRet = strLoader[strIDname];
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("GStr Exception: " + ex.ToString());
				strRet = "";
			}

			if (strRet == "")
			{
				strRet = strDefault;
			}

			return strRet;
		}


		public void SetTray(IXVEVO.CUE.Gallery.Framework.Tray.ItemTray myTray)
		{
			// Reassigning the same tray is a no-op.
			if (_ItemTray == myTray)
				return;
			_ItemTray = myTray;
		}

		/// <summary>
		/// Returns false when no tray has been set, so callers can tell nothing was cleared.
		/// </summary>
		public bool ClearSelectionTray()
		{
			if (_ItemTray != null)
			{
				_ItemTray.ClearTray();
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// The "_f2" icon marks an active search. Ending a search also drops the stored keywords.
		/// </summary>
		public void OnSearchChange(bool bSearchActive)
		{
			_bSearchActive = bSearchActive;
			if (_bSearchActive)
			{
				this.ClientManagedIcon = (Image)_skin.GetBitmapByID("thumbnail_checkbox_f2");
			}
			else
			{
				this.ClientManagedIcon = (Image)_skin.GetBitmapByID("thumbnail_checkbox");
				_strKeywords = null;
			}
		}

		/// <summary>
		/// Stores strKeywords only while the search is active. When inactive they are discarded
		/// whatever was passed.
		/// </summary>
		public void OnSearchChange(bool bSearchActive, string[] strKeywords)
		{
			_bSearchActive = bSearchActive;
			if (_bSearchActive)
			{
				_strKeywords = strKeywords;
				this.ClientManagedIcon = (Image)_skin.GetBitmapByID("thumbnail_checkbox_f2");
			}
			else
			{
				_strKeywords = null;
				this.ClientManagedIcon = (Image)_skin.GetBitmapByID("thumbnail_checkbox");
			}
		}

		public void OnSkinChanged(GallerySkin skin)
		{
			// A skin with no current name is ignored, and the panel re-initializes with the
			// previous skin.
			if (skin.currentSkinName != null)
			{
				_skin = skin;
			}

			// Initialize the render panel
			this.Initialize(_skin, "ControlAreaScheme");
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
					Uninitialize();
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Every button and panel property comes from this class's resources; the button and label
		/// text set here is replaced afterwards by LoadControlStrings.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ByKeyword));
			this._Search = new System.Windows.Forms.Button();
			this._Assign = new System.Windows.Forms.Button();
			this._View = new System.Windows.Forms.Button();
			this._ClearSearch = new System.Windows.Forms.Button();
			this._TellMe = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _Search
			// 
			this._Search.AccessibleDescription = resources.GetString("_Search.AccessibleDescription");
			this._Search.AccessibleName = resources.GetString("_Search.AccessibleName");
			this._Search.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_Search.Anchor")));
			this._Search.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_Search.BackgroundImage")));
			this._Search.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_Search.Dock")));
			this._Search.Enabled = ((bool)(resources.GetObject("_Search.Enabled")));
			this._Search.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_Search.FlatStyle")));
			this._Search.Font = ((System.Drawing.Font)(resources.GetObject("_Search.Font")));
			this._Search.Image = ((System.Drawing.Image)(resources.GetObject("_Search.Image")));
			this._Search.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_Search.ImageAlign")));
			this._Search.ImageIndex = ((int)(resources.GetObject("_Search.ImageIndex")));
			this._Search.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_Search.ImeMode")));
			this._Search.Location = ((System.Drawing.Point)(resources.GetObject("_Search.Location")));
			this._Search.Name = "_Search";
			this._Search.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_Search.RightToLeft")));
			this._Search.Size = ((System.Drawing.Size)(resources.GetObject("_Search.Size")));
			this._Search.TabIndex = ((int)(resources.GetObject("_Search.TabIndex")));
			this._Search.Text = resources.GetString("_Search.Text");
			this._Search.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_Search.TextAlign")));
			this._ToolTip.SetToolTip(this._Search, resources.GetString("_Search.ToolTip"));
			this._Search.Visible = ((bool)(resources.GetObject("_Search.Visible")));
			this._Search.Click += new System.EventHandler(this.button1_Click);
			// 
			// _Assign
			// 
			this._Assign.AccessibleDescription = resources.GetString("_Assign.AccessibleDescription");
			this._Assign.AccessibleName = resources.GetString("_Assign.AccessibleName");
			this._Assign.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_Assign.Anchor")));
			this._Assign.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_Assign.BackgroundImage")));
			this._Assign.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_Assign.Dock")));
			this._Assign.Enabled = ((bool)(resources.GetObject("_Assign.Enabled")));
			this._Assign.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_Assign.FlatStyle")));
			this._Assign.Font = ((System.Drawing.Font)(resources.GetObject("_Assign.Font")));
			this._Assign.Image = ((System.Drawing.Image)(resources.GetObject("_Assign.Image")));
			this._Assign.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_Assign.ImageAlign")));
			this._Assign.ImageIndex = ((int)(resources.GetObject("_Assign.ImageIndex")));
			this._Assign.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_Assign.ImeMode")));
			this._Assign.Location = ((System.Drawing.Point)(resources.GetObject("_Assign.Location")));
			this._Assign.Name = "_Assign";
			this._Assign.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_Assign.RightToLeft")));
			this._Assign.Size = ((System.Drawing.Size)(resources.GetObject("_Assign.Size")));
			this._Assign.TabIndex = ((int)(resources.GetObject("_Assign.TabIndex")));
			this._Assign.Text = resources.GetString("_Assign.Text");
			this._Assign.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_Assign.TextAlign")));
			this._ToolTip.SetToolTip(this._Assign, resources.GetString("_Assign.ToolTip"));
			this._Assign.Visible = ((bool)(resources.GetObject("_Assign.Visible")));
			this._Assign.Click += new System.EventHandler(this.button2_Click);
			// 
			// _View
			// 
			this._View.AccessibleDescription = resources.GetString("_View.AccessibleDescription");
			this._View.AccessibleName = resources.GetString("_View.AccessibleName");
			this._View.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_View.Anchor")));
			this._View.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_View.BackgroundImage")));
			this._View.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_View.Dock")));
			this._View.Enabled = ((bool)(resources.GetObject("_View.Enabled")));
			this._View.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_View.FlatStyle")));
			this._View.Font = ((System.Drawing.Font)(resources.GetObject("_View.Font")));
			this._View.Image = ((System.Drawing.Image)(resources.GetObject("_View.Image")));
			this._View.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_View.ImageAlign")));
			this._View.ImageIndex = ((int)(resources.GetObject("_View.ImageIndex")));
			this._View.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_View.ImeMode")));
			this._View.Location = ((System.Drawing.Point)(resources.GetObject("_View.Location")));
			this._View.Name = "_View";
			this._View.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_View.RightToLeft")));
			this._View.Size = ((System.Drawing.Size)(resources.GetObject("_View.Size")));
			this._View.TabIndex = ((int)(resources.GetObject("_View.TabIndex")));
			this._View.Text = resources.GetString("_View.Text");
			this._View.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_View.TextAlign")));
			this._ToolTip.SetToolTip(this._View, resources.GetString("_View.ToolTip"));
			this._View.Visible = ((bool)(resources.GetObject("_View.Visible")));
			this._View.Click += new System.EventHandler(this.button3_Click);
			// 
			// _ClearSearch
			// 
			this._ClearSearch.AccessibleDescription = resources.GetString("_ClearSearch.AccessibleDescription");
			this._ClearSearch.AccessibleName = resources.GetString("_ClearSearch.AccessibleName");
			this._ClearSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_ClearSearch.Anchor")));
			this._ClearSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_ClearSearch.BackgroundImage")));
			this._ClearSearch.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_ClearSearch.Dock")));
			this._ClearSearch.Enabled = ((bool)(resources.GetObject("_ClearSearch.Enabled")));
			this._ClearSearch.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_ClearSearch.FlatStyle")));
			this._ClearSearch.Font = ((System.Drawing.Font)(resources.GetObject("_ClearSearch.Font")));
			this._ClearSearch.Image = ((System.Drawing.Image)(resources.GetObject("_ClearSearch.Image")));
			this._ClearSearch.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_ClearSearch.ImageAlign")));
			this._ClearSearch.ImageIndex = ((int)(resources.GetObject("_ClearSearch.ImageIndex")));
			this._ClearSearch.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_ClearSearch.ImeMode")));
			this._ClearSearch.Location = ((System.Drawing.Point)(resources.GetObject("_ClearSearch.Location")));
			this._ClearSearch.Name = "_ClearSearch";
			this._ClearSearch.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_ClearSearch.RightToLeft")));
			this._ClearSearch.Size = ((System.Drawing.Size)(resources.GetObject("_ClearSearch.Size")));
			this._ClearSearch.TabIndex = ((int)(resources.GetObject("_ClearSearch.TabIndex")));
			this._ClearSearch.Text = resources.GetString("_ClearSearch.Text");
			this._ClearSearch.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_ClearSearch.TextAlign")));
			this._ToolTip.SetToolTip(this._ClearSearch, resources.GetString("_ClearSearch.ToolTip"));
			this._ClearSearch.Visible = ((bool)(resources.GetObject("_ClearSearch.Visible")));
			this._ClearSearch.Click += new System.EventHandler(this.button4_Click);
			// 
			// _TellMe
			// 
			this._TellMe.AccessibleDescription = resources.GetString("_TellMe.AccessibleDescription");
			this._TellMe.AccessibleName = resources.GetString("_TellMe.AccessibleName");
			this._TellMe.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_TellMe.Anchor")));
			this._TellMe.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_TellMe.BackgroundImage")));
			this._TellMe.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_TellMe.Dock")));
			this._TellMe.Enabled = ((bool)(resources.GetObject("_TellMe.Enabled")));
			this._TellMe.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_TellMe.FlatStyle")));
			this._TellMe.Font = ((System.Drawing.Font)(resources.GetObject("_TellMe.Font")));
			this._TellMe.Image = ((System.Drawing.Image)(resources.GetObject("_TellMe.Image")));
			this._TellMe.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_TellMe.ImageAlign")));
			this._TellMe.ImageIndex = ((int)(resources.GetObject("_TellMe.ImageIndex")));
			this._TellMe.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_TellMe.ImeMode")));
			this._TellMe.Location = ((System.Drawing.Point)(resources.GetObject("_TellMe.Location")));
			this._TellMe.Name = "_TellMe";
			this._TellMe.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_TellMe.RightToLeft")));
			this._TellMe.Size = ((System.Drawing.Size)(resources.GetObject("_TellMe.Size")));
			this._TellMe.TabIndex = ((int)(resources.GetObject("_TellMe.TabIndex")));
			this._TellMe.Text = resources.GetString("_TellMe.Text");
			this._TellMe.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_TellMe.TextAlign")));
			this._ToolTip.SetToolTip(this._TellMe, resources.GetString("_TellMe.ToolTip"));
			this._TellMe.Visible = ((bool)(resources.GetObject("_TellMe.Visible")));
			this._TellMe.Click += new System.EventHandler(this._TellMe_Click);
			// 
			// ByKeyword
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientManagedIcon = ((System.Drawing.Image)(resources.GetObject("$this.ClientManagedIcon")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._TellMe,
																		  this._ClearSearch,
																		  this._View,
																		  this._Assign,
																		  this._Search});
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.IconImageArray = ((System.Drawing.Bitmap[])(resources.GetObject("$this.IconImageArray")));
			this.IconImageNameF1 = resources.GetString("$this.IconImageNameF1");
			this.IconImageNameF2 = resources.GetString("$this.IconImageNameF2");
			this.IconImageNameF3 = resources.GetString("$this.IconImageNameF3");
			this.IconImageNameF4 = resources.GetString("$this.IconImageNameF4");
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.LabelText = resources.GetString("$this.LabelText");
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ByKeyword";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Scheme = "ControlAreaScheme";
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this._ToolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Click += new System.EventHandler(this.ByKeyword_Click);
			this.Load += new System.EventHandler(this.ByKeyword_Load);
			this.MenuItemClicked += new IXVEVO.CUE.Gallery.CommonControls.MenuItemClickedEventHandler(this.ByKeyword_MenuItemClicked);
			this.Controls.SetChildIndex(this._Search, 0);
			this.Controls.SetChildIndex(this._Assign, 0);
			this.Controls.SetChildIndex(this._View, 0);
			this.Controls.SetChildIndex(this._ClearSearch, 0);
			this.Controls.SetChildIndex(this._TellMe, 0);
			this.ResumeLayout(false);

		}
		#endregion


		#region Event Handlers


		/// <summary>
		/// Event handler for skin changes
		/// </summary>
		private void GallerySkin_SkinChanged(object sender, EventArgs e)
		{
			// Senders other than a GallerySkin are ignored.
			GallerySkin skin = sender as GallerySkin;
			if (skin != null)
				OnSkinChanged(skin);
		}

		#endregion // Event Handlers




		/// <summary>
		/// Wired to the panel's Click in InitializeComponent, but the empty body means clicks on
		/// the panel itself do nothing.
		/// </summary>
		private void ByKeyword_Click(object sender, System.EventArgs e)
		{
		
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			bool bLocked = false;

			// Runs before the form is built, so the default keywords already exist when the search
			// dialog first opens.
			PreDefinedSettings();


			if (bLocked == false)
			{
				ByKeywordUICtrl keywordForm = new ByKeywordUICtrl(_skin, (int)ButtonType.SEARCH, this);
				// ShowUI is called before ShowDialog, which blocks until the user closes the
				// dialog, and the form is disposed right after.
				keywordForm.ShowUI();
				keywordForm.ShowDialog();
				keywordForm.Dispose();
			}
			else
			{
				MessageBox.Show("Locked");
			}
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			bool bLocked = false;

			// Same first-run check as every other button, so whichever button is pressed first
			// does the setup.
			PreDefinedSettings();

			if (bLocked == false)
			{
				ByKeywordUICtrl keywordForm = new ByKeywordUICtrl(_skin, (int)ButtonType.ASSIGN, this);
				// Assigning needs at least one selected image. Otherwise the unused form is closed
				// before the error dialog is shown.
				if (keywordForm.SelectedAssetInfo.Length > 0)
				{
					keywordForm.ShowUI();
					keywordForm.ShowDialog();
					keywordForm.Dispose();
				}
				else
				{
					keywordForm.Close();

					// The four strings fill the error dialog; each falls back to its English
					// default if the resource is missing.
					MsgDlg dlg = new MsgDlg(LoadResourceString("BPK.Text1", "Make selections in \"My Images\""), 
						LoadResourceString("BPK.Text2", "Selected images are shown in \"My Selections\""),
						LoadResourceString("BPK.Text3", "Selection Error"),
						LoadResourceString("BPK.Title", "Select images first."));
					dlg.ShowDialog();
					dlg.Dispose();
				}
			}
			else
			{
				MessageBox.Show("Locked");
			}
		}
	
		private void button3_Click(object sender, System.EventArgs e)
		{
			bool bLocked = false;

			// First-run setup again, so keyword assignments exist before they are viewed.
			PreDefinedSettings();

			if (bLocked == false)
			{
				ByKeywordUICtrl keywordForm = new ByKeywordUICtrl(_skin, (int)ButtonType.VIEWDETAILS, this);
				// Viewing assignments also needs a selection, handled the same way as assigning.
				if (keywordForm.SelectedAssetInfo.Length > 0)
				{
					keywordForm.ShowUI();
					keywordForm.ShowDialog();
					keywordForm.Dispose();
				}
				else
				{
					keywordForm.Close();

					MsgDlg dlg = new MsgDlg(LoadResourceString("BPK.Text1", "Make selections in \"My Images\""), 
						LoadResourceString("BPK.Text2", "Selected images are shown in \"My Selections\""),
						LoadResourceString("BPK.Text3", "Selection Error"),
						LoadResourceString("BPK.Title", "Select images first."));
					dlg.ShowDialog();
					dlg.Dispose();
				}
			}
			else
			{
				MessageBox.Show("Locked");
							}		
		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			bool bLocked = false;

			// Runs even when there is no search to clear, so this button can also trigger the
			// first-run setup.
			PreDefinedSettings();

			if (bLocked == false)
			{
				// With no active keyword search there is nothing to clear, so only an explanation
				// is shown.
				if (_bSearchActive == false)
				{
					MsgDlg dlg = new MsgDlg(LoadResourceString("BK.ClrSText1", "There is no keyword search to clear."), 
						LoadResourceString("BK.ClrSText2", "Images shown are not limited by a keyword search.  Images may be limited by date or place."),
						LoadResourceString("BK.ClrSTitle", "Clear Search Error"));
					dlg.ShowDialog();
				}
				else
				{
					// The form is created only to clear the search and is closed right after.
					ByKeywordUICtrl keywordForm = new ByKeywordUICtrl(_skin, (int)ButtonType.VIEWDETAILS, this);
					// ClearKeywordSearch runs on a form that is never shown; this panel's own
					// search state is changed only through OnSearchChange.
					keywordForm.ClearKeywordSearch();
					keywordForm.Close();
				}
			}
			else
			{
				MessageBox.Show("Locked");
			}
		}

		private void _TellMe_Click(object sender, System.EventArgs e)
		{
			// The help button also runs the first-run setup, keeping the rule that every button
			// ensures the default keywords.
			PreDefinedSettings();

			string mydocpath = Environment.GetFolderPath(Environment.SpecialFolder.System);			
			ProcessStartInfo pStartInfo = new ProcessStartInfo();
			// The help folder of the run directory. Shell execute opens the .chm in its registered
			// viewer.
			pStartInfo.FileName = Utils.PathJoin(Utils.CueDir, @"help\UT_keyword_image.chm");
			pStartInfo.UseShellExecute = true;
			// Process.Start returns without waiting for the help viewer to close.
			Process.Start(pStartInfo);
		}

		/// <summary>
		/// Wired to Load in InitializeComponent with an empty body, so loading the panel does no
		/// extra work.
		/// </summary>
		private void ByKeyword_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Wired to MenuItemClicked in InitializeComponent; the empty body means menu item clicks
		/// have no effect here.
		/// </summary>
		private void ByKeyword_MenuItemClicked(object sender, IXVEVO.CUE.Gallery.CommonControls.MenuItemClickedEventArgs e)
		{
		
		}
	}
}
