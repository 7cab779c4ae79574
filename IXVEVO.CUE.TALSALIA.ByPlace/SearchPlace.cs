/*
 * Runs a map search panel: a main map control (axMAP_WRAP1) framed by eight edge and corner
 * buttons, a small locator map (axMAP_WRAP2), a zoom slider and a search-area slider, plus Search,
 * Clear and Close buttons. The constructor builds the designer controls, then the custom buttons,
 * then sets the map's starting style and slider values, then loads strings from the controller. On
 * Load the controller's points are placed on the map as spots. User input goes into axMAP_WRAP1
 * through PanZoom, Zoom, SearchHalfWidth and Mousing, while its Main_Updated event drives the zoom
 * slider and the locator, and the locator's event moves the main map back. Search state lives in
 * the controller's _bSearchActive flag, which Search sets, Clear resets and DrawControlImages
 * shows on the Clear button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using AxMAP_WRAPLib;

using IXVEVO.CUE.TALSALIA.CommonUIControl;
using IXVEVO.CUE.TALSALIA.UIControl;
using IXVEVO.CUE.TALSALIA.AssetManagement;

namespace IXVEVO.CUE.TALSALIA
{
    /// <summary>
    /// Summary description for SearchPlace.
    /// </summary>
    public class SearchPlace : System.Windows.Forms.UserControl
    {
        // Imaging services
        public const int IMS_NONE           = 0;

	    /// <summary>
	    /// Controller passed to the constructor; it supplies resource strings, GPS sources and
	    /// points, and the search flag, and it runs PlaceSearch, ClearPlaceSearch and Close. It
	    /// must be set before InitializeControls runs, since that method reads strings and the
	    /// search flag through it.
	    /// </summary>
	    private ByPlaceUICtrl _UICtrl = null;
        private System.Windows.Forms.Panel panel1;

        // declaration for variables used in map UI
        private System.Windows.Forms.TrackBar trackBarSearch;
        private System.Windows.Forms.Button _North;
        private System.Windows.Forms.Button _East;
        private System.Windows.Forms.Button _West;
        private System.Windows.Forms.Button _South;
        private System.Windows.Forms.Button _SouthEast;
        private System.Windows.Forms.Button _SouthWest;
        private System.Windows.Forms.Button _NorthWest;
        private System.Windows.Forms.Button _NorthEast;
        private IXVEVO.CUE.TALSALIA.UIControl.CustomButton _customClose;
        private IXVEVO.CUE.TALSALIA.UIControl.CustomButton _customClearSearch;
        private IXVEVO.CUE.TALSALIA.UIControl.CustomButton _customSearch;
        private System.Windows.Forms.Label _SearchIncrease;
        private System.Windows.Forms.Label _SearchDecrease;

        // images for the button states
		private Bitmap[] _ArraySearchBMP = new Bitmap[3];
		/// <summary>
		/// Three Clear-button images: index 0 is shown while a search is active and the mouse is
		/// away, 1 while a search is active and the mouse is over it, 2 while no search is active.
		/// _ArraySearchBMP above is filled the same way, though only its first two are used.
		/// </summary>
		private Bitmap[] _ArrayClearSearchBMP = new Bitmap[3];
		/// <summary>
		/// Close-button images: index 0 while the mouse is away, 1 while it is over the button.
		/// </summary>
		private Bitmap[] _ArrayCloseBMP = new Bitmap[2];

        /// <summary>
        /// One ToolTip per pan button; LoadControlStrings creates them, and all eight carry the
        /// same resource text.
        /// </summary>
        private System.Windows.Forms.ToolTip _tTipNavNW;
        private System.Windows.Forms.ToolTip _tTipNavN;
        private System.Windows.Forms.ToolTip _tTipNavNE;
        private System.Windows.Forms.ToolTip _tTipNavE;
        private System.Windows.Forms.ToolTip _tTipNavSE;
        private System.Windows.Forms.ToolTip _tTipNavS;
        private System.Windows.Forms.ToolTip _tTipNavSW;
        private System.Windows.Forms.ToolTip _tTipNavW;
        private System.Windows.Forms.ToolTip _tTipZoom;
        private System.Windows.Forms.ToolTip _tTipSearchBox;

        /// <summary>
        /// Tooltips for the main map and the locator map, created in LoadControlStrings.
        /// </summary>
        private System.Windows.Forms.ToolTip _tTipMap;
        private System.Windows.Forms.ToolTip _tTipLocator;

		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.Label _ZoomOut;
		public System.Windows.Forms.Label _ZoomIn;
		public System.Windows.Forms.TrackBar trackBarZoom;

		/// <summary>
		/// Image pairs for the zoom and search-size labels: index 0 while the mouse is away, 1
		/// while it is over an enabled label. A disabled label keeps whatever image it last had.
		/// </summary>
		private Bitmap[] _ArrayZoomInBMP = new Bitmap[2];
		private Bitmap[] _ArrayZoomOutBMP = new Bitmap[2];
		private Bitmap[] _ArraySearchInBMP = new Bitmap[2];
		private Bitmap[] _ArraySearchOutBMP = new Bitmap[2];
        /// <summary>
        /// Main map: pan, zoom, search size, saved state and spots all act on this control.
        /// </summary>
        public AxMAP_WRAPLib.AxMAP_WRAP axMAP_WRAP1;
        /// <summary>
        /// Locator map, kept in step with the main map's GPS location in both directions.
        /// </summary>
        public AxMAP_WRAPLib.AxMAP_WRAP axMAP_WRAP2;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Label that shows six search instruction lines built in LoadControlStrings.
        /// </summary>
        private System.Windows.Forms.Label _steplabel;

        // Required designer variable.
        private System.ComponentModel.Container components = null;

        public SearchPlace( ByPlaceUICtrl uiCtrl )       // AKA the constructor
        {
            // Creates every designer control; all later steps touch them, so it must run first.
            InitializeComponent();
            // Stored before InitializeControls because that method and DrawControlImages read
            // through _UICtrl.
            _UICtrl = uiCtrl;
            // Runs before LoadControlStrings, which sets tooltips on the custom buttons created
            // here.
            InitializeControls();
            // Sets the map's style, search bounds and starting slider values.
            ShowMapUI();
            // Fills the labels and tooltips from the controller's resource strings.
            LoadControlStrings();
             
            // trackBarZoom starts at 0, so ShowMapUI's assignment of 0 does not change the value
            // and does not raise ValueChanged. These checks therefore set the zoom buttons'
            // starting state directly; with Minimum 0 and Value 0, _ZoomOut starts disabled.
            if(trackBarZoom.Minimum == trackBarZoom.Value)
                _ZoomOut.Enabled = false;
            if(trackBarZoom.Maximum == trackBarZoom.Value)
                _ZoomIn.Enabled = false;
        }

        // Method used to load the button images and create the custom buttons
		// of the search panel

		private void InitializeControls()
		{

            // Hover and greyed images are loaded from files under .\res relative to the working
            // directory; a missing file makes the Bitmap constructor throw, and the control is not
            // built.
            _ArraySearchBMP[0] = new Bitmap(@".\res\button_28_srch.png");
			_ArraySearchBMP[1] = new Bitmap(@".\res\button_28_srch_roll.png");
			_ArraySearchBMP[2] = new Bitmap(@".\res\button_28_srch_grey.png");

			_ArrayClearSearchBMP[0] = new Bitmap(@".\res\button_28_no_srch.png");
			_ArrayClearSearchBMP[1] = new Bitmap(@".\res\button_28_no_srch_roll.png");
			_ArrayClearSearchBMP[2] = new Bitmap(@".\res\button_28_no_srch_grey.png");
			
			_ArrayCloseBMP[0] = new Bitmap(@".\res\button_28_close.png");
			_ArrayCloseBMP[1] = new Bitmap(@".\res\button_28_close_roll2.png");

			_ArrayZoomInBMP[0] = new Bitmap(@".\res\mk-sliderZoomIn-f3_RL_30.png");
			_ArrayZoomInBMP[1] = new Bitmap(@".\res\mk-sliderZoomIn_RL_30_roll.png");
			
			_ArrayZoomOutBMP[0] = new Bitmap(@".\res\mk-sliderZoomOut-f3_RL_30.png");
			_ArrayZoomOutBMP[1] = new Bitmap(@".\res\mk-sliderZoomOut_RL_30_roll.png");
			
			_ArraySearchInBMP[0] = new Bitmap(@".\res\mk-sliderAreaSmall-f3_RL_30.png");
			_ArraySearchInBMP[1] = new Bitmap(@".\res\mk-sliderAreaSmall_RL_30_ro.png");
			
			_ArraySearchOutBMP[0] = new Bitmap(@".\res\mk-sliderAreaBig-f3_RL_30.png");
			_ArraySearchOutBMP[1] = new Bitmap(@".\res\mk-sliderAreaBig_RL_30_roll.png");

			// create each control and initialize its appearance
			_customClearSearch = new IXVEVO.CUE.TALSALIA.UIControl.CustomButton();
            // The three custom buttons get the same setup: font, placeholder location and size,
            // event handlers, then InitializeControl with left, center and right images and a
            // resource caption, then Position. Location is set again once the final widths are
            // known.
            _customClearSearch.BackColor = System.Drawing.Color.Black;
            _customClearSearch.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            _customClearSearch.Location = new System.Drawing.Point(416, 290);
            _customClearSearch.Name = "_customClearSearch";
            _customClearSearch.Size = new System.Drawing.Size(240, 88);
            _customClearSearch.TabIndex = 2;
			_customClearSearch.ButtonMouseEnter += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseEnterHandler(_customClearSearch_MouseEnter);
			_customClearSearch.ButtonClicked += new IXVEVO.CUE.TALSALIA.UIControl.ButtonClickedHandler(_customClearSearch_clicked);
			_customClearSearch.ButtonMouseLeave += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseLeaveHandler(_customClearSearch_MouseLeave);
			// Left image for the normal state; the center and right images are shared by all three
			// buttons.
			_customClearSearch.InitializeControl(new Bitmap(@".\res\button_28_no_srch.png"),
				new Bitmap(@".\res\Button_28_center.png"),
				new Bitmap(@".\res\button_28_right.png"),
				_UICtrl.LoadResourceString("BP.ClrBtn"));
            // Called after InitializeControl so the caption and images are in place before
            // Position runs.
            _customClearSearch.Position();
			_customClearSearch.ForeColor = System.Drawing.Color.Black;
			_customClearSearch.BackColor = Color.FromArgb(205,221,245);
			_customClearSearch.Visible = true;

			_customSearch = new IXVEVO.CUE.TALSALIA.UIControl.CustomButton();
            _customSearch.BackColor = System.Drawing.Color.Black;
            _customSearch.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            _customSearch.Location = new System.Drawing.Point(416, 290);
            _customSearch.Name = "_customSearch";
            _customSearch.Size = new System.Drawing.Size(240, 88);
            _customSearch.TabIndex = 2;
			_customSearch.ButtonMouseEnter += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseEnterHandler(_customSearch_MouseEnter);
			_customSearch.ButtonClicked += new IXVEVO.CUE.TALSALIA.UIControl.ButtonClickedHandler(_customSearch_clicked);
			_customSearch.ButtonMouseLeave += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseLeaveHandler(_customSearch_MouseLeave);
			_customSearch.InitializeControl(new Bitmap(@".\res\button_28_srch.png"),
				new Bitmap(@".\res\Button_28_center.png"),
				new Bitmap(@".\res\button_28_right.png"),
				_UICtrl.LoadResourceString("BK.SearchBtn"));
            _customSearch.Position();
			_customSearch.ForeColor = System.Drawing.Color.Black;
			_customSearch.BackColor = Color.FromArgb(205,221,245);
			_customSearch.Visible = true;
			
			// Gives Search and Clear the wider of their two widths, so the stacked buttons line
			// up. With Search 90 and Clear 110, Search becomes 110; with Search 120 and Clear 100,
			// Clear becomes 120.
			if (_customSearch.ButtonWidth < _customClearSearch.ButtonWidth)
			{
				_customSearch.ButtonWidth = _customClearSearch.ButtonWidth;
			}
			else
			{
				_customClearSearch.ButtonWidth = _customSearch.ButtonWidth;
			}

			// Search and Clear are added after their widths match; Close is added only after the
			// second equalising and positioning below.
			panel1.Controls.Add(this._customClearSearch);
			panel1.Controls.Add(this._customSearch);

			_customClose = new IXVEVO.CUE.TALSALIA.UIControl.CustomButton();
            _customClose.BackColor = System.Drawing.Color.Black;
            _customClose.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            _customClose.Location = new System.Drawing.Point(416, 290);
            _customClose.Name = "customButton2";
            _customClose.Size = new System.Drawing.Size(240, 88);
            _customClose.TabIndex = 2;
			_customClose.ButtonMouseEnter += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseEnterHandler(_customClose_MouseEnter);
			_customClose.ButtonClicked += new IXVEVO.CUE.TALSALIA.UIControl.ButtonClickedHandler(_customClose_clicked);
			_customClose.ButtonMouseLeave += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseLeaveHandler(_customClose_MouseLeave);
			_customClose.InitializeControl(new Bitmap(@".\res\button_28_close.png"),
				new Bitmap(@".\res\Button_28_center.png"),
				new Bitmap(@".\res\button_28_right.png"),
				_UICtrl.LoadResourceString("BK.CloseBtn"));
            _customClose.Position();
			_customClose.ForeColor = System.Drawing.Color.Black;
			_customClose.BackColor = Color.FromArgb(205,221,245);
			_customClose.Visible = true;

			// The same equalising against the close button. Search and clear take the wider width,
			// or close is widened to match them.
			if (_customSearch.ButtonWidth < _customClose.ButtonWidth)
			{
				_customSearch.ButtonWidth = _customClose.ButtonWidth;
				_customClearSearch.ButtonWidth = _customClose.ButtonWidth;
			}
			else
			{
				_customClose.ButtonWidth = _customSearch.ButtonWidth;
			}
			
			// Aligns each button's right edge 8 pixels in from panel1's right edge and stacks them
			// Search (y 228), Clear (y 261), Close (y 298). With panel1 at 568 wide and a button
			// 120 wide, x is 568 - 120 - 8 = 440.
			_customClose.Location = new Point(panel1.Width - _customClose.Width - 8, 298);
			_customClearSearch.Location = new Point(panel1.Width - _customClearSearch.Width - 8, 261);
			_customSearch.Location = new Point(panel1.Width - _customSearch.Width - 8, 228);
			panel1.Controls.Add(this._customClose);

			// Gives the Clear button its starting look from the current search flag.
			DrawControlImages();
		}


		/// <summary>
		/// Shows the Clear button as live or greyed from _UICtrl._bSearchActive. Called at the end
		/// of InitializeControls, after a search and after a clear, so the button follows the flag
		/// at each change made in this class.
		/// </summary>
		private void DrawControlImages()
		{
			if(_UICtrl._bSearchActive)
			{
				_customClearSearch.ButtonLeftImage = _ArrayClearSearchBMP[0];
				_customClearSearch.ForeColor = System.Drawing.Color.Black;
			}
			else
			{
				// Inactive state: greyed image (index 2) and dark grey text.
				_customClearSearch.ButtonLeftImage = _ArrayClearSearchBMP[2];
				_customClearSearch.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			}
		}

        /// <summary>
        /// Passes the packed ulong location straight through to and from the main map;
        /// GetGPSLocation's result is cast to ulong.
        /// </summary>
        public ulong GPSLocation
        {
            set
            {
                axMAP_WRAP1.SetGPSLocation( value);
            }
            get
            {
                return (ulong)axMAP_WRAP1.GetGPSLocation();
            }
        }
        
        // Callback method invoked when app exits
        // Save the state of the map
        public void OnClosing( )
        {
            axMAP_WRAP1.SaveState();
        }

        public void ShowMapUI( )
        {
            // Style codes for the main map and the locator are passed to the map control
            // unchanged.
            axMAP_WRAP1.Style = 61; 
            axMAP_WRAP2.Style = 7; 

            // The map gets the slider's bounds before it gets a half width. trackBarSearch sets no
            // range in the designer, so the TrackBar defaults apply: Minimum 0, Maximum 10.
            axMAP_WRAP1.SearchMin = ( uint)trackBarSearch.Minimum;
            axMAP_WRAP1.SearchMax = ( uint)trackBarSearch.Maximum;

            // Zoom slider starts at its minimum.
            trackBarZoom.Value = 0;
            // Starts the search slider at the middle of its range: (10 - 0) / 2 = 5. The change
            // from 0 to 5 raises trackBarSearch_ValueChanged, which enables both search buttons.
            trackBarSearch.Value = ( trackBarSearch.Maximum - trackBarSearch.Minimum) / 2;
            // Pushes the starting half width to the map whether or not ValueChanged fired.
            axMAP_WRAP1.SearchHalfWidth = ( uint)trackBarSearch.Value;
        }

        /// <summary>
        /// Reads two parallel arrays from the controller: sources[k] decides whether points[k]
        /// becomes a spot. Runs from SearchPlace_Load.
        /// </summary>
        private void AddSpots()
        {

            short[] sa = _UICtrl.AllGPSSources;
            IXVEVO.CUE.TALSALIA.AssetManagement.GPSPoint[] gpsa = _UICtrl.AllGPSPoints;

            // With no points array nothing is added and the map is not refreshed.
            if(gpsa != null)
            {

                // k moves forward for every source, including skipped ones, so it stays on the
                // point that matches the current source.
                int k = 0;
                foreach(int source in sa)
                {
                    switch( source)
                    {
                        default:
                            // A source equal to IMS_NONE (0) gets no spot; any other value adds
                            // its point's raw value.
                            if (source != IMS_NONE)
                            {
                                axMAP_WRAP1.AddSpot( 1, gpsa[k].RawValue);
                            }
                            break;
                    }
                    k++;
                }

                // One refresh after all spots are added rather than one per spot.
                axMAP_WRAP1.Refresh();
            }


        }


        /// <summary>
        /// Public entry for adding one point at a time; unlike AddSpots it refreshes the map at
        /// once.
        /// </summary>
        public void AddSpot(IXVEVO.CUE.TALSALIA.AssetManagement.GPSPoint gps)
        {
            axMAP_WRAP1.AddSpot( 1, gps.RawValue);
            axMAP_WRAP1.Refresh();
        }

        /// <summary>
        /// loads the control strings from the string table
        /// into the labels, buttons and tooltips.
        /// </summary>
        private void LoadControlStrings()
		{
			// These two calls pass a second string that matches the text the designer already set
			// on the label.
			label2.Text = _UICtrl.LoadResourceString("BP.Zoom","Zoom");
			label1.Text = _UICtrl.LoadResourceString("BP.SearchSliderText","Size Search Area");

			_tTipMap = new ToolTip();
			_tTipLocator = new ToolTip();

			// Six resource strings, each followed by CRLF, so the label ends with a trailing line
			// break. The first assignment replaces the label's text and the rest append to it.
			_steplabel.Text  = _UICtrl.LoadResourceString("BP.Search1")+"\r\n";
			_steplabel.Text += _UICtrl.LoadResourceString("BP.Search2")+"\r\n";
			_steplabel.Text += _UICtrl.LoadResourceString("BP.Search3a")+"\r\n";
			_steplabel.Text += _UICtrl.LoadResourceString("BP.Search4")+"\r\n";
			_steplabel.Text += _UICtrl.LoadResourceString("BP.Search5")+"\r\n";
			_steplabel.Text += _UICtrl.LoadResourceString("BP.Search6a")+"\r\n";

			// Each control gets its own ToolTip instance; the fields keep references to them.
			_tTipMap.SetToolTip(axMAP_WRAP1,_UICtrl.LoadResourceString("BP.SearchMapWT"));
			_tTipLocator.SetToolTip(axMAP_WRAP2,_UICtrl.LoadResourceString("BP.LocatorWT"));

			// Set here rather than in InitializeControls; the Close button gets no tooltip.
			_customClearSearch.ButtonTooltip = _UICtrl.LoadResourceString("BP.ClearCtrlWT");
			_customSearch.ButtonTooltip = _UICtrl.LoadResourceString("BP.SearchBtnWT");

			_tTipNavNW = new ToolTip();
			_tTipNavNW.SetToolTip(_NorthWest,_UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			_tTipNavN = new ToolTip();
			_tTipNavN.SetToolTip(_North,_UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			_tTipNavNE = new ToolTip();
			_tTipNavNE.SetToolTip(_NorthEast,_UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			_tTipNavE = new ToolTip();
			_tTipNavE.SetToolTip(_East,_UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			_tTipNavSE = new ToolTip();
			_tTipNavSE.SetToolTip(_SouthEast,_UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			_tTipNavS = new ToolTip();
			_tTipNavS.SetToolTip(_South,_UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			_tTipNavSW = new ToolTip();
			_tTipNavSW.SetToolTip(_SouthWest,_UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			_tTipNavW = new ToolTip();
			_tTipNavW.SetToolTip(_West,_UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));

			_tTipZoom = new ToolTip();
			_tTipZoom.SetToolTip(trackBarZoom,_UICtrl.LoadResourceString("BP.ZoomWT"));
			_tTipSearchBox = new ToolTip();
			_tTipSearchBox.SetToolTip(trackBarSearch,_UICtrl.LoadResourceString("BP.SearchSliderWT"));
		}







        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the designer container when there is one, then lets the base class release
            // the child controls.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SearchPlace));
			this.panel1 = new System.Windows.Forms.Panel();
			this._steplabel = new System.Windows.Forms.Label();
			this._West = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.axMAP_WRAP2 = new AxMAP_WRAPLib.AxMAP_WRAP();
			this.axMAP_WRAP1 = new AxMAP_WRAPLib.AxMAP_WRAP();
			this._ZoomOut = new System.Windows.Forms.Label();
			this._ZoomIn = new System.Windows.Forms.Label();
			this.trackBarZoom = new System.Windows.Forms.TrackBar();
			this.label1 = new System.Windows.Forms.Label();
			this._SearchDecrease = new System.Windows.Forms.Label();
			this._SearchIncrease = new System.Windows.Forms.Label();
			this._SouthEast = new System.Windows.Forms.Button();
			this._SouthWest = new System.Windows.Forms.Button();
			this._NorthWest = new System.Windows.Forms.Button();
			this._NorthEast = new System.Windows.Forms.Button();
			this._East = new System.Windows.Forms.Button();
			this._South = new System.Windows.Forms.Button();
			this._North = new System.Windows.Forms.Button();
			this.trackBarSearch = new System.Windows.Forms.TrackBar();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axMAP_WRAP2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axMAP_WRAP1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarZoom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSearch)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this._steplabel);
			this.panel1.Controls.Add(this._West);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.axMAP_WRAP2);
			this.panel1.Controls.Add(this.axMAP_WRAP1);
			this.panel1.Controls.Add(this._ZoomOut);
			this.panel1.Controls.Add(this._ZoomIn);
			this.panel1.Controls.Add(this.trackBarZoom);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this._SearchDecrease);
			this.panel1.Controls.Add(this._SearchIncrease);
			this.panel1.Controls.Add(this._SouthEast);
			this.panel1.Controls.Add(this._SouthWest);
			this.panel1.Controls.Add(this._NorthWest);
			this.panel1.Controls.Add(this._NorthEast);
			this.panel1.Controls.Add(this._East);
			this.panel1.Controls.Add(this._South);
			this.panel1.Controls.Add(this._North);
			this.panel1.Controls.Add(this.trackBarSearch);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.panel1.Size = new System.Drawing.Size(568, 338);
			this.panel1.TabIndex = 0;
			this.panel1.TabStop = true;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// _steplabel
			// 
			this._steplabel.BackColor = System.Drawing.Color.Transparent;
			this._steplabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._steplabel.Location = new System.Drawing.Point(384, 88);
			this._steplabel.Name = "_steplabel";
			this._steplabel.Size = new System.Drawing.Size(178, 133);
			this._steplabel.TabIndex = 45;
			this._steplabel.Click += new System.EventHandler(this.label3_Click);
			// 
			// _West
			// 
			this._West.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_West.BackgroundImage")));
			this._West.Image = ((System.Drawing.Image)(resources.GetObject("_West.Image")));
			this._West.Location = new System.Drawing.Point(56, 24);
			this._West.Name = "_West";
			this._West.Size = new System.Drawing.Size(16, 248);
			this._West.TabIndex = 6;
			this._West.MouseUp += new System.Windows.Forms.MouseEventHandler(this._West_MouseUp);
			this._West.MouseEnter += new System.EventHandler(this._West_MouseEnter);
			this._West.KeyUp += new System.Windows.Forms.KeyEventHandler(this._West_KeyUp);
			this._West.KeyDown += new System.Windows.Forms.KeyEventHandler(this._West_KeyDown);
			this._West.MouseLeave += new System.EventHandler(this._West_MouseLeave);
			this._West.MouseDown += new System.Windows.Forms.MouseEventHandler(this._West_MouseDown);
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(4, 96);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(15, 104);
			this.label2.TabIndex = 44;
			this.label2.Text = "Zoom";
			this.label2.UseMnemonic = false;
			// 
			// axMAP_WRAP2
			// 
			this.axMAP_WRAP2.ContainingControl = this;
			this.axMAP_WRAP2.Enabled = true;
			this.axMAP_WRAP2.Location = new System.Drawing.Point(432, 8);
			this.axMAP_WRAP2.Name = "axMAP_WRAP2";
			this.axMAP_WRAP2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMAP_WRAP2.OcxState")));
			this.axMAP_WRAP2.Size = new System.Drawing.Size(80, 72);
			this.axMAP_WRAP2.TabIndex = 43;
			this.axMAP_WRAP2.Locator_Updated += new System.EventHandler(this.axMAP_WRAP2_Locator_Updated);
			// 
			// axMAP_WRAP1
			// 
			this.axMAP_WRAP1.ContainingControl = this;
			this.axMAP_WRAP1.Enabled = true;
			this.axMAP_WRAP1.Location = new System.Drawing.Point(72, 24);
			this.axMAP_WRAP1.Name = "axMAP_WRAP1";
			this.axMAP_WRAP1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMAP_WRAP1.OcxState")));
			this.axMAP_WRAP1.Size = new System.Drawing.Size(288, 248);
			this.axMAP_WRAP1.TabIndex = 42;
			this.axMAP_WRAP1.Main_Updated += new System.EventHandler(this.axMAP_WRAP1_Main_Updated);
			// 
			// _ZoomOut
			// 
			this._ZoomOut.BackColor = System.Drawing.Color.Transparent;
			this._ZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("_ZoomOut.Image")));
			this._ZoomOut.Location = new System.Drawing.Point(16, 240);
			this._ZoomOut.Name = "_ZoomOut";
			this._ZoomOut.Size = new System.Drawing.Size(30, 30);
			this._ZoomOut.TabIndex = 41;
			this._ZoomOut.MouseEnter += new System.EventHandler(this._ZoomOut_MouseEnter);
			this._ZoomOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this._ZoomOut_MouseUp);
			this._ZoomOut.MouseLeave += new System.EventHandler(this._ZoomOut_MouseLeave);
			this._ZoomOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this._ZoomOut_MouseDown);
			// 
			// _ZoomIn
			// 
			this._ZoomIn.BackColor = System.Drawing.Color.Transparent;
			this._ZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("_ZoomIn.Image")));
			this._ZoomIn.Location = new System.Drawing.Point(16, 16);
			this._ZoomIn.Name = "_ZoomIn";
			this._ZoomIn.Size = new System.Drawing.Size(30, 30);
			this._ZoomIn.TabIndex = 39;
			this._ZoomIn.MouseEnter += new System.EventHandler(this._ZoomIn_MouseEnter);
			this._ZoomIn.MouseUp += new System.Windows.Forms.MouseEventHandler(this._ZoomIn_MouseUp);
			this._ZoomIn.MouseLeave += new System.EventHandler(this._ZoomIn_MouseLeave);
			this._ZoomIn.MouseDown += new System.Windows.Forms.MouseEventHandler(this._ZoomIn_MouseDown);
			// 
			// trackBarZoom
			// 
			this.trackBarZoom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(205)), ((System.Byte)(221)), ((System.Byte)(245)));
			this.trackBarZoom.LargeChange = 10;
			this.trackBarZoom.Location = new System.Drawing.Point(16, 48);
			this.trackBarZoom.Maximum = 100;
			this.trackBarZoom.Name = "trackBarZoom";
			this.trackBarZoom.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.trackBarZoom.Size = new System.Drawing.Size(45, 192);
			this.trackBarZoom.TabIndex = 40;
			this.trackBarZoom.TickFrequency = 10;
			this.trackBarZoom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarZoom_MouseUp);
			this.trackBarZoom.ValueChanged += new System.EventHandler(this.trackBarZoom_ValueChanged);
			this.trackBarZoom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackBarZoom_MouseDown);
			this.trackBarZoom.Scroll += new System.EventHandler(this.trackBarZoom_Scroll);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(136, 320);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(176, 12);
			this.label1.TabIndex = 38;
			this.label1.Text = "Size Search Area";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// _SearchDecrease
			// 
			this._SearchDecrease.BackColor = System.Drawing.Color.Transparent;
			this._SearchDecrease.Image = ((System.Drawing.Image)(resources.GetObject("_SearchDecrease.Image")));
			this._SearchDecrease.Location = new System.Drawing.Point(80, 288);
			this._SearchDecrease.Name = "_SearchDecrease";
			this._SearchDecrease.Size = new System.Drawing.Size(30, 30);
			this._SearchDecrease.TabIndex = 11;
			this._SearchDecrease.Click += new System.EventHandler(this._SearchDecrease_Click);
			this._SearchDecrease.MouseEnter += new System.EventHandler(this._SearchDecrease_MouseEnter);
			this._SearchDecrease.MouseLeave += new System.EventHandler(this._SearchDecrease_MouseLeave);
			// 
			// _SearchIncrease
			// 
			this._SearchIncrease.BackColor = System.Drawing.Color.Transparent;
			this._SearchIncrease.Image = ((System.Drawing.Image)(resources.GetObject("_SearchIncrease.Image")));
			this._SearchIncrease.Location = new System.Drawing.Point(320, 288);
			this._SearchIncrease.Name = "_SearchIncrease";
			this._SearchIncrease.Size = new System.Drawing.Size(30, 30);
			this._SearchIncrease.TabIndex = 13;
			this._SearchIncrease.Click += new System.EventHandler(this._SearchIncrease_Click);
			this._SearchIncrease.MouseEnter += new System.EventHandler(this._SearchIncrease_MouseEnter);
			this._SearchIncrease.MouseLeave += new System.EventHandler(this._SearchIncrease_MouseLeave);
			// 
			// _SouthEast
			// 
			this._SouthEast.BackColor = System.Drawing.Color.Transparent;
			this._SouthEast.Image = ((System.Drawing.Image)(resources.GetObject("_SouthEast.Image")));
			this._SouthEast.Location = new System.Drawing.Point(360, 272);
			this._SouthEast.Name = "_SouthEast";
			this._SouthEast.Size = new System.Drawing.Size(16, 16);
			this._SouthEast.TabIndex = 10;
			this._SouthEast.MouseUp += new System.Windows.Forms.MouseEventHandler(this._SouthEast_MouseUp);
			this._SouthEast.MouseEnter += new System.EventHandler(this._SouthEast_MouseEnter);
			this._SouthEast.KeyUp += new System.Windows.Forms.KeyEventHandler(this._SouthEast_KeyUp);
			this._SouthEast.KeyDown += new System.Windows.Forms.KeyEventHandler(this._SouthEast_KeyDown);
			this._SouthEast.MouseLeave += new System.EventHandler(this._SouthEast_MouseLeave);
			this._SouthEast.MouseDown += new System.Windows.Forms.MouseEventHandler(this._SouthEast_MouseDown);
			// 
			// _SouthWest
			// 
			this._SouthWest.BackColor = System.Drawing.Color.Transparent;
			this._SouthWest.Image = ((System.Drawing.Image)(resources.GetObject("_SouthWest.Image")));
			this._SouthWest.Location = new System.Drawing.Point(56, 272);
			this._SouthWest.Name = "_SouthWest";
			this._SouthWest.Size = new System.Drawing.Size(16, 16);
			this._SouthWest.TabIndex = 8;
			this._SouthWest.MouseUp += new System.Windows.Forms.MouseEventHandler(this._SouthWest_MouseUp);
			this._SouthWest.MouseEnter += new System.EventHandler(this._SouthWest_MouseEnter);
			this._SouthWest.KeyUp += new System.Windows.Forms.KeyEventHandler(this._SouthWest_KeyUp);
			this._SouthWest.KeyDown += new System.Windows.Forms.KeyEventHandler(this._SouthWest_KeyDown);
			this._SouthWest.MouseLeave += new System.EventHandler(this._SouthWest_MouseLeave);
			this._SouthWest.MouseDown += new System.Windows.Forms.MouseEventHandler(this._SouthWest_MouseDown);
			// 
			// _NorthWest
			// 
			this._NorthWest.BackColor = System.Drawing.Color.Transparent;
			this._NorthWest.Image = ((System.Drawing.Image)(resources.GetObject("_NorthWest.Image")));
			this._NorthWest.Location = new System.Drawing.Point(56, 8);
			this._NorthWest.Name = "_NorthWest";
			this._NorthWest.Size = new System.Drawing.Size(16, 16);
			this._NorthWest.TabIndex = 3;
			this._NorthWest.MouseUp += new System.Windows.Forms.MouseEventHandler(this._NorthWest_MouseUp);
			this._NorthWest.MouseEnter += new System.EventHandler(this._NorthWest_MouseEnter);
			this._NorthWest.KeyUp += new System.Windows.Forms.KeyEventHandler(this._NorthWest_KeyUp);
			this._NorthWest.KeyDown += new System.Windows.Forms.KeyEventHandler(this._NorthWest_KeyDown);
			this._NorthWest.MouseLeave += new System.EventHandler(this._NorthWest_MouseLeave);
			this._NorthWest.MouseDown += new System.Windows.Forms.MouseEventHandler(this._NorthWest_MouseDown);
			// 
			// _NorthEast
			// 
			this._NorthEast.BackColor = System.Drawing.Color.Transparent;
			this._NorthEast.Image = ((System.Drawing.Image)(resources.GetObject("_NorthEast.Image")));
			this._NorthEast.Location = new System.Drawing.Point(360, 8);
			this._NorthEast.Name = "_NorthEast";
			this._NorthEast.Size = new System.Drawing.Size(16, 16);
			this._NorthEast.TabIndex = 5;
			this._NorthEast.MouseUp += new System.Windows.Forms.MouseEventHandler(this._NorthEast_MouseUp);
			this._NorthEast.MouseEnter += new System.EventHandler(this._NorthEast_MouseEnter);
			this._NorthEast.KeyUp += new System.Windows.Forms.KeyEventHandler(this._NorthEast_KeyUp);
			this._NorthEast.KeyDown += new System.Windows.Forms.KeyEventHandler(this._NorthEast_KeyDown);
			this._NorthEast.MouseLeave += new System.EventHandler(this._NorthEast_MouseLeave);
			this._NorthEast.MouseDown += new System.Windows.Forms.MouseEventHandler(this._NorthEast_MouseDown);
			// 
			// _East
			// 
			this._East.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_East.BackgroundImage")));
			this._East.Image = ((System.Drawing.Image)(resources.GetObject("_East.Image")));
			this._East.Location = new System.Drawing.Point(360, 24);
			this._East.Name = "_East";
			this._East.Size = new System.Drawing.Size(16, 248);
			this._East.TabIndex = 7;
			this._East.MouseUp += new System.Windows.Forms.MouseEventHandler(this._East_MouseUp);
			this._East.MouseEnter += new System.EventHandler(this._East_MouseEnter);
			this._East.KeyUp += new System.Windows.Forms.KeyEventHandler(this._East_KeyUp);
			this._East.KeyDown += new System.Windows.Forms.KeyEventHandler(this._East_KeyDown);
			this._East.MouseLeave += new System.EventHandler(this._East_MouseLeave);
			this._East.MouseDown += new System.Windows.Forms.MouseEventHandler(this._East_MouseDown);
			// 
			// _South
			// 
			this._South.BackColor = System.Drawing.Color.Gainsboro;
			this._South.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_South.BackgroundImage")));
			this._South.Image = ((System.Drawing.Image)(resources.GetObject("_South.Image")));
			this._South.Location = new System.Drawing.Point(72, 272);
			this._South.Name = "_South";
			this._South.Size = new System.Drawing.Size(288, 16);
			this._South.TabIndex = 9;
			this._South.MouseUp += new System.Windows.Forms.MouseEventHandler(this._South_MouseUp);
			this._South.MouseEnter += new System.EventHandler(this._South_MouseEnter);
			this._South.KeyUp += new System.Windows.Forms.KeyEventHandler(this._South_KeyUp);
			this._South.KeyDown += new System.Windows.Forms.KeyEventHandler(this._South_KeyDown);
			this._South.MouseLeave += new System.EventHandler(this._South_MouseLeave);
			this._South.MouseDown += new System.Windows.Forms.MouseEventHandler(this._South_MouseDown);
			// 
			// _North
			// 
			this._North.BackColor = System.Drawing.Color.Gainsboro;
			this._North.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_North.BackgroundImage")));
			this._North.Image = ((System.Drawing.Image)(resources.GetObject("_North.Image")));
			this._North.Location = new System.Drawing.Point(72, 8);
			this._North.Name = "_North";
			this._North.Size = new System.Drawing.Size(288, 16);
			this._North.TabIndex = 4;
			this._North.MouseUp += new System.Windows.Forms.MouseEventHandler(this._North_MouseUp);
			this._North.MouseEnter += new System.EventHandler(this._North_MouseEnter);
			this._North.KeyUp += new System.Windows.Forms.KeyEventHandler(this._North_KeyUp);
			this._North.KeyDown += new System.Windows.Forms.KeyEventHandler(this._North_KeyDown);
			this._North.MouseLeave += new System.EventHandler(this._North_MouseLeave);
			this._North.MouseDown += new System.Windows.Forms.MouseEventHandler(this._North_MouseDown);
			// 
			// trackBarSearch
			// 
			this.trackBarSearch.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(205)), ((System.Byte)(221)), ((System.Byte)(245)));
			this.trackBarSearch.LargeChange = 1;
			this.trackBarSearch.Location = new System.Drawing.Point(104, 288);
			this.trackBarSearch.Name = "trackBarSearch";
			this.trackBarSearch.Size = new System.Drawing.Size(216, 45);
			this.trackBarSearch.TabIndex = 12;
			this.trackBarSearch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarSearch_MouseUp);
			this.trackBarSearch.ValueChanged += new System.EventHandler(this.trackBarSearch_ValueChanged);
			this.trackBarSearch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackBarSearch_MouseDown);
			this.trackBarSearch.Scroll += new System.EventHandler(this.trackBarSearch_Scroll);
			// 
			// SearchPlace
			// 
			this.Controls.Add(this.panel1);
			this.Name = "SearchPlace";
			this.Size = new System.Drawing.Size(568, 338);
			this.Load += new System.EventHandler(this.SearchPlace_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axMAP_WRAP2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axMAP_WRAP1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarZoom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSearch)).EndInit();
			this.ResumeLayout(false);

		}
        #endregion 

        // respond to user button presses in main view
        // PanZoom
        private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }

        /// <summary>
        /// Each pan area sends PanZoom with 1 on mouse down and with 0 for the same area on mouse
        /// up, so the map gets a press/release pair per area. The enter and leave handlers next to
        /// them are empty.
        /// </summary>
        private void _NorthWest_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.PanZoom( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_NW);
        }

        /// <summary>
        /// Empty; kept as a target for the designer's event wiring.
        /// </summary>
        private void _NorthWest_MouseEnter(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _NorthWest_MouseLeave(
                object sender, 
                System.EventArgs e)
        {
        }

        private void _NorthWest_MouseUp(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            // Release half of the NW pair begun in _NorthWest_MouseDown.
            axMAP_WRAP1.PanZoom( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_NW);
        }

        private void _North_MouseDown(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            // Same press/release pattern as NW, for the N area.
            axMAP_WRAP1.PanZoom( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_N);
        }

        private void _North_MouseUp(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.PanZoom( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_N);
        }

        private void _North_MouseEnter(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _North_MouseLeave(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _NorthEast_MouseDown(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            // Press for the NE area; the matching release is in _NorthEast_MouseUp.
            axMAP_WRAP1.PanZoom( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_NE);
        }

        private void _NorthEast_MouseEnter(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _NorthEast_MouseLeave(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _NorthEast_MouseUp(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.PanZoom( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_NE);
        }

        private void _West_MouseDown(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            // Press for the W area; the matching release is in _West_MouseUp.
            axMAP_WRAP1.PanZoom( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_W);
        }

        private void _West_MouseEnter(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _West_MouseLeave(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _West_MouseUp(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.PanZoom( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_W);
        }

        private void _East_MouseDown(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            // Press for the E area; the matching release is in _East_MouseUp.
            axMAP_WRAP1.PanZoom( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_E);
        }

        private void _East_MouseEnter(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _East_MouseLeave(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _East_MouseUp(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.PanZoom( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_E);
        }

        private void _SouthWest_MouseDown(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            // Press for the SW area; the matching release is in _SouthWest_MouseUp.
            axMAP_WRAP1.PanZoom( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_SW);
        }

        private void _SouthWest_MouseEnter(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _SouthWest_MouseLeave(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _SouthWest_MouseUp(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.PanZoom( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_SW);
        }

        private void _South_MouseDown(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            // Press for the S area; the matching release is in _South_MouseUp.
            axMAP_WRAP1.PanZoom( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_S);
        }

        private void _South_MouseEnter(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _South_MouseLeave(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _South_MouseUp(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.PanZoom( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_S);
        }

        private void _SouthEast_MouseDown(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            // Press for the SE area; the matching release is in _SouthEast_MouseUp.
            axMAP_WRAP1.PanZoom( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_SE);
        }

        private void _SouthEast_MouseEnter(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _SouthEast_MouseLeave(
            object sender, 
            System.EventArgs e)
        {
        }

        private void _SouthEast_MouseUp(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.PanZoom( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_SE);
        }

        /// <summary>
        /// Keeps the map's search half width equal to the slider value, e.g. value 7 sets 7. It
        /// also disables the shrink label at Minimum and the grow label at Maximum. It runs for
        /// drags, keyboard moves, the two labels' clicks and code assignments, and only when the
        /// value actually changes.
        /// </summary>
        private void trackBarSearch_ValueChanged(
            object sender, 
            System.EventArgs e)
        {
            axMAP_WRAP1.SearchHalfWidth = ( uint)trackBarSearch.Value;
			if ( trackBarSearch.Value == trackBarSearch.Minimum)
			{
				_SearchDecrease.Enabled = false;
			}
			else
			{
				_SearchDecrease.Enabled = true;
			}

			if ( trackBarSearch.Value == trackBarSearch.Maximum)
			{
				_SearchIncrease.Enabled = false;
			}
			else
			{
				_SearchIncrease.Enabled = true;
			}
        }

        private void _SearchDecrease_Click(
            object sender, 
            System.EventArgs e)
        {
            // Steps by SmallChange (1 by default) and clamps to Minimum, since TrackBar.Value
            // throws ArgumentOutOfRangeException outside its range. At 0 the result is -1, clamped
            // to 0; assigning the same value raises no ValueChanged.
            int val = trackBarSearch.Value - trackBarSearch.SmallChange;
            val = ( val < trackBarSearch.Minimum) ? trackBarSearch.Minimum : val;
            trackBarSearch.Value = val;
        }

        private void _SearchIncrease_Click(
            object sender, 
            System.EventArgs e)
        {
            // Mirror of the decrease step, clamped to Maximum: at 10 with Maximum 10, 11 becomes
            // 10.
            int val = trackBarSearch.Value + trackBarSearch.SmallChange;
            val = ( val > trackBarSearch.Maximum) ? trackBarSearch.Maximum : val;
            trackBarSearch.Value = val;
        }

        private void _NorthWest_KeyDown(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }           
            // Tab and the arrow keys are left unhandled so they keep moving focus between
            // controls. Any other key acts as a press on this area and is marked handled. Keyboard
            // auto-repeat raises KeyDown again while a key is held, so the press may be sent more
            // than once before the single release from KeyUp.
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                axMAP_WRAP1.PanZoom ( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_NW);
                e.Handled = true;
            }
        }

        private void _NorthWest_KeyUp(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            // Same key filter as KeyDown, sending the release (0) so a key press and release
            // mirror a mouse press and release.
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                axMAP_WRAP1.PanZoom ( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_NW);
                e.Handled = true;
            }
        }

        private void _North_KeyDown(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard press for the N area, filtered like the NW handler.
                axMAP_WRAP1.PanZoom ( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_N);
                e.Handled = true;
            }
        }

        private void _North_KeyUp(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard release for the N area.
                axMAP_WRAP1.PanZoom ( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_N);
                e.Handled = true;
            }
        }

        private void _NorthEast_KeyDown(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard press for the NE area.
                axMAP_WRAP1.PanZoom ( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_NE);
                e.Handled = true;
            }
        }

        private void _NorthEast_KeyUp(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard release for the NE area.
                axMAP_WRAP1.PanZoom ( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_NE);
                e.Handled = true;
            }
        }

        private void _West_KeyDown(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard press for the W area.
                axMAP_WRAP1.PanZoom ( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_W);
                e.Handled = true;
            }
        }

        private void _East_KeyDown(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard press for the E area.
                axMAP_WRAP1.PanZoom ( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_E);
                e.Handled = true;
            }
        }

        private void _East_KeyUp(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard release for the E area.
                axMAP_WRAP1.PanZoom ( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_E);
                e.Handled = true;
            }
        }

        private void _West_KeyUp(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard release for the W area.
                axMAP_WRAP1.PanZoom ( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_W);
                e.Handled = true;
            }
        }

        private void _SouthWest_KeyDown(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }

            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard press for the SW area.
                axMAP_WRAP1.PanZoom ( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_SW);
                e.Handled = true;
            }
        }

        private void _SouthWest_KeyUp(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard release for the SW area.
                axMAP_WRAP1.PanZoom ( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_SW);
                e.Handled = true;
            }
        }

        private void _South_KeyDown(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard press for the S area.
                axMAP_WRAP1.PanZoom ( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_S);
                e.Handled = true;
            }
        }

        private void _South_KeyUp(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard release for the S area.
                axMAP_WRAP1.PanZoom ( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_S);
                e.Handled = true;
            }
        }

        private void _SouthEast_KeyDown(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard press for the SE area.
                axMAP_WRAP1.PanZoom ( 1, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_SE);
                e.Handled = true;
            }
        }

        private void _SouthEast_KeyUp(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // if pressed key is ALT+F4 then return so form can handle it
            // we have to test for that here so these controls are NOT
            // subclassed for this behavior.
            if ( e.KeyCode == Keys.F4 && e.Alt)
            {
                return;
            }
            if ( ( e.KeyCode != Keys.Tab)   &&  ( e.KeyCode != Keys.Left) 
                &&  ( e.KeyCode != Keys.Right)  &&  ( e.KeyCode != Keys.Up) 
                &&  ( e.KeyCode != Keys.Down))
            {
                // Keyboard release for the SE area.
                axMAP_WRAP1.PanZoom ( 0, ( uint)AboutBox1._HOTSPOT_AREA_E.HA_SE);
                e.Handled = true;
            }
        }

        private void trackBarSearch_Scroll(object sender, System.EventArgs e)
        {
        }

        private void trackBarSearch_MouseDown(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            // Mousing is 1 for the whole time a mouse button is down on the slider and goes back
            // to 0 on release; the zoom slider uses the same pair.
            axMAP_WRAP1.Mousing = 1;
        }

        private void trackBarSearch_MouseUp(
            object sender, 
            System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.Mousing = 0;
        }

        private void axMAP_WRAP1_Main_Updated(object sender, System.EventArgs e)
        {
            // Maps the map's zoom back onto the slider, e.g. Zoom 0.37 times Maximum 100 gives 37
            // after truncation. A zoom above 1 or below 0 would give a value outside 0..100, and
            // TrackBar.Value throws for that. Assigning Value raises ValueChanged, which updates
            // the zoom buttons, but not Scroll, so this does not write Zoom back.
            trackBarZoom.Value = ( int)( axMAP_WRAP1.Zoom * trackBarZoom.Maximum);
            ulong res = ( ulong)axMAP_WRAP1.GetGPSLocation();

            // Moves the locator to the main map's current location.
            axMAP_WRAP2.SetGPSLocation( res);
        }

        private void axMAP_WRAP2_Locator_Updated(object sender, System.EventArgs e)
        {
            // Reverse direction: a change on the locator moves the main map to the locator's
            // location.
            ulong ul = ( ulong)axMAP_WRAP2.GetGPSLocation();
            axMAP_WRAP1.SetGPSLocation( ul);

        }

        private void _ZoomOut_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Zoom labels use the same press/release pattern as the pan buttons, with the HA_Zm
            // and HA_Zp areas.
            axMAP_WRAP1.PanZoom( 1,( uint)AboutBox1._HOTSPOT_AREA_E.HA_Zm);
        }

        private void _ZoomOut_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.PanZoom( 0,( uint)AboutBox1._HOTSPOT_AREA_E.HA_Zm);
        }

        private void _ZoomIn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.PanZoom( 1,( uint)AboutBox1._HOTSPOT_AREA_E.HA_Zp);
        }

        private void _ZoomIn_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.PanZoom( 0,( uint)AboutBox1._HOTSPOT_AREA_E.HA_Zp);
        }

        /// <summary>
        /// Keeps the zoom labels in step with the slider: zoom out is disabled at Minimum (0), zoom
        /// in at Maximum (100). This runs for drags and for the value set in
        /// axMAP_WRAP1_Main_Updated.
        /// </summary>
        private void trackBarZoom_ValueChanged(object sender, System.EventArgs e)
        {
            if ( trackBarZoom.Value == trackBarZoom.Minimum)
            {
				_ZoomOut.Enabled = false;
            }
            else
            {
				_ZoomOut.Enabled = true;
            }

            if ( trackBarZoom.Value == trackBarZoom.Maximum)
            {
				_ZoomIn.Enabled = false;
            }
            else
            {
				_ZoomIn.Enabled = true;
            }

        }

        private void trackBarZoom_Scroll(object sender, System.EventArgs e)
        {
            // Reads the live mouse buttons, so a keyboard move of the slider sends Mousing 0 and a
            // drag sends 1.
            axMAP_WRAP1.Mousing = Control.MouseButtons != MouseButtons.None ? 1 : 0;
            // Inverse of the mapping in axMAP_WRAP1_Main_Updated: (value - Minimum) / (Maximum -
            // Minimum), e.g. 37 / 100 = 0.37. Mousing is raised first, while a mouse button is
            // down, so the map knows the change comes from a drag.
            axMAP_WRAP1.Zoom = ( double)( trackBarZoom.Value - trackBarZoom.Minimum) / ( double)( trackBarZoom.Maximum - trackBarZoom.Minimum);
        }

        private void trackBarZoom_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.Mousing = 1;
        }

        private void trackBarZoom_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            axMAP_WRAP1.Mousing = 0;
        }

		private void _customClose_clicked(object sender, System.EventArgs e)
		{
            // Saves the map state before asking the controller to close, so the state is written
            // while the map control is still there.
            axMAP_WRAP1.SaveState();
            _UICtrl.Close();
		}

		private void _customClose_MouseEnter(object sender, System.EventArgs e)
		{
			_customClose.ButtonLeftImage = _ArrayCloseBMP[1];
		}

		private void _customClose_MouseLeave(object sender, System.EventArgs e)
		{
			_customClose.ButtonLeftImage = _ArrayCloseBMP[0];
		}
		
		private void _customSearch_clicked(object sender, System.EventArgs e)
		{
			// Scales each bound by 3,600,000 and truncates toward zero: 1.5 gives 5,400,000.
			// Bounds with a magnitude under about 596.5 fit in an int.
			int latMin      = ( int)( axMAP_WRAP1.LatMin * 3600.0 * 1000.0);
			int latMax      = ( int)( axMAP_WRAP1.LatMax * 3600.0 * 1000.0);
			int longEast    = ( int)( axMAP_WRAP1.LonEast * 3600.0 * 1000.0);
			int longWest    = ( int)( axMAP_WRAP1.LonWest * 3600.0 * 1000.0);

			// Passes two corner points (min latitude with east longitude, max latitude with west
			// longitude) and the current map location to the controller.
			_UICtrl.PlaceSearch(
                new GPSPoint( latMin, longEast), 
                new GPSPoint( latMax, longWest),
                new GPSPoint( ( ulong)axMAP_WRAP1.GetGPSLocation()));

			// The flag is set after PlaceSearch returns, and the Clear button is then redrawn as
			// live.
			_UICtrl._bSearchActive = true;
			DrawControlImages();
		}

		private void _customSearch_MouseEnter(object sender, System.EventArgs e)
		{
			_customSearch.ButtonLeftImage = _ArraySearchBMP[1];
		}

		private void _customSearch_MouseLeave(object sender, System.EventArgs e)
		{
			_customSearch.ButtonLeftImage = _ArraySearchBMP[0];
		}

		private void _customClearSearch_clicked(object sender, System.EventArgs e)
		{
			// Clear acts only while a search is active, so repeated clicks do nothing. The flag is
			// reset before ClearPlaceSearch runs and the button is greyed after it.
			if(_UICtrl._bSearchActive)
			{
				_UICtrl._bSearchActive = false;
				_UICtrl.ClearPlaceSearch();
				DrawControlImages();
			}
		}

		private void _customClearSearch_MouseEnter(object sender, System.EventArgs e)
		{
			// With no active search the greyed image stays in place and only the text color is
			// set.
			if(_UICtrl._bSearchActive)
			{
				_customClearSearch.ButtonLeftImage = _ArrayClearSearchBMP[1];
				_customClearSearch.ForeColor = System.Drawing.Color.Black;
			}
			else
			{
				_customClearSearch.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			}
		}

		private void _customClearSearch_MouseLeave(object sender, System.EventArgs e)
		{
			// Puts back the resting image that matches the flag: index 0 while a search is active,
			// the greyed index 2 otherwise.
			if(_UICtrl._bSearchActive)
			{
				_customClearSearch.ButtonLeftImage = _ArrayClearSearchBMP[0];
				_customClearSearch.ForeColor = System.Drawing.Color.Black;
			}
			else
			{
				_customClearSearch.ButtonLeftImage = _ArrayClearSearchBMP[2];
				_customClearSearch.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			}
		}

		private void _ZoomIn_MouseEnter(object sender, System.EventArgs e)
		{
			// The image swaps only while the label is enabled; a disabled label keeps its current
			// image.
			if(_ZoomIn.Enabled)
				_ZoomIn.Image = _ArrayZoomInBMP[1];
		}

		private void _ZoomIn_MouseLeave(object sender, System.EventArgs e)
		{
			if(_ZoomIn.Enabled)
				_ZoomIn.Image = _ArrayZoomInBMP[0];
		}

		private void _ZoomOut_MouseEnter(object sender, System.EventArgs e)
		{
			if(_ZoomOut.Enabled)
				_ZoomOut.Image=_ArrayZoomOutBMP[1];
		}

		private void _ZoomOut_MouseLeave(object sender, System.EventArgs e)
		{
			if(_ZoomOut.Enabled)
				_ZoomOut.Image=_ArrayZoomOutBMP[0];
		}

		private void _SearchDecrease_MouseEnter(object sender, System.EventArgs e)
		{
			if(_SearchDecrease.Enabled)
				_SearchDecrease.Image = _ArraySearchInBMP[1];
		}

		private void _SearchDecrease_MouseLeave(object sender, System.EventArgs e)
		{
			if(_SearchDecrease.Enabled)
				_SearchDecrease.Image = _ArraySearchInBMP[0];
		}

		private void _SearchIncrease_MouseEnter(object sender, System.EventArgs e)
		{
			if(_SearchIncrease.Enabled)
				_SearchIncrease.Image = _ArraySearchOutBMP[1];
		}

		private void _SearchIncrease_MouseLeave(object sender, System.EventArgs e)
		{
			if(_SearchIncrease.Enabled)
				_SearchIncrease.Image = _ArraySearchOutBMP[0];
		}

        /// <summary>
        /// Empty handler wired to the step label's Click event.
        /// </summary>
        private void label3_Click(object sender, System.EventArgs e)
        {
        
        }

        /// <summary>
        /// Runs once when the control is first loaded, after the constructor has built the map
        /// controls and sliders.
        /// </summary>
        private void SearchPlace_Load(object sender, System.EventArgs e)
        {
            // add gps addends
            AddSpots();
        }
    }
}
