/*
 * A skinnable menu-item control for searching images by place, assigning places to selected
 * images, viewing those assignments, clearing a place search and opening help. Each button handler
 * first calls PreDefinedSettings, which on the first click seeds sample pictures with preset
 * points through a ByPlaceUICtrl and writes a marker under HKCU. Search, Assign and View then open
 * a modal ByPlaceUICtrl in mode 0, 1 or 2. Loading starts a timer that refreshes the vault from
 * the image manager's asset list and checks the registry for a backup reminder. Skin changes
 * arrive through the static GallerySkin.SkinChanged event, and OnSearchChange records whether a
 * place search is active, which the Clear Search handler reads.
 */
namespace IXVEVO.CUE.TALSALIA
{
	using System;
	using System.Drawing;
   using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
   using System.Diagnostics;
	using IXVEVO.CUE.Gallery.GallerySkinning;
	using IXVEVO.CUE.Gallery.Framework.Tray;
   using IXVEVO.CUE.TALSALIA.AssetManagement;
	using IXVEVO.CUE.TALSALIA.AssetVault;
   using IXVEVO.CUE.TALSALIA.ProtectTab;
	using IXVEVO.CUE.TALSALIA.Localization;
   using Microsoft.Win32;
	using IXVEVO.CUE.TALSALIA.Utilities;
	/// <summary>
	/// Its five buttons are laid out from the resource file in InitializeComponent, and their texts
	/// are then replaced with localized strings by LoadControlStrings.
	/// </summary>
	public class ByPlace : IXVEVO.CUE.Gallery.CommonControls.SkinnableMenuItemControl
	{
		#region Local Variables
		private System.ComponentModel.Container components = null;
      /// <summary>
      /// Under HKCU, this key holds the GPSSettings seed marker and the LaunchReminder flag.
      /// </summary>
      private string BUTTON_REG_KEY = "Software\\MellaDor\\HPPicGallery\\Place";
      /// <summary>
      /// Set through SetTray and null until then, which is why ClearSelectionTray checks it before
      /// use.
      /// </summary>
      public ItemTray _ItemTray;
      private System.Windows.Forms.Button _Search;
		private System.Windows.Forms.Button _Assign;
		private System.Windows.Forms.Button _ViewDetails;
		
		/// <summary>
		/// Only OnSkinChanged assigns this, when the skin has a name. Every ByPlaceUICtrl receives
		/// it, and OnSearchChange dereferences it, so a skin must have been adopted before a search
		/// change is reported.
		/// </summary>
		private GallerySkin _skin;
		private System.Windows.Forms.Button _TellMore;
		private System.Windows.Forms.Button _ClearSearch;
		/// <summary>
		/// Created in ByPlace_Load, so it is null before the control loads. Dispose checks for
		/// that.
		/// </summary>
		private System.Windows.Forms.Timer _Timer;
		/// <summary>
		/// Written by both OnSearchChange overloads and read by button4_Click to decide whether
		/// there is a search to clear.
		/// </summary>
		public bool _bSearchActive = false;
      /// <summary>
      /// Written only by the two-argument OnSearchChange, and only when a search becomes active.
      /// </summary>
      public GPSPoint _GPS;
      #endregion

      /// <summary>
      /// LoadControlStrings must follow InitializeComponent because it writes the Text of the
      /// buttons created there, replacing the resource-file texts. The handler is added to a static
      /// event, so the event holds a reference to this control.
      /// </summary>
      public ByPlace()
      {
         InitializeComponent();
         LoadControlStrings();
         GallerySkin.SkinChanged += new SkinChangedHandler(GallerySkin_SkinChanged);
      }

      #region PreDefinedSettings
      //**********************
      // PreDefinedSettings
      //**********************
      private void PreDefinedSettings()
      {
         RegistryKey rk = Registry.CurrentUser;
         // CreateSubKey opens the key or creates it. This is where the key that LaunchReminder
         // opens first comes into existence.
         RegistryKey skpolicy = rk.CreateSubKey(BUTTON_REG_KEY);

         if (skpolicy != null)
         {
            // The cast throws if the value was stored as a non-string registry type.
            string strSettings = (string)skpolicy.GetValue("GPSSettings");
            // A missing value means seeding has not completed. Any existing value, whatever its
            // text, skips it.
            if (strSettings == null)
            {
               // set initial valued GPS
               AssignGPSValues();
               // mark complete
               strSettings = "1";
               // Written only after AssignGPSValues returns. If seeding throws, no marker is
               // stored and the next button click tries again.
               skpolicy.SetValue("GPSSettings", 
                                 strSettings);
            }
            skpolicy.Close();
         }
      }
      #endregion

