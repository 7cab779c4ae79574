/*
 * Lets the user pan and zoom a main map, with a small locator map kept in step, and apply the
 * centred GPS location to the assets currently selected in the ByPlaceUICtrl it is given. Eight
 * edge buttons and two zoom labels start a continuous pan or zoom on mouse or key down, and stop
 * it on the matching up. The vertical track bar both drives the main map's zoom and follows it. On
 * load, a spot is drawn for each registered GPS source. Assign confirms, stores and marks the
 * point, then disables itself once the controller reports its selections cleared.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.UIControl;

namespace IXVEVO.CUE.TALSALIA
{
	public class AssignPlace : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Value in the controller's AllGPSSources array that marks a slot with no registered
		/// source; AddSpots skips such slots but still advances its index past them.
		/// </summary>
		public const int IMS_NONE = 0;
		/// <summary>
		/// The first PanZoom argument is the action (START or STOP) and the second is a direction
		/// or zoom code. Every handler below sends START on press and STOP with the same second
		/// argument on release.
		/// </summary>
		private const uint PANZOOM_STOP = 0;
		private const uint PANZOOM_START = 1;
		private const uint PANZOOM_ZOOMIN = 3;
		private const uint PANZOOM_ZOOMOUT = 4;
		private const uint PANZOOM_WEST = 5;
		private const uint PANZOOM_EAST = 6;
		private const uint PANZOOM_NORTH = 7;
		private const uint PANZOOM_SOUTH = 8;
		private const uint PANZOOM_NORTHWEST = 9;
		private const uint PANZOOM_NORTHEAST = 10;
		private const uint PANZOOM_SOUTHWEST = 11;
		private const uint PANZOOM_SOUTHEAST = 12;
		/// <summary>
		/// Spot kind passed to AddSpot, both for points already registered at load time and for a
		/// point the user has just assigned.
		/// </summary>
		private const uint SPOT_ASSIGNED = 1;
		ByPlaceUICtrl	_UICtrl;
		/// <summary>
		/// Index 0 is the normal image, 1 the hover image and 2 the greyed image that DisableAssign
		/// switches to.
		/// </summary>
		Bitmap[]		_ApplyBMP;
		/// <summary>
		/// For each of these arrays, index 0 is the normal image and index 1 the hover image used
		/// by the MouseEnter and MouseLeave handlers.
		/// </summary>
		Bitmap[]		_ArrayCloseBMP;
		Bitmap[]		_ArrayZoomInBMP;
		Bitmap[]		_ArrayZoomOutBMP;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button _North;
		private System.Windows.Forms.Button _South;
		private System.Windows.Forms.Button _West;
		private System.Windows.Forms.Button _East;
		private System.Windows.Forms.Button _NorthEast;
		private System.Windows.Forms.Button _NorthWest;
		private System.Windows.Forms.Button _SouthWest;
		private System.Windows.Forms.Button _SouthEast;
		private System.Windows.Forms.Label _SelectLabel;
		private System.Windows.Forms.ToolTip _tTipNavNW;
		private System.Windows.Forms.ToolTip _tTipNavN;
		private System.Windows.Forms.ToolTip _tTipNavNE;
		private System.Windows.Forms.ToolTip _tTipNavE;
		private System.Windows.Forms.ToolTip _tTipNavSE;
		private System.Windows.Forms.ToolTip _tTipNavS;
		private System.Windows.Forms.ToolTip _tTipNavSW;
		private System.Windows.Forms.ToolTip _tTipNavW;
		private System.Windows.Forms.ToolTip _tTipZoom;
		private System.Windows.Forms.ToolTip _tTipPanel;
		private System.Windows.Forms.ToolTip _tTipMap;
		private System.Windows.Forms.ToolTip _tTipLocator;
		public  System.Windows.Forms.Label _ZoomOut;
		public  System.Windows.Forms.Label _ZoomIn;
		public System.Windows.Forms.TrackBar trackBarZoom;
		/// <summary>
		/// axMAP_WRAP1 is the main map that all pan, zoom and assign calls target; axMAP_WRAP2 is
		/// the locator. Their update events copy the GPS location from one map to the other.
		/// </summary>
		public AxMAP_WRAPLib.AxMAP_WRAP axMAP_WRAP1;
		public AxMAP_WRAPLib.AxMAP_WRAP axMAP_WRAP2;
		private System.Windows.Forms.Label label2;
		private CustomButton	_customClose;
		private CustomButton	_customAssign;
		/// <summary>
		/// Once DisableAssign sets this, nothing in this class clears it. Clicks then show a
		/// message, and the hover handlers stop swapping images.
		/// </summary>
		bool				_bDisableAssign = false;
		private System.Windows.Forms.Label _steplabel;

		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The controller supplies resource strings, asset selection and closing; it must not be
		/// null, because InitializeControls already calls into it.
		/// </summary>
		public AssignPlace(ByPlaceUICtrl uiCtrl)
		{
			// この呼び出しは、Windows.Forms フォーム デザイナで必要です。
			InitializeComponent();
			_UICtrl = uiCtrl;
			// Must follow InitializeComponent, because the custom buttons are placed using
			// panel1.Width and added to panel1. It must also follow the _UICtrl assignment,
			// because their captions come from the controller.
			InitializeControls();
			ShowMapUI();
			// Must follow InitializeControls, because it sets the tooltip of _customAssign, which
			// that method creates.
			LoadControlStrings();
			// ValueChanged fires only when the value actually changes, so the starting enablement
			// of the zoom labels is set here. With the designer range 0 to 100 and a value still
			// at its default of 0, _ZoomOut starts disabled and _ZoomIn enabled.
			if (trackBarZoom.Minimum == trackBarZoom.Value) {
				_ZoomOut.Enabled = false;
			}
			if (trackBarZoom.Maximum == trackBarZoom.Value) {
				_ZoomIn.Enabled = false;
			}
		}


		/// <summary>
		/// Loads the button bitmaps from a res folder resolved against the current directory. The
		/// Bitmap constructor throws if a file is missing, so the control cannot be built without
		/// them. It then creates the two bottom-right custom buttons.
		/// </summary>
		private void InitializeControls()
		{
			_ApplyBMP = new Bitmap[3];
			_ApplyBMP[0] = new Bitmap(".\\res\\" + "button_28_apply" + ".png");
			_ApplyBMP[1] = new Bitmap(".\\res\\" + "button_28_apply_roll" + ".png");
			_ApplyBMP[2] = new Bitmap(".\\res\\" + "button_28_apply_grey" + ".png");
			_ArrayCloseBMP = new Bitmap[2];
			_ArrayCloseBMP[0] = new Bitmap(".\\res\\" + "button_28_close" + ".png");
			_ArrayCloseBMP[1] = new Bitmap(".\\res\\" + "button_28_close_roll2" + ".png");
			_ArrayZoomInBMP = new Bitmap[2];
			_ArrayZoomInBMP[0] = new Bitmap(".\\res\\" + "mk-sliderZoomIn-f3_RL_30" + ".png");
			_ArrayZoomInBMP[1] = new Bitmap(".\\res\\" + "mk-sliderZoomIn_RL_30_roll" + ".png");
			_ArrayZoomOutBMP = new Bitmap[2];
			_ArrayZoomOutBMP[0] = new Bitmap(".\\res\\" + "mk-sliderZoomOut-f3_RL_30" + ".png");
			_ArrayZoomOutBMP[1] = new Bitmap(".\\res\\" + "mk-sliderZoomOut_RL_30_roll" + ".png");

			// Close Button
			this._customClose = new CustomButton();
			// 
			// customButton2
			// 
			this._customClose.BackColor = System.Drawing.Color.Black;
			this._customClose.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._customClose.Name = "customButton2";

			this._customClose.ButtonMouseEnter  += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseEnterHandler(this._customClose_MouseEnter);
			this._customClose.ButtonClicked += new ButtonClickedHandler(_customClose_clicked);
			this._customClose.ButtonMouseLeave  += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseLeaveHandler(this._customClose_MouseLeave);
			this._customClose.Position();
			// InitializeControl takes the left image, the centre and right images, and the
			// caption. The left image is the one the hover handlers later replace.
			this._customClose.InitializeControl(new Bitmap(".\\res\\" + "button_28_close" + ".png"), new Bitmap(".\\res\\" + "Button_28_center" + ".png"),
				new Bitmap(".\\res\\" + "button_28_right" + ".png"), this._UICtrl.LoadResourceString("BP.CloseBtn"));
			this._customClose.ForeColor = Color.Black;
			this._customClose.BackColor = System.Drawing.Color.FromArgb(205, 221, 245);
			this._customClose.Visible = true;

			// Assign Button
			this._customAssign = new CustomButton();
			this._customAssign.BackColor = System.Drawing.Color.Black;
			this._customAssign.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._customAssign.Location = new System.Drawing.Point(416, 290);
			this._customAssign.Name = "_customAssign";
			this._customAssign.Size = new System.Drawing.Size(240, 88);
			this._customAssign.TabIndex = 2;

			this._customAssign.ButtonMouseEnter  += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseEnterHandler(this._customAssign_MouseEnter);
			this._customAssign.ButtonClicked += new ButtonClickedHandler(_customAssign_clicked);
			this._customAssign.ButtonMouseLeave  += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseLeaveHandler(this._customAssign_MouseLeave);
			this._customAssign.InitializeControl(this._ApplyBMP[0], new Bitmap(".\\res\\" + "Button_28_center" + ".png"), new Bitmap(".\\res\\" + "button_28_right" + ".png"), 
				this._UICtrl.LoadResourceString("BP.AssignBtn"));
			this._customAssign.Position();
			this._customAssign.ForeColor = Color.Black;
			this._customAssign.BackColor = System.Drawing.Color.FromArgb(205, 221, 245);
			this._customAssign.Visible = true;
			// Force equal widths to the two buttons at bottom right.
			if (this._customClose.ButtonWidth > this._customAssign.ButtonWidth) {
				this._customAssign.ButtonWidth = this._customClose.ButtonWidth;
			} else {
				this._customClose.ButtonWidth = this._customAssign.ButtonWidth;
			}

			// Position the two buttons.
			this._customClose.Location  = new System.Drawing.Point(this.panel1.Width - this._customClose.Width - 8, 290);
			// Close sits 8 px from the panel's right edge, and Assign sits left of it with a 16 px
			// gap. With a 568 px panel and both widths 110, Close goes to x=450 and Assign to
			// x=324, so Assign ends at 434.
			this._customAssign.Location = new System.Drawing.Point(this.panel1.Width - this._customAssign.Width - this._customClose.Width - 24, 290);

			// The buttons are added to panel1 rather than to this control, so they share the
			// panel's background and layout.
			this.panel1.Controls.Add(this._customAssign);
			this.panel1.Controls.Add(this._customClose);
		}

		/// <summary>
		/// The main map's location as a single packed ulong. This is the same value the GPSPoint
		/// constructor accepts in _customAssign_clicked.
		/// </summary>
		public ulong GPSLocation 
		{
			get {
				return (ulong) axMAP_WRAP1.GetGPSLocation();
			}
			set {
				axMAP_WRAP1.SetGPSLocation(value);
			}
		}

		/// <summary>
		/// Only the main map is asked to persist its state; the locator is not. The owner is
		/// expected to call this before the control goes away.
		/// </summary>
		public void OnClosing()
		{
			axMAP_WRAP1.SaveState();
		}

		/// <summary>
		/// Show the UI of the maps
		/// </summary>
		public void ShowMapUI()
		{
			// Each map gets its own style value; the numbers are passed to the map control as
			// given.
			axMAP_WRAP1.Style = 45;
			axMAP_WRAP2.Style = 7;
		}

		/// <summary>
		/// registered and gps are parallel arrays read by the same index. idx advances for every
		/// entry, including IMS_NONE ones, so the two stay aligned. For example, sources {3, 0, 5}
		/// add spots for gps[0] and gps[2] only. If gps is null, no spot is added and the map is
		/// not refreshed.
		/// </summary>
		private void AddSpots()
		{
			short[] registered = _UICtrl.AllGPSSources;
			GPSPoint[] gps = _UICtrl.AllGPSPoints;
			if (gps != null) {
				int idx = 0;
				foreach (int regVal in registered) {
					if (regVal != IMS_NONE) {
						axMAP_WRAP1.AddSpot(SPOT_ASSIGNED, gps[idx].RawValue);
					}
					idx++;
				}
				// A single refresh after all spots are added, rather than one per spot.
				axMAP_WRAP1.Refresh();
			}

		}

		/// <summary>
		/// Fills the labels and tooltips from the controller's resource strings. The tooltips are
		/// created here, so the designer code has none.
		/// </summary>
		public void LoadControlStrings()
		{
			// Load all the labels in the various languages.
			label2.Text = _UICtrl.LoadResourceString("BP.Zoom", "Zoom");
			// The instruction label is built from four strings, each followed by a newline, so its
			// text ends with a trailing line break.
			_steplabel.Text = _UICtrl.LoadResourceString("BP.Assign1") + Environment.NewLine;
			_steplabel.Text += _UICtrl.LoadResourceString("BP.Assign2a") + Environment.NewLine;
			_steplabel.Text += _UICtrl.LoadResourceString("BP.Assign3") + Environment.NewLine;
			_steplabel.Text += _UICtrl.LoadResourceString("BP.Assign4a") + Environment.NewLine;

			// established tooltips
			this._tTipMap = new ToolTip();
			this._tTipLocator = new ToolTip();
			this._tTipMap.SetToolTip(this.axMAP_WRAP1,     _UICtrl.LoadResourceString("BP.AssignMapWT"));
			this._tTipLocator.SetToolTip(this.axMAP_WRAP2, _UICtrl.LoadResourceString("BP.LocatorWT"));

			this._SelectLabel.Text = _UICtrl.LoadResourceString("BP.AssignPanelText");
			// All eight navigation buttons show the same tooltip text, each through its own
			// ToolTip object.
			this._tTipNavNW = new ToolTip();
			this._tTipNavNW.SetToolTip(this._NorthWest, _UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			this._tTipNavN  = new ToolTip();
			this._tTipNavN.SetToolTip(this._North,      _UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			this._tTipNavNE = new ToolTip();
			this._tTipNavNE.SetToolTip(this._NorthEast, _UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			this._tTipNavE  = new ToolTip();
			this._tTipNavE.SetToolTip(this._East,       _UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			this._tTipNavSE = new ToolTip();
			this._tTipNavSE.SetToolTip(this._SouthEast, _UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			this._tTipNavS  = new ToolTip();
			this._tTipNavS.SetToolTip(this._South,      _UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			this._tTipNavSW = new ToolTip();
			this._tTipNavSW.SetToolTip(this._SouthWest, _UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			this._tTipNavW  = new ToolTip();
			this._tTipNavW.SetToolTip(this._West,       _UICtrl.LoadResourceString("BP.SearchNavCtrlWT"));
			this._tTipZoom  = new ToolTip();
			this._tTipZoom.SetToolTip(this.trackBarZoom,_UICtrl.LoadResourceString("BP.ZoomWT"));
			// The assign button is a CustomButton, so its tip goes through its ButtonTooltip
			// property rather than a ToolTip.
			this._customAssign.ButtonTooltip=           _UICtrl.LoadResourceString("BP.AssignBtnWT");
			this._tTipPanel=new ToolTip();
			// This tooltip is set on the controller's _Panel, a control that belongs to the
			// controller rather than to this one.
			this._tTipPanel.SetToolTip(this._UICtrl._Panel, _UICtrl.LoadResourceString("BP.AssignPanelWT"));
		}

		/// <summary>
		/// Greys the assign button's image and text and sets the flag. The flag is what stops the
		/// hover handlers from restoring the coloured image afterwards.
		/// </summary>
		private void DisableAssign()
		{
			_customAssign.ButtonLeftImage = this._ApplyBMP[2];
			this._customAssign.ForeColor=System.Drawing.SystemColors.ControlDarkDark;
			this._bDisableAssign = true;
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AssignPlace));
			this.panel1 = new System.Windows.Forms.Panel();
			this._ZoomOut = new System.Windows.Forms.Label();
			this._steplabel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.axMAP_WRAP2 = new AxMAP_WRAPLib.AxMAP_WRAP();
			this.axMAP_WRAP1 = new AxMAP_WRAPLib.AxMAP_WRAP();
			this._SelectLabel = new System.Windows.Forms.Label();
			this._SouthEast = new System.Windows.Forms.Button();
			this._SouthWest = new System.Windows.Forms.Button();
			this._NorthWest = new System.Windows.Forms.Button();
			this._NorthEast = new System.Windows.Forms.Button();
			this._East = new System.Windows.Forms.Button();
			this._West = new System.Windows.Forms.Button();
			this._North = new System.Windows.Forms.Button();
			this._South = new System.Windows.Forms.Button();
			this.trackBarZoom = new System.Windows.Forms.TrackBar();
			this._ZoomIn = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axMAP_WRAP2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axMAP_WRAP1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarZoom)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this._ZoomOut);
			this.panel1.Controls.Add(this._steplabel);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.axMAP_WRAP2);
			this.panel1.Controls.Add(this.axMAP_WRAP1);
			this.panel1.Controls.Add(this._SelectLabel);
			this.panel1.Controls.Add(this._SouthEast);
			this.panel1.Controls.Add(this._SouthWest);
			this.panel1.Controls.Add(this._NorthWest);
			this.panel1.Controls.Add(this._NorthEast);
			this.panel1.Controls.Add(this._East);
			this.panel1.Controls.Add(this._West);
			this.panel1.Controls.Add(this._North);
			this.panel1.Controls.Add(this._South);
			this.panel1.Controls.Add(this.trackBarZoom);
			this.panel1.Controls.Add(this._ZoomIn);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(568, 338);
			this.panel1.TabIndex = 1;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// _ZoomOut
			// 
			this._ZoomOut.BackColor = System.Drawing.Color.Transparent;
			this._ZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("_ZoomOut.Image")));
			this._ZoomOut.Location = new System.Drawing.Point(16, 184);
			this._ZoomOut.Name = "_ZoomOut";
			this._ZoomOut.Size = new System.Drawing.Size(30, 30);
			this._ZoomOut.TabIndex = 5;
			this._ZoomOut.MouseEnter += new System.EventHandler(this._ZoomOut_MouseEnter);
			this._ZoomOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this._ZoomOut_MouseUp);
			this._ZoomOut.MouseLeave += new System.EventHandler(this._ZoomOut_MouseLeave);
			this._ZoomOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this._ZoomOut_MouseDown);
			// 
			// _steplabel
			// 
			this._steplabel.BackColor = System.Drawing.Color.Transparent;
			this._steplabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._steplabel.Location = new System.Drawing.Point(384, 104);
			this._steplabel.Name = "_steplabel";
			this._steplabel.Size = new System.Drawing.Size(178, 120);
			this._steplabel.TabIndex = 46;
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(4, 96);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(15, 104);
			this.label2.TabIndex = 45;
			this.label2.Text = "Zoom";
			this.label2.UseMnemonic = false;
			// 
			// axMAP_WRAP2
			// 
			this.axMAP_WRAP2.ContainingControl = this;
			this.axMAP_WRAP2.Enabled = true;
			this.axMAP_WRAP2.Location = new System.Drawing.Point(432, 24);
			this.axMAP_WRAP2.Name = "axMAP_WRAP2";
			this.axMAP_WRAP2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMAP_WRAP2.OcxState")));
			this.axMAP_WRAP2.Size = new System.Drawing.Size(80, 72);
			this.axMAP_WRAP2.TabIndex = 32;
			this.axMAP_WRAP2.Locator_Updated += new System.EventHandler(this.axMAP_WRAP2_Locator_Updated);
			// 
			// axMAP_WRAP1
			// 
			this.axMAP_WRAP1.ContainingControl = this;
			this.axMAP_WRAP1.Enabled = true;
			this.axMAP_WRAP1.Location = new System.Drawing.Point(72, 40);
			this.axMAP_WRAP1.Name = "axMAP_WRAP1";
			this.axMAP_WRAP1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMAP_WRAP1.OcxState")));
			this.axMAP_WRAP1.Size = new System.Drawing.Size(288, 160);
			this.axMAP_WRAP1.TabIndex = 31;
			this.axMAP_WRAP1.Main_Updated += new System.EventHandler(this.axMAP_WRAP1_Main_Updated);
			// 
			// _SelectLabel
			// 
			this._SelectLabel.BackColor = System.Drawing.Color.Transparent;
			this._SelectLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._SelectLabel.ForeColor = System.Drawing.Color.Black;
			this._SelectLabel.Location = new System.Drawing.Point(18, 224);
			this._SelectLabel.Name = "_SelectLabel";
			this._SelectLabel.Size = new System.Drawing.Size(248, 16);
			this._SelectLabel.TabIndex = 30;
			this._SelectLabel.Text = "Apply to:";
			// 
			// _SouthEast
			// 
			this._SouthEast.BackColor = System.Drawing.Color.Transparent;
			this._SouthEast.Image = ((System.Drawing.Image)(resources.GetObject("_SouthEast.Image")));
			this._SouthEast.Location = new System.Drawing.Point(360, 200);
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
			this._SouthWest.Location = new System.Drawing.Point(56, 200);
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
			this._NorthWest.Location = new System.Drawing.Point(56, 24);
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
			this._NorthEast.Location = new System.Drawing.Point(360, 24);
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
			this._East.Location = new System.Drawing.Point(360, 40);
			this._East.Name = "_East";
			this._East.Size = new System.Drawing.Size(16, 160);
			this._East.TabIndex = 6;
			this._East.MouseUp += new System.Windows.Forms.MouseEventHandler(this._East_MouseUp);
			this._East.MouseEnter += new System.EventHandler(this._East_MouseEnter);
			this._East.KeyUp += new System.Windows.Forms.KeyEventHandler(this._East_KeyUp);
			this._East.KeyDown += new System.Windows.Forms.KeyEventHandler(this._East_KeyDown);
			this._East.MouseLeave += new System.EventHandler(this._East_MouseLeave);
			this._East.MouseDown += new System.Windows.Forms.MouseEventHandler(this._East_MouseDown);
			// 
			// _West
			// 
			this._West.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_West.BackgroundImage")));
			this._West.Image = ((System.Drawing.Image)(resources.GetObject("_West.Image")));
			this._West.Location = new System.Drawing.Point(56, 40);
			this._West.Name = "_West";
			this._West.Size = new System.Drawing.Size(16, 160);
			this._West.TabIndex = 6;
			this._West.MouseUp += new System.Windows.Forms.MouseEventHandler(this._West_MouseUp);
			this._West.MouseEnter += new System.EventHandler(this._West_MouseEnter);
			this._West.KeyUp += new System.Windows.Forms.KeyEventHandler(this._West_KeyUp);
			this._West.KeyDown += new System.Windows.Forms.KeyEventHandler(this._West_KeyDown);
			this._West.MouseLeave += new System.EventHandler(this._West_MouseLeave);
			this._West.MouseDown += new System.Windows.Forms.MouseEventHandler(this._West_MouseDown);
			// 
			// _North
			// 
			this._North.BackColor = System.Drawing.SystemColors.Control;
			this._North.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_North.BackgroundImage")));
			this._North.Image = ((System.Drawing.Image)(resources.GetObject("_North.Image")));
			this._North.Location = new System.Drawing.Point(72, 24);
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
			// _South
			// 
			this._South.BackColor = System.Drawing.Color.Gainsboro;
			this._South.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_South.BackgroundImage")));
			this._South.Image = ((System.Drawing.Image)(resources.GetObject("_South.Image")));
			this._South.Location = new System.Drawing.Point(72, 200);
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
			// trackBarZoom
			// 
			this.trackBarZoom.BackColor = System.Drawing.Color.FromArgb(205, 221, 245);
			this.trackBarZoom.LargeChange = 10;
			this.trackBarZoom.Location = new System.Drawing.Point(16, 64);
			this.trackBarZoom.Maximum = 100;
			this.trackBarZoom.Name = "trackBarZoom";
			this.trackBarZoom.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.trackBarZoom.Size = new System.Drawing.Size(45, 120);
			this.trackBarZoom.TabIndex = 4;
			this.trackBarZoom.TickFrequency = 10;
			this.trackBarZoom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarZoom_MouseUp);
			this.trackBarZoom.ValueChanged += new System.EventHandler(this.trackBarZoom_ValueChanged);
			this.trackBarZoom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackBarZoom_MouseDown);
			this.trackBarZoom.Scroll += new System.EventHandler(this.trackBarZoom_Scroll);
			// 
			// _ZoomIn
			// 
			this._ZoomIn.BackColor = System.Drawing.Color.Transparent;
			this._ZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("_ZoomIn.Image")));
			this._ZoomIn.Location = new System.Drawing.Point(16, 32);
			this._ZoomIn.Name = "_ZoomIn";
			this._ZoomIn.Size = new System.Drawing.Size(30, 30);
			this._ZoomIn.TabIndex = 3;
			this._ZoomIn.MouseEnter += new System.EventHandler(this._ZoomIn_MouseEnter);
			this._ZoomIn.MouseUp += new System.Windows.Forms.MouseEventHandler(this._ZoomIn_MouseUp);
			this._ZoomIn.MouseLeave += new System.EventHandler(this._ZoomIn_MouseLeave);
			this._ZoomIn.MouseDown += new System.Windows.Forms.MouseEventHandler(this._ZoomIn_MouseDown);
			// 
			// AssignPlace
			// 
			this.Controls.Add(this.panel1);
			this.Name = "AssignPlace";
			this.Size = new System.Drawing.Size(568, 338);
			this.Load += new System.EventHandler(this.AssignPlace_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axMAP_WRAP2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axMAP_WRAP1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarZoom)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void button8_Click(object sender, System.EventArgs e)
		{
			
		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		/// <summary>
		/// Panning runs for as long as the button is held. MouseDown sends START and MouseUp sends
		/// STOP, both with the northwest code. The other seven directions follow the same pattern.
		/// </summary>
		private void _NorthWest_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_NORTHWEST);
		}

		private void _NorthWest_MouseEnter(object sender, System.EventArgs e)
		{
			
		}

		private void _NorthWest_MouseLeave(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Sends the same direction code as the matching MouseDown, so the map stops the pan that
		/// the press started.
		/// </summary>
		private void _NorthWest_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_NORTHWEST);
		}

		/// <summary>
		/// North pan starts on press; the matching MouseUp below stops it.
		/// </summary>
		private void _North_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
{
			axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_NORTH);
		}

		private void _North_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_NORTH);
		}

		private void _North_MouseEnter(object sender, System.EventArgs e)
		{
		
		}

		private void _North_MouseLeave(object sender, System.EventArgs e)
		{
		
		}

		private void _NorthEast_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_NORTHEAST);
		}

		private void _NorthEast_MouseEnter(object sender, System.EventArgs e)
		{
		
		}

		private void _NorthEast_MouseLeave(object sender, System.EventArgs e)
		{
		
		}

		private void _NorthEast_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_NORTHEAST);
		}

		private void _West_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_WEST);
		}

		private void _West_MouseEnter(object sender, System.EventArgs e)
		{
		
		}

		private void _West_MouseLeave(object sender, System.EventArgs e)
		{
		
		}

		private void _West_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_WEST);
		}

		private void _East_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_EAST);
		}

		private void _East_MouseEnter(object sender, System.EventArgs e)
		{
		
		}

		private void _East_MouseLeave(object sender, System.EventArgs e)
		{
		
		}

		private void _East_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_EAST);
		}

		private void _SouthWest_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_SOUTHWEST);
		}

		private void _SouthWest_MouseEnter(object sender, System.EventArgs e)
		{
		}

		private void _SouthWest_MouseLeave(object sender, System.EventArgs e)
		{
		
		}

		private void _SouthWest_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_SOUTHWEST);
		}

		private void _South_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_SOUTH);
		}

		private void _South_MouseEnter(object sender, System.EventArgs e)
		{
		
		}

		private void _South_MouseLeave(object sender, System.EventArgs e)
		{
		
		}

		private void _South_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_SOUTH);
		}

		private void _SouthEast_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_SOUTHEAST);
		}

		private void _SouthEast_MouseEnter(object sender, System.EventArgs e)
		{
		
		}

		private void _SouthEast_MouseLeave(object sender, System.EventArgs e)
		{
		
		}

		private void _SouthEast_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_SOUTHEAST);
		}

		/// <summary>
		/// Alt+F4 returns without setting Handled, so the window can still close. Tab and the arrow
		/// keys are let through so focus can move between controls. Any other key, such as Space,
		/// starts the pan and is marked handled. Holding the key repeats KeyDown, so START is sent
		/// again at the keyboard repeat rate.
		/// </summary>
		private void _NorthWest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_NORTHWEST);
				e.Handled = true; 
			}
		}

		/// <summary>
		/// Uses the same key filter as KeyDown, so only a key that could have started the pan sends
		/// STOP. Releasing Tab or an arrow key leaves a running pan alone.
		/// </summary>
		private void _NorthWest_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_NORTHWEST);
				e.Handled = true; 
			}
		}

		/// <summary>
		/// Same key filter and START/STOP pairing as the northwest handlers, with the north code.
		/// </summary>
		private void _North_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_NORTH);
				e.Handled = true; 
			}
		}

		private void _North_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_NORTH);
				e.Handled = true; 
			}
		}

		private void _NorthEast_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_NORTHEAST);
				e.Handled = true; 
			}
		}

		private void _NorthEast_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_NORTHEAST);
				e.Handled = true; 
			}
		}

		/// <summary>
		/// West and east key handlers follow the same filter, with their own direction codes.
		/// </summary>
		private void _West_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_WEST);
				e.Handled = true; 
			}
		}

		private void _East_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_EAST);
				e.Handled = true; 
			}
		}

		private void _East_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_EAST);
				e.Handled = true; 
			}
		}

		private void _West_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_WEST);
				e.Handled = true; 
			}
		}

		/// <summary>
		/// Southwest, south and southeast key handlers repeat the same filter and pairing.
		/// </summary>
		private void _SouthWest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_SOUTHWEST);
				e.Handled = true; 
			}
		}

		private void _SouthWest_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_SOUTHWEST);
				e.Handled = true; 
			}
		}

		private void _South_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_SOUTH);
				e.Handled = true; 
			}
		}

		private void _South_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_SOUTH);
				e.Handled = true; 
			}
		}

		private void _SouthEast_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_SOUTHEAST);
				e.Handled = true; 
			}
		}

		private void _SouthEast_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F4 && e.Alt) {
				return;
			}

			if (e.KeyCode != System.Windows.Forms.Keys.Tab && e.KeyCode != System.Windows.Forms.Keys.Left &&
				e.KeyCode != System.Windows.Forms.Keys.Right && e.KeyCode != System.Windows.Forms.Keys.Up && 
				e.KeyCode != System.Windows.Forms.Keys.Down) {
				axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_SOUTHEAST);
				e.Handled = true; 
			}
		}

		/// <summary>
		/// Makes the slider follow the map. Zoom is scaled by Maximum, so a zoom of 0.35 sets the
		/// value to 35; Zoom is expected to lie between 0 and 1 so the value stays within 0 to 100.
		/// Setting Value raises ValueChanged, which updates the zoom labels. It does not raise
		/// Scroll, which fires only on user movement, so the map's zoom is not written back.
		/// </summary>
		private void axMAP_WRAP1_Main_Updated(object sender, System.EventArgs e)
		{
			this.trackBarZoom.Value = (int)(axMAP_WRAP1.Zoom * this.trackBarZoom.Maximum);
			ulong location = (ulong)axMAP_WRAP1.GetGPSLocation();

			// Recentres the locator on the main map's new location.
			axMAP_WRAP2.SetGPSLocation(location);
		}

		private void axMAP_WRAP2_Locator_Updated(object sender, System.EventArgs e)
		{

			// The reverse link: moving the locator recentres the main map.
			ulong location = (ulong)axMAP_WRAP2.GetGPSLocation();

			axMAP_WRAP1.SetGPSLocation(location);

		}

		/// <summary>
		/// Zooming continues while the label is held and stops on MouseUp. A disabled label
		/// receives no mouse events, so zooming cannot start past either end of the slider.
		/// </summary>
		private void _ZoomOut_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{

			axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_ZOOMOUT);
		}

		private void _ZoomOut_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_ZOOMOUT);
		}

		private void _ZoomIn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_START, PANZOOM_ZOOMIN);
		}

		private void _ZoomIn_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.PanZoom(PANZOOM_STOP, PANZOOM_ZOOMIN);
		}

		/// <summary>
		/// Disables the zoom label at whichever end the slider has reached. For example, a value of
		/// 0 disables zoom out, 100 disables zoom in, and 50 enables both.
		/// </summary>
		private void trackBarZoom_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.trackBarZoom.Value == this.trackBarZoom.Minimum) {
				this._ZoomOut.Enabled = false;
			} else {
				this._ZoomOut.Enabled = true;
			}
			if (this.trackBarZoom.Value == this.trackBarZoom.Maximum) {
				this._ZoomIn.Enabled = false;
			} else {
				this._ZoomIn.Enabled = true;
			}
		}

		private void trackBarZoom_Scroll(object sender, System.EventArgs e)
		{
			// Mousing is set before Zoom so the map treats a change dragged with the mouse as an
			// interactive drag; MouseUp on the slider clears it again. A key moves no mouse.
			axMAP_WRAP1.Mousing = Control.MouseButtons != MouseButtons.None ? 1 : 0;
			// Normalises the slider position to a fraction between 0 and 1. For example, with
			// range 0 to 100, a value of 35 gives 0.35. The double casts matter: integer division
			// would give 0 for every value below Maximum.
			axMAP_WRAP1.Zoom = (double)(this.trackBarZoom.Value - this.trackBarZoom.Minimum) / (double)(this.trackBarZoom.Maximum - this.trackBarZoom.Minimum);
		}

		/// <summary>
		/// Marks the map as being dragged while the mouse is down on the slider, so zoom changes
		/// from Scroll arrive as part of a drag.
		/// </summary>
		private void trackBarZoom_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			axMAP_WRAP1.Mousing =  1;
		}

		private void trackBarZoom_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Ends the drag state set by MouseDown or Scroll.
			axMAP_WRAP1.Mousing = 0;
		}

		/// <summary>
		/// Both steps go to the controller: the image manager is closed first, then the controller
		/// itself.
		/// </summary>
		private void _customClose_clicked(object sender, EventArgs e)
		{
			_UICtrl.CloseImageManager();
			_UICtrl.Close();
		}
		
		private void _customClose_MouseEnter(object sender, EventArgs e)
		{
			// Hover image on enter, normal image on leave; the close button has no disabled state
			// to check.
			_customClose.ButtonLeftImage = this._ArrayCloseBMP[1];
		}

		private void _customClose_MouseLeave(object sender, EventArgs e)
		{
			_customClose.ButtonLeftImage = this._ArrayCloseBMP[0];
		}


		/// <summary>
		/// When assigning is enabled, a modal confirmation is shown, and only OK continues; Cancel
		/// leaves everything unchanged. When disabled, a message built from four resource strings
		/// is shown instead.
		/// </summary>
		private void _customAssign_clicked(object sender, EventArgs e)
		{
			if (!_bDisableAssign) {
				Confirmation	dlgCfm = new Confirmation(_UICtrl);
				DialogResult	dlgResult = dlgCfm.ShowDialog();
				if (DialogResult.OK == dlgResult) {
					// Construct a GPSPoint object from the xy location of the GPS Location box.
					ulong location = (ulong)axMAP_WRAP1.GetGPSLocation();
					GPSPoint gpsPoint = new GPSPoint(location);
					Trace.WriteLine("ulLong: " + location.ToString());
					Trace.WriteLine("GPS.RawValue: " + gpsPoint.RawValue.ToString());
					// The new point is marked with the same spot kind as the registered points
					// drawn by AddSpots. The controller is then notified before the map is
					// redrawn.
					axMAP_WRAP1.AddSpot(SPOT_ASSIGNED, gpsPoint.RawValue);
					_UICtrl.OnNotifyGPSSettings(gpsPoint);

					axMAP_WRAP1.Refresh();
					//handle assets
					_UICtrl.SetGPSForSelectedAssets(gpsPoint);
					Trace.WriteLine("GPS.Lat: " + gpsPoint.Lat.RawMilliseconds);
					Trace.WriteLine("GPS.Long: " + gpsPoint.Long.RawMilliseconds);
					// Assigning is disabled only when ClearSelections returns true; otherwise the
					// button stays active for another assignment.
					if (_UICtrl.ClearSelections()) {
						this.DisableAssign();
					}
				}
			} else {
				MsgDlg msgDlg = new MsgDlg(_UICtrl.LoadResourceString("BPK.Text1"),
					_UICtrl.LoadResourceString("BPK.Text2"), _UICtrl.LoadResourceString("BPK.Text3"),
					_UICtrl.LoadResourceString("BPK.Title"));
				msgDlg.ShowDialog();
			}
		}

		private void _customAssign_MouseEnter(object sender, EventArgs e)
		{
			// The flag check keeps the greyed image in place after DisableAssign.
			if (!_bDisableAssign) {
				_customAssign.ButtonLeftImage = this._ApplyBMP[1];
			}
		}

		private void _customAssign_MouseLeave(object sender, EventArgs e)
		{
			if (!_bDisableAssign) {
				_customAssign.ButtonLeftImage = this._ApplyBMP[0];
			}
		}


		private void _ZoomIn_MouseEnter(object sender, EventArgs e)
		{
			// Hover images are swapped only while the label is enabled.
			if (this._ZoomIn.Enabled == true) {
				_ZoomIn.Image = _ArrayZoomInBMP[1];
			}
		}

		private void _ZoomIn_MouseLeave(object sender, EventArgs e)
		{
			if (this._ZoomIn.Enabled == true) {
				_ZoomIn.Image = _ArrayZoomInBMP[0];
			}
		}

		private void _ZoomOut_MouseEnter(object sender, EventArgs e)
		{
			if (this._ZoomOut.Enabled == true) {
				_ZoomOut.Image = _ArrayZoomOutBMP[1];
			}
		}

		private void _ZoomOut_MouseLeave(object sender, EventArgs e)
		{
			if (this._ZoomOut.Enabled == true) {
				_ZoomOut.Image = _ArrayZoomOutBMP[0];
			}
		}

		/// <summary>
		/// The spots for already registered sources are drawn when the control loads, once
		/// construction has set up both maps.
		/// </summary>
		private void AssignPlace_Load(object sender, System.EventArgs e)
		{
			//show the point based on registered
			AddSpots();			
		}
	}
}