      #region LaunchReminder
      //**********************
      // LaunchReminder
      //**********************
      private void LaunchReminder()
      {
         RegistryKey rk = Registry.CurrentUser;
         // OpenSubKey returns null while the key does not exist, so no reminder is shown until
         // PreDefinedSettings has created it on a first button click.
         RegistryKey skpolicy = rk.OpenSubKey(BUTTON_REG_KEY);
         if (skpolicy != null)
         {
            // check to remind user to make a backup
            string strReminder = (string) skpolicy.GetValue("LaunchReminder");
            // The comparison ignores case, and only the value "1" launches the reminder. A missing
            // value never matches.
            if (string.Compare(strReminder, "1", true) == 0)
            {
					BackupDisc.LaunchReminder();
            }
            skpolicy.Close();
         }                
      }
      
      #endregion

      #region Assign Default GPS values
      /// <summary>
      /// Collects the sample files IMG0.jpg to IMG13.jpg that exist in My Pictures and hands that
      /// list, with fourteen preset points, to ByPlaceUICtrl.AssignGPS.
      /// </summary>
      private void AssignGPSValues()
      {


         ArrayList arrayImgs = new ArrayList();
         // add pictures in mypictures directory
         string strDir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
         // check if \ has been appended at end
         if(! strDir.EndsWith("\\"))
         {
            // Without the trailing separator, concatenation would glue the file name onto the
            // folder name. For example, C:\Pics becomes C:\Pics\IMG3.jpg rather than
            // C:\PicsIMG3.jpg.
            strDir += "\\";
         }
         string strFilePref = "IMG";
         string strEXT = ".jpg";

         // The bound of 14 matches the length of arrayNewGPS. The list keeps only files that
         // exist, in file-number order, so it can be shorter than the point array.
         for(int i = 0; i < 14; ++i)
         {
            // The number is not padded, so i = 3 gives IMG3.jpg and i = 12 gives IMG12.jpg.
            if(System.IO.File.Exists(strDir + strFilePref + i + strEXT))
            {
               arrayImgs.Add(strDir + strFilePref + i + strEXT);
            }
         }

         // values added at time of Alpha. 
         GPSPoint [] arrayNewGPS = new GPSPoint [14];
         // Entries 0 and 1 hold the same point, and so do entries 2 and 3.
         arrayNewGPS[0] = new GPSPoint(76551784, 
                                       -568267238);
         arrayNewGPS[1] = new GPSPoint(76551784, 
                                       -568267238);
         arrayNewGPS[2] = new GPSPoint(150751909, 
                                       44981269);
         arrayNewGPS[3] = new GPSPoint(150751909, 
                                       44981269);
         arrayNewGPS[4] = new GPSPoint(176026603, 
                                       8297964);
         arrayNewGPS[5] = new GPSPoint(129934775, 
                                       -403763165);
         arrayNewGPS[6] = new GPSPoint(108339431, 
                                       112348002);
         arrayNewGPS[7] = new GPSPoint(-121891670, 
                                       544376938);
         arrayNewGPS[8] = new GPSPoint(163571861, 
                                       44378806);
         arrayNewGPS[9] = new GPSPoint(-2658462, 
                                       131117848);
         arrayNewGPS[10] = new GPSPoint(136047038, 
                                        -440759900);
         arrayNewGPS[11] = new GPSPoint(80150127, 
                                        410958474);
         arrayNewGPS[12] = new GPSPoint(49583658, 
                                        361847993);
         arrayNewGPS[13] = new GPSPoint(97890958, 
                                        280840661);
         // When none of the sample files exist, nothing is assigned. The marker is still written
         // afterwards, so seeding is not tried again.
         if(arrayImgs.Count > 0)
         {
            // Mode 0 matches the Search button. Assign uses mode 1 and View uses mode 2.
            ByPlaceUICtrl ctrUI = new ByPlaceUICtrl  (_skin,
                                                      0,
                                                      this);
            // The point array always has 14 entries, while the path list may be shorter. If only
            // IMG0.jpg and IMG5.jpg exist, it holds two paths, and how paths meet points is
            // decided inside AssignGPS.
            ctrUI.AssignGPS(arrayNewGPS, arrayImgs);
            // The control is used only for the assignment and is closed without being shown.
            ctrUI.Close();
         }
      }
      #endregion
		#region LoadControlStrings
		/// <summary>
		/// Each text is looked up by key in the GString table, with the English text as the
		/// fallback when the lookup fails or is empty.
		/// </summary>
		private void LoadControlStrings()
		{

			// localized strings
			LabelText = LoadResourceString("BP.ByPlaceTitle","By Place");
			this._Search.Text = LoadResourceString("BP.SearchCttrl2Text","Search by place");
			this._Assign.Text = LoadResourceString("BP.AssignCtrl2Text","Assign by place");
			this._ViewDetails.Text = LoadResourceString("BP.ViewCtrlText","View assignments");
			this._ClearSearch.Text = LoadResourceString("BP.ClearCtrl2Text","Clear Search");
			this._TellMore.Text = LoadResourceString("BP.TellMeCtrlText","Tell Me More");

		}

		/// <summary>
		/// If the lookup throws or yields an empty string, strDefault is returned instead.
		/// </summary>
		private string LoadResourceString(string strIDname, string strDefault)
		{
			// Starting from an empty string lets a failed lookup fall through to the default
			// below.
			string strResVal = "";

			// load string from resources
			try
			{
				GString gstrID = GString.Instance;
				strResVal = gstrID[strIDname];
			}
			catch(Exception e)
			{
				Trace.WriteLine("GStr Exception: " + e.ToString());
				strResVal = "";

			}

			// if empty then load from default
			if (strResVal == "")
			{
				// For example, if "BP.ViewCtrlText" is absent and the lookup yields an empty
				// string, the caller gets "View assignments".
				strResVal = strDefault; 
			}
			return strResVal;
		}


		#endregion

      #region SetTray
      public void SetTray(ItemTray myTray)
      {
         // Setting the same tray again is a no-op.
         if(_ItemTray == myTray)
            return;
         _ItemTray = myTray;
      }
      #endregion
		#region ClearSelectionTray
		/// <summary>
		/// Returns false when no tray has been set, and true after clearing it.
		/// </summary>
		public bool ClearSelectionTray()
		{
         		if (_ItemTray != null)
				{
					_ItemTray.ClearTray();
					return true;
				}
				return false;
		}
		#endregion
		#region _Timer_Tick
		/// <summary>
		/// The first tick comes 5 seconds after Load, and each tick then sets the interval to one
		/// minute. Only the first refresh is early. Exceptions are traced and swallowed, so the
		/// timer keeps running after a failed refresh.
		/// </summary>
		private void _Timer_Tick(object o,System.EventArgs e)
		{

			_Timer.Interval = (60 * 1000); // one minute

			try
			{
				ImageManagerProxy imageManagerProxy = ImageManagerProxy.GetInstance();
				if (imageManagerProxy != null)
				{
					Vault vault = Vault.GetInstance();
					if (vault != null)
					{
						// The vault is refreshed against the image manager's full asset path list
						// on every tick.
						vault.RefreshVault(imageManagerProxy.AssetFullPathList);
					}

					// GetInstance is called anew on each tick, and the proxy is closed after use
					// even when no vault instance exists.
					imageManagerProxy.Close();
				}
			}
			catch(Exception exp)
			{
				Trace.WriteLine("Timer Refresh Vault Exception: " + exp.ToString());
			}

		}
		#endregion
		#region OnSearchChange
		/// <summary>
		/// Swaps the menu item's icon between the skin's plain and "_f2" checkbox bitmaps, so the
		/// icon reflects whether a place search is active.
		/// </summary>
		public void OnSearchChange(bool bSearchActive)
		{
			_bSearchActive = bSearchActive;
			if (!bSearchActive)
			{
				// not active
				ClientManagedIcon = (Bitmap)_skin.GetBitmapByID("thumbnail_checkbox");
			}
			else
			{
				// active
				ClientManagedIcon = (Bitmap)_skin.GetBitmapByID("thumbnail_checkbox_f2");
			} 
		}
		/// <summary>
		/// The point is stored only when a search becomes active. Deactivating leaves the previous
		/// _GPS in place.
		/// </summary>
		public void OnSearchChange(bool bSearchActive,GPSPoint gps)
		{
			// Same icon logic as the one-argument overload. The only addition is storing the point
			// on activation.
			_bSearchActive = bSearchActive;
			if (!bSearchActive)
			{
				// not active
				ClientManagedIcon = (Bitmap)_skin.GetBitmapByID("thumbnail_checkbox");
			}
			else
			{
            _GPS = gps;
				// active
				ClientManagedIcon = (Bitmap)_skin.GetBitmapByID("thumbnail_checkbox_f2");
			} 

		}
		#endregion
		#region OnSkinChanged
		public void OnSkinChanged
     (GallerySkin skin){
         
         
			// A skin with no name is not adopted. Initialize still runs, using whichever skin was
			// stored before.
			if (skin.currentSkinName != null)
			{
            
            _skin = skin;

			}

			// Runs on every call, re-applying the control-area scheme with the current skin.
			Initialize(_skin, "ControlAreaScheme");
		}
		#endregion
		#region Dispose
		/// <summary>
		/// Uninitialize runs only on the disposing path, and only when components is set.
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
				// The timer exists only after Load, so this check covers a control disposed before
				// it ever loaded.
				if (_Timer != null)
				{
					_Timer.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region InitializeComponent
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
      	private void InitializeComponent() {
		   System.Resources.ResourceManager objResourceManager = new System.Resources.ResourceManager(typeof(ByPlace));
		   this._Search = new System.Windows.Forms.Button();
		   this._Assign = new System.Windows.Forms.Button();
		   this._ViewDetails = new System.Windows.Forms.Button();
		   this._TellMore = new System.Windows.Forms.Button();
		   this._ClearSearch = new System.Windows.Forms.Button();
		   this.SuspendLayout();
		   // 
		   // _Search
		   // 
		   this._Search.AccessibleDescription = objResourceManager.GetString("_Search.AccessibleDescription");
		   this._Search.AccessibleName = objResourceManager.GetString("_Search.AccessibleName");
		   this._Search.Anchor = ((System.Windows.Forms.AnchorStyles)(objResourceManager.GetObject("_Search.Anchor")));
		   this._Search.BackgroundImage = ((System.Drawing.Image)(objResourceManager.GetObject("_Search.BackgroundImage")));
		   this._Search.Dock = ((System.Windows.Forms.DockStyle)(objResourceManager.GetObject("_Search.Dock")));
		   this._Search.Enabled = ((bool)(objResourceManager.GetObject("_Search.Enabled")));
		   this._Search.FlatStyle = ((System.Windows.Forms.FlatStyle)(objResourceManager.GetObject("_Search.FlatStyle")));
		   this._Search.Font = ((System.Drawing.Font)(objResourceManager.GetObject("_Search.Font")));
		   this._Search.Image = ((System.Drawing.Image)(objResourceManager.GetObject("_Search.Image")));
		   this._Search.ImageAlign = ((System.Drawing.ContentAlignment)(objResourceManager.GetObject("_Search.ImageAlign")));
		   this._Search.ImageIndex = ((int)(objResourceManager.GetObject("_Search.ImageIndex")));
		   this._Search.ImeMode = ((System.Windows.Forms.ImeMode)(objResourceManager.GetObject("_Search.ImeMode")));
		   this._Search.Location = ((System.Drawing.Point)(objResourceManager.GetObject("_Search.Location")));
		   this._Search.Name = "_Search";
		   this._Search.RightToLeft = ((System.Windows.Forms.RightToLeft)(objResourceManager.GetObject("_Search.RightToLeft")));
		   this._Search.Size = ((System.Drawing.Size)(objResourceManager.GetObject("_Search.Size")));
		   this._Search.TabIndex = ((int)(objResourceManager.GetObject("_Search.TabIndex")));
		   this._Search.Text = objResourceManager.GetString("_Search.Text");
		   this._Search.TextAlign = ((System.Drawing.ContentAlignment)(objResourceManager.GetObject("_Search.TextAlign")));
		   this._ToolTip.SetToolTip(this._Search, objResourceManager.GetString("_Search.ToolTip"));
		   this._Search.Visible = ((bool)(objResourceManager.GetObject("_Search.Visible")));
		   this._Search.Click += new System.EventHandler(this.button1_Click);
		   // 
		   // _Assign
		   // 
		   this._Assign.AccessibleDescription = objResourceManager.GetString("_Assign.AccessibleDescription");
		   this._Assign.AccessibleName = objResourceManager.GetString("_Assign.AccessibleName");
		   this._Assign.Anchor = ((System.Windows.Forms.AnchorStyles)(objResourceManager.GetObject("_Assign.Anchor")));
		   this._Assign.BackgroundImage = ((System.Drawing.Image)(objResourceManager.GetObject("_Assign.BackgroundImage")));
		   this._Assign.Dock = ((System.Windows.Forms.DockStyle)(objResourceManager.GetObject("_Assign.Dock")));
		   this._Assign.Enabled = ((bool)(objResourceManager.GetObject("_Assign.Enabled")));
		   this._Assign.FlatStyle = ((System.Windows.Forms.FlatStyle)(objResourceManager.GetObject("_Assign.FlatStyle")));
		   this._Assign.Font = ((System.Drawing.Font)(objResourceManager.GetObject("_Assign.Font")));
		   this._Assign.Image = ((System.Drawing.Image)(objResourceManager.GetObject("_Assign.Image")));
		   this._Assign.ImageAlign = ((System.Drawing.ContentAlignment)(objResourceManager.GetObject("_Assign.ImageAlign")));
		   this._Assign.ImageIndex = ((int)(objResourceManager.GetObject("_Assign.ImageIndex")));
		   this._Assign.ImeMode = ((System.Windows.Forms.ImeMode)(objResourceManager.GetObject("_Assign.ImeMode")));
		   this._Assign.Location = ((System.Drawing.Point)(objResourceManager.GetObject("_Assign.Location")));
		   this._Assign.Name = "_Assign";
		   this._Assign.RightToLeft = ((System.Windows.Forms.RightToLeft)(objResourceManager.GetObject("_Assign.RightToLeft")));
		   this._Assign.Size = ((System.Drawing.Size)(objResourceManager.GetObject("_Assign.Size")));
		   this._Assign.TabIndex = ((int)(objResourceManager.GetObject("_Assign.TabIndex")));
		   this._Assign.Text = objResourceManager.GetString("_Assign.Text");
		   this._Assign.TextAlign = ((System.Drawing.ContentAlignment)(objResourceManager.GetObject("_Assign.TextAlign")));
		   this._ToolTip.SetToolTip(this._Assign, objResourceManager.GetString("_Assign.ToolTip"));
		   this._Assign.Visible = ((bool)(objResourceManager.GetObject("_Assign.Visible")));
		   this._Assign.Click += new System.EventHandler(this.button2_Click);
		   // 
		   // _ViewDetails
		   // 
		   this._ViewDetails.AccessibleDescription = objResourceManager.GetString("_ViewDetails.AccessibleDescription");
		   this._ViewDetails.AccessibleName = objResourceManager.GetString("_ViewDetails.AccessibleName");
		   this._ViewDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(objResourceManager.GetObject("_ViewDetails.Anchor")));
		   this._ViewDetails.BackgroundImage = ((System.Drawing.Image)(objResourceManager.GetObject("_ViewDetails.BackgroundImage")));
		   this._ViewDetails.Dock = ((System.Windows.Forms.DockStyle)(objResourceManager.GetObject("_ViewDetails.Dock")));
		   this._ViewDetails.Enabled = ((bool)(objResourceManager.GetObject("_ViewDetails.Enabled")));
		   this._ViewDetails.FlatStyle = ((System.Windows.Forms.FlatStyle)(objResourceManager.GetObject("_ViewDetails.FlatStyle")));
		   this._ViewDetails.Font = ((System.Drawing.Font)(objResourceManager.GetObject("_ViewDetails.Font")));
		   this._ViewDetails.Image = ((System.Drawing.Image)(objResourceManager.GetObject("_ViewDetails.Image")));
		   this._ViewDetails.ImageAlign = ((System.Drawing.ContentAlignment)(objResourceManager.GetObject("_ViewDetails.ImageAlign")));
		   this._ViewDetails.ImageIndex = ((int)(objResourceManager.GetObject("_ViewDetails.ImageIndex")));
		   this._ViewDetails.ImeMode = ((System.Windows.Forms.ImeMode)(objResourceManager.GetObject("_ViewDetails.ImeMode")));
		   this._ViewDetails.Location = ((System.Drawing.Point)(objResourceManager.GetObject("_ViewDetails.Location")));
		   this._ViewDetails.Name = "_ViewDetails";
		   this._ViewDetails.RightToLeft = ((System.Windows.Forms.RightToLeft)(objResourceManager.GetObject("_ViewDetails.RightToLeft")));
		   this._ViewDetails.Size = ((System.Drawing.Size)(objResourceManager.GetObject("_ViewDetails.Size")));
		   this._ViewDetails.TabIndex = ((int)(objResourceManager.GetObject("_ViewDetails.TabIndex")));
		   this._ViewDetails.Text = objResourceManager.GetString("_ViewDetails.Text");
		   this._ViewDetails.TextAlign = ((System.Drawing.ContentAlignment)(objResourceManager.GetObject("_ViewDetails.TextAlign")));
		   this._ToolTip.SetToolTip(this._ViewDetails, objResourceManager.GetString("_ViewDetails.ToolTip"));
		   this._ViewDetails.Visible = ((bool)(objResourceManager.GetObject("_ViewDetails.Visible")));
		   this._ViewDetails.Click += new System.EventHandler(this.button3_Click);
		   // 
		   // _TellMore
		   // 
		   this._TellMore.AccessibleDescription = objResourceManager.GetString("_TellMore.AccessibleDescription");
		   this._TellMore.AccessibleName = objResourceManager.GetString("_TellMore.AccessibleName");
		   this._TellMore.Anchor = ((System.Windows.Forms.AnchorStyles)(objResourceManager.GetObject("_TellMore.Anchor")));
		   this._TellMore.BackgroundImage = ((System.Drawing.Image)(objResourceManager.GetObject("_TellMore.BackgroundImage")));
		   this._TellMore.Dock = ((System.Windows.Forms.DockStyle)(objResourceManager.GetObject("_TellMore.Dock")));
		   this._TellMore.Enabled = ((bool)(objResourceManager.GetObject("_TellMore.Enabled")));
		   this._TellMore.FlatStyle = ((System.Windows.Forms.FlatStyle)(objResourceManager.GetObject("_TellMore.FlatStyle")));
		   this._TellMore.Font = ((System.Drawing.Font)(objResourceManager.GetObject("_TellMore.Font")));
		   this._TellMore.Image = ((System.Drawing.Image)(objResourceManager.GetObject("_TellMore.Image")));
		   this._TellMore.ImageAlign = ((System.Drawing.ContentAlignment)(objResourceManager.GetObject("_TellMore.ImageAlign")));
		   this._TellMore.ImageIndex = ((int)(objResourceManager.GetObject("_TellMore.ImageIndex")));
		   this._TellMore.ImeMode = ((System.Windows.Forms.ImeMode)(objResourceManager.GetObject("_TellMore.ImeMode")));
		   this._TellMore.Location = ((System.Drawing.Point)(objResourceManager.GetObject("_TellMore.Location")));
		   this._TellMore.Name = "_TellMore";
		   this._TellMore.RightToLeft = ((System.Windows.Forms.RightToLeft)(objResourceManager.GetObject("_TellMore.RightToLeft")));
		   this._TellMore.Size = ((System.Drawing.Size)(objResourceManager.GetObject("_TellMore.Size")));
		   this._TellMore.TabIndex = ((int)(objResourceManager.GetObject("_TellMore.TabIndex")));
		   this._TellMore.Text = objResourceManager.GetString("_TellMore.Text");
		   this._TellMore.TextAlign = ((System.Drawing.ContentAlignment)(objResourceManager.GetObject("_TellMore.TextAlign")));
		   this._ToolTip.SetToolTip(this._TellMore, objResourceManager.GetString("_TellMore.ToolTip"));
		   this._TellMore.Visible = ((bool)(objResourceManager.GetObject("_TellMore.Visible")));
		   this._TellMore.Click += new System.EventHandler(this.button5_Click);
		   // 
		   // _ClearSearch
		   // 
		   this._ClearSearch.AccessibleDescription = objResourceManager.GetString("_ClearSearch.AccessibleDescription");
		   this._ClearSearch.AccessibleName = objResourceManager.GetString("_ClearSearch.AccessibleName");
		   this._ClearSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(objResourceManager.GetObject("_ClearSearch.Anchor")));
		   this._ClearSearch.BackgroundImage = ((System.Drawing.Image)(objResourceManager.GetObject("_ClearSearch.BackgroundImage")));
		   this._ClearSearch.Dock = ((System.Windows.Forms.DockStyle)(objResourceManager.GetObject("_ClearSearch.Dock")));
		   this._ClearSearch.Enabled = ((bool)(objResourceManager.GetObject("_ClearSearch.Enabled")));
		   this._ClearSearch.FlatStyle = ((System.Windows.Forms.FlatStyle)(objResourceManager.GetObject("_ClearSearch.FlatStyle")));
		   this._ClearSearch.Font = ((System.Drawing.Font)(objResourceManager.GetObject("_ClearSearch.Font")));
		   this._ClearSearch.Image = ((System.Drawing.Image)(objResourceManager.GetObject("_ClearSearch.Image")));
		   this._ClearSearch.ImageAlign = ((System.Drawing.ContentAlignment)(objResourceManager.GetObject("_ClearSearch.ImageAlign")));
		   this._ClearSearch.ImageIndex = ((int)(objResourceManager.GetObject("_ClearSearch.ImageIndex")));
		   this._ClearSearch.ImeMode = ((System.Windows.Forms.ImeMode)(objResourceManager.GetObject("_ClearSearch.ImeMode")));
		   this._ClearSearch.Location = ((System.Drawing.Point)(objResourceManager.GetObject("_ClearSearch.Location")));
		   this._ClearSearch.Name = "_ClearSearch";
		   this._ClearSearch.RightToLeft = ((System.Windows.Forms.RightToLeft)(objResourceManager.GetObject("_ClearSearch.RightToLeft")));
		   this._ClearSearch.Size = ((System.Drawing.Size)(objResourceManager.GetObject("_ClearSearch.Size")));
		   this._ClearSearch.TabIndex = ((int)(objResourceManager.GetObject("_ClearSearch.TabIndex")));
		   this._ClearSearch.Text = objResourceManager.GetString("_ClearSearch.Text");
		   this._ClearSearch.TextAlign = ((System.Drawing.ContentAlignment)(objResourceManager.GetObject("_ClearSearch.TextAlign")));
		   this._ToolTip.SetToolTip(this._ClearSearch, objResourceManager.GetString("_ClearSearch.ToolTip"));
		   this._ClearSearch.Visible = ((bool)(objResourceManager.GetObject("_ClearSearch.Visible")));
		   this._ClearSearch.Click += new System.EventHandler(this.button4_Click);
		   // 
		   // ByPlace
		   // 
		   this.AccessibleDescription = objResourceManager.GetString("$this.AccessibleDescription");
		   this.AccessibleName = objResourceManager.GetString("$this.AccessibleName");
		   this.AutoScroll = ((bool)(objResourceManager.GetObject("$this.AutoScroll")));
		   this.AutoScrollMargin = ((System.Drawing.Size)(objResourceManager.GetObject("$this.AutoScrollMargin")));
		   this.AutoScrollMinSize = ((System.Drawing.Size)(objResourceManager.GetObject("$this.AutoScrollMinSize")));
		   this.BackColor = System.Drawing.SystemColors.ControlDark;
		   this.BackgroundImage = ((System.Drawing.Image)(objResourceManager.GetObject("$this.BackgroundImage")));
		   this.ClientManagedIcon = ((System.Drawing.Image)(objResourceManager.GetObject("$this.ClientManagedIcon")));
		   this.Controls.Add(this._TellMore);
		   this.Controls.Add(this._ClearSearch);
		   this.Controls.Add(this._ViewDetails);
		   this.Controls.Add(this._Assign);
		   this.Controls.Add(this._Search);
		   this.Enabled = ((bool)(objResourceManager.GetObject("$this.Enabled")));
		   this.Font = ((System.Drawing.Font)(objResourceManager.GetObject("$this.Font")));
		   this.ForeColor = System.Drawing.Color.Black;
		   this.IconImageArray = ((System.Drawing.Bitmap[])(objResourceManager.GetObject("$this.IconImageArray")));
		   this.IconImageNameF1 = objResourceManager.GetString("$this.IconImageNameF1");
		   this.IconImageNameF2 = objResourceManager.GetString("$this.IconImageNameF2");
		   this.IconImageNameF3 = objResourceManager.GetString("$this.IconImageNameF3");
		   this.IconImageNameF4 = objResourceManager.GetString("$this.IconImageNameF4");
		   this.ImeMode = ((System.Windows.Forms.ImeMode)(objResourceManager.GetObject("$this.ImeMode")));
		   this.LabelText = objResourceManager.GetString("$this.LabelText");
		   this.Location = ((System.Drawing.Point)(objResourceManager.GetObject("$this.Location")));
		   this.Name = "ByPlace";
		   this.RightToLeft = ((System.Windows.Forms.RightToLeft)(objResourceManager.GetObject("$this.RightToLeft")));
		   this.Scheme = "ControlAreaScheme";
		   this.Size = ((System.Drawing.Size)(objResourceManager.GetObject("$this.Size")));
		   this._ToolTip.SetToolTip(this, objResourceManager.GetString("$this.ToolTip"));
		   this.Click += new System.EventHandler(this.ByPlace_Click);
		   this.Load += new System.EventHandler(this.ByPlace_Load);
		   this.MenuItemClicked += new IXVEVO.CUE.Gallery.CommonControls.MenuItemClickedEventHandler(this.ByPlace_MenuItemClicked);
		   this.Controls.SetChildIndex(this._Search, 0);
		   this.Controls.SetChildIndex(this._Assign, 0);
		   this.Controls.SetChildIndex(this._ViewDetails, 0);
		   this.Controls.SetChildIndex(this._ClearSearch, 0);
		   this.Controls.SetChildIndex(this._TellMore, 0);
		   this.ResumeLayout(false);

      }
      #endregion
     
      #region GallerySkin_SkinChanged
		/// <summary>
		/// Senders that are not a GallerySkin are ignored.
		/// </summary>
		private void GallerySkin_SkinChanged(object sender, System.EventArgs e)
		{
			GallerySkin skin = sender as GallerySkin;

			if (skin != null)
			{
				OnSkinChanged(skin);
			}
		}
      #endregion

      #region button1_Click
		/// <summary>
		/// Runs the one-time seeding, then shows a mode-0 ByPlaceUICtrl modally.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{

			bool License = false;
			PreDefinedSettings();
			if(!License)
			{

				ByPlaceUICtrl ctrUI = new ByPlaceUICtrl(_skin, 0,this);
				ctrUI.ShowUI();
				// ShowDialog blocks until the user closes the dialog, so Dispose runs only after
				// the user has finished with it.
				ctrUI.ShowDialog();
				ctrUI.Dispose();
			}
			else
			{

				MessageBox.Show("Locked");
			}


		}
      #endregion

      #region button2_Click
      /// <summary>
      /// Mode 1 of ByPlaceUICtrl.
      /// </summary>
      private void button2_Click(object sender, System.EventArgs e)
		{
			bool License = false;
			PreDefinedSettings();
			if(!License)
			{
				MsgDlg msg;

				// The control is built before the check because the current selection is read
				// through its SelectedAssetInfo.
				ByPlaceUICtrl ctrUI = new ByPlaceUICtrl(_skin, 1,this);
			      
				// Assign needs a current selection. With none, the control is closed unshown and
				// the selection message appears instead.
				if (ctrUI.SelectedAssetInfo.Length  > 0)
				{
               ctrUI.ShowUI();
					ctrUI.ShowDialog();
					ctrUI.Dispose();

				}
				else
				{
					ctrUI.Close();
					//Assemble the message
					msg = new MsgDlg(LoadResourceString("BPK.Text1","Make selections in \"My Images\""),
									LoadResourceString("BPK.Text2","Selected images are shown in \"My Selections\""),
									LoadResourceString("BPK.Text3","Selection Error"),
									LoadResourceString("BPK.Title","Select images first.") );                  
					msg.ShowDialog();
					msg.Dispose();

				}


			}
			else
			{

				MessageBox.Show("Locked");
			}
		}
      #endregion

      #region button3_Click
      /// <summary>
      /// Mode 2 of ByPlaceUICtrl, using the same flow as button2_Click.
      /// </summary>
      private void button3_Click(object sender, System.EventArgs e)
		{

			bool License = false;
			PreDefinedSettings();
			if(!License)
			{
				MsgDlg msg;
				// Built first so its SelectedAssetInfo can be tested before anything is shown.
				ByPlaceUICtrl ctrUI = new ByPlaceUICtrl(_skin, 2,this);
				// View needs a current selection, just as Assign does.
				if (ctrUI.SelectedAssetInfo.Length  > 0)
				{
               ctrUI.ShowUI();
					ctrUI.ShowDialog();
					ctrUI.Dispose();

				}
				else
				{
					ctrUI.Close();
					//Assemble the message
					msg = new MsgDlg(LoadResourceString("BPK.Text1","Make selections in \"My Images\""),
									LoadResourceString("BPK.Text2","Selected images are shown in \"My Selections\""),
									LoadResourceString("BPK.Text3","Selection Error"),
									LoadResourceString("BPK.Title","Select images first.") );                  
					msg.ShowDialog();
					msg.Dispose();

				}

			}
			else
			{
				MessageBox.Show("Locked");
			}
		}
      #endregion

      #region button4_Click
      /// <summary>
      /// Unlike the other actions, no dialog is shown for an active search; the clear happens
      /// directly.
      /// </summary>
      private void button4_Click(object sender, System.EventArgs e)
		{
			bool License = false;
			PreDefinedSettings();
			if(!License)
			{
				MsgDlg msg;
				// _bSearchActive is maintained by OnSearchChange. Clearing when no place search is
				// active only shows an explanation.
				if (!_bSearchActive)
				{
					msg = new MsgDlg(LoadResourceString("BP.ClrSText1","There is no location search to clear."),
						LoadResourceString("BP.ClrSText2","Images are not limited by a location search.  Images displayed may be limited by date or keyword."),
						LoadResourceString("BP.ClrSTitle","Clear Search Error"));
					msg.ShowDialog();
				}
				else
				{
					// A fresh mode-0 control performs the clear and is closed straight away,
					// without being shown.
					ByPlaceUICtrl ctrUI = new ByPlaceUICtrl(_skin, 0,this);
					ctrUI.ClearPlaceSearch();
					ctrUI.Close();
				}


			}
			else
			{
				MessageBox.Show("Locked");
			}
		}
      #endregion

      #region button5_Click
      /// <summary>
      /// Also runs the seeding check, although it only opens help.
      /// </summary>
      private void button5_Click(object sender, System.EventArgs e)
      {
         PreDefinedSettings();
			string helpDir = System.Environment.GetFolderPath(Environment.SpecialFolder.System);

         ProcessStartInfo pStartInfo=new ProcessStartInfo();
         // The help file is resolved relative to the folder given by Utils.CueDir.
         pStartInfo.FileName=Utils.PathJoin(Utils.CueDir, "help\\UT_place_image.chm");
         // With shell execution, the file is opened by the viewer registered for its type rather
         // than started as a program.
         pStartInfo.UseShellExecute=true;   
         Process.Start(pStartInfo);
      }
      #endregion

      #region ByPlace_Load
      /// <summary>
      /// The timer is created here rather than in InitializeComponent, so the refresh starts only
      /// once the control loads.
      /// </summary>
      private void ByPlace_Load(object sender, System.EventArgs e)
      {	_Timer = new System.Windows.Forms.Timer();
         _Timer.Tick += new EventHandler(this._Timer_Tick);
         _Timer.Interval = 5000;
         _Timer.Start();

			// check if backup reminder is to be launched
			LaunchReminder();
      }
      #endregion

      #region ByPlace_Click
      /// <summary>
      /// Wired to Click in InitializeComponent and empty, so a click on the control's own surface
      /// runs no code here.
      /// </summary>
      private void ByPlace_Click(object sender, System.EventArgs e)
      {
      
      }
      #endregion

      #region ByPlace_MenuItemClicked
      /// <summary>
      /// Wired to the base MenuItemClicked event in InitializeComponent and left empty, so a
      /// menu-item click runs no code of this class.
      /// </summary>
      private void ByPlace_MenuItemClicked(object sender, IXVEVO.CUE.Gallery.CommonControls.MenuItemClickedEventArgs e)
      {
      
      }
      #endregion
      
   }
}
