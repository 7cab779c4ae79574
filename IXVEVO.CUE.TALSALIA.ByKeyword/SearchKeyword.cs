/*
 * Provides a keyword picker panel with two sorted lists: keywords available from the owning
 * ByKeywordUICtrl on the left, and chosen search terms on the right. Arrow labels and double-click
 * move terms between the lists. The search and clear-search buttons hand the chosen terms to the
 * controller or cancel the running search, and the close button shuts the controller down. The
 * controller's _bSearchActive flag is shared state: it decides whether the chosen list is refilled
 * from the active search and how the clear-search button looks. Each change to either list ends in
 * EnableArrows, which recomputes the arrow and button images from the list counts and that flag.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace IXVEVO.CUE.TALSALIA
{
	/// <summary>
	/// User control built around one owning ByKeywordUICtrl, which is passed to the constructor and
	/// supplies resource strings, the keyword source, the search calls and the active-search flag.
	/// </summary>
	public class SearchKeyword : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Owner of this panel. It is read for KeywordList, _ByKeyword._strKeywords and
		/// _bSearchActive, and called to run, clear and close searches. It is set right after
		/// InitializeComponent, before GetKeywords and Init, both of which read it.
		/// </summary>
		private ByKeywordUICtrl _UICtrl;
		/// <summary>
		/// Source list of available keywords. It is sorted and multi-select, and GetKeywords fills
		/// it without duplicates.
		/// </summary>
		private System.Windows.Forms.ListBox _ListBox1;
		private IXVEVO.CUE.TALSALIA.UIControl.CustomButton _customClose;
		private IXVEVO.CUE.TALSALIA.UIControl.CustomButton _customSearch;
		private System.Windows.Forms.Label _MoveRight;
		private System.Windows.Forms.Label _MoveLeft;
		private System.Windows.Forms.Label _MoveAllRight;
		private System.Windows.Forms.Label _MoveAllLeft; 
		private System.Windows.Forms.Panel _Panel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Chosen search terms, sorted and multi-select. Its item count drives the look of the left
		/// arrows and the search button.
		/// </summary>
		private System.Windows.Forms.ListBox _ListBox2;
		private IXVEVO.CUE.TALSALIA.UIControl.CustomButton _customClearSearch;
		private System.Windows.Forms.ToolTip _ttipList1;
		private System.Windows.Forms.ToolTip _ttipList2;
		private System.Windows.Forms.ToolTip _ttipAdd;
		private System.Windows.Forms.ToolTip _ttipRemove;
		private System.Windows.Forms.Label _steplabel;

        /// <summary>
        /// Three images per arrow. EnableArrows shows index 1 when the list that arrow reads from
        /// has items and index 2 when it is empty. The mouse-over handlers put index 0 on hover.
        /// </summary>
        Bitmap[] _ArrayRightBMP    = new Bitmap[3];
        Bitmap[] _ArrayAllRightBMP = new Bitmap[3];
        Bitmap[] _ArrayLeftBMP     = new Bitmap[3];
        Bitmap[] _ArrayAllLeftBMP  = new Bitmap[3];
        /// <summary>
        /// Search button images: index 0 when the chosen list has items, 1 on hover, 2 when the
        /// chosen list is empty. Clear-search uses the same layout, keyed on the active-search flag
        /// instead.
        /// </summary>
        Bitmap[] _ArraySearchBMP   = new Bitmap[3];
        Bitmap[] _ArrayClearSearchBMP = new Bitmap[3];
        /// <summary>
        /// The close button has two states: index 0 at rest and index 1 while the mouse is over it.
        /// </summary>
        Bitmap[] _ArrayCloseBMP       = new Bitmap[2];

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Order matters here. The lists are filled before Init so that EnableArrows inside Init
		/// sees the real item counts. Init also creates the custom buttons that EnableArrows and
		/// LoadControlStrings dereference.
		/// </summary>
		public SearchKeyword(ByKeywordUICtrl uiCtrl)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			_UICtrl = uiCtrl;

			GetKeywords();
			Init();

            _ListBox1.DoubleClick += new EventHandler(_ListBox1_DoubleClick);
            _MoveRight.MouseEnter += new EventHandler(_MoveRight_MouseOver);
            _MoveAllRight.MouseEnter += new EventHandler(_MoveAllRight_MouseOver);
            _MoveLeft.MouseEnter += new EventHandler(_MoveLeft_MouseOver);
            _MoveAllLeft.MouseEnter += new EventHandler(_MoveAllLeft_MouseOver);
            _MoveRight.MouseLeave += new EventHandler(_MoveRight_MouseLeave);
            _MoveAllRight.MouseLeave += new EventHandler(_MoveAllRight_MouseLeave);
            _MoveLeft.MouseLeave += new EventHandler(_MoveLeft_MouseLeave);
            _MoveAllLeft.MouseLeave += new EventHandler(_MoveAllLeft_MouseLeave);

            // The move-all labels stay hidden, so only the single arrows and double-click move
            // terms, even though the designer code still wires their click handlers.
            _MoveAllRight.Visible = false;
            _MoveAllLeft.Visible = false;
		}
		///////////////////////////////////////////
		private void Init()
		{
			// InitLabelBitmaps must come first. It loads the image arrays and creates
			// _customSearch and _customClearSearch, which EnableArrows and LoadControlStrings both
			// use.
			InitLabelBitmaps();
			EnableArrows ();
			LoadControlStrings ();
		}

        private void InitLabelBitmaps()
        {
            // Bitmaps load from a res folder relative to the current working directory. A missing
            // file makes the Bitmap constructor throw, which aborts construction of the control.
            _ArrayCloseBMP[0] = new Bitmap(".\\res\\button_28_close.png" );
            _ArrayCloseBMP[1] = new Bitmap(".\\res\\button_28_close_roll2.png" );

            _ArrayRightBMP[0] = new Bitmap(".\\res\\moveRight_RL_30_roll.png" );
            _ArrayRightBMP[1] = new Bitmap(".\\res\\mk-moveright-f3_RL_30x30.png" );
            _ArrayRightBMP[2] = new Bitmap(".\\res\\mk-moveright-f4_RL_30x30.png" ); 

            _ArrayAllRightBMP[0] = new Bitmap(".\\res\\mk-moverightall-f2.png");
            _ArrayAllRightBMP[1] = new Bitmap(".\\res\\mk-moverightall-f3.png");
            _ArrayAllRightBMP[2] = new Bitmap(".\\res\\mk-moverightall-f4.png") ;

            _ArrayLeftBMP[0] = new Bitmap(".\\res\\moveLeft_RL_30_roll.png") ;
            _ArrayLeftBMP[1] = new Bitmap(".\\res\\mk-moveleft-f3_RL_30x30.png");
            _ArrayLeftBMP[2] = new Bitmap(".\\res\\mk-moveleft-f4_RL_30x30.png");

            _ArrayAllLeftBMP[0] = new Bitmap(".\\res\\mk-moveleftall-f2.png");
            _ArrayAllLeftBMP[1] = new Bitmap(".\\res\\mk-moveleftall-f3.png" );
            _ArrayAllLeftBMP[2] = new Bitmap(".\\res\\mk-moveleftall-f4.png" );

            _ArraySearchBMP[0] = new Bitmap(".\\res\\button_28_srch.png");
            _ArraySearchBMP[1] = new Bitmap(".\\res\\button_28_srch_roll.png");
            _ArraySearchBMP[2] = new Bitmap(".\\res\\button_28_srch_grey.png");

            _ArrayClearSearchBMP[0] = new Bitmap(".\\res\\button_28_no_srch.png");
            _ArrayClearSearchBMP[1] = new Bitmap( ".\\res\\button_28_no_srch_roll.png");
            _ArrayClearSearchBMP[2] = new Bitmap(".\\res\\button_28_no_srch_grey.png");

            // The three custom buttons are created here rather than in InitializeComponent. Each
            // gets a temporary location that is replaced further down using the button widths.
            _customClearSearch = new IXVEVO.CUE.TALSALIA.UIControl.CustomButton();
            _customClearSearch.BackColor = System.Drawing.Color.Black;
            _customClearSearch.Font = new System.Drawing.Font( "Arial", 9.75F, System.Drawing.FontStyle.Bold, 
                                                                            System.Drawing.GraphicsUnit.Point, ((System.Byte)(0 )));
            _customClearSearch.Location = new System.Drawing.Point(416, 290);
            _customClearSearch.Name = "_customClearSearch";
            _customClearSearch.Size = new System.Drawing.Size(240, 88);
            _customClearSearch.TabIndex = 2;
            _customClearSearch.ButtonMouseEnter += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseEnterHandler( _customClearSearch_MouseEnter);
            _customClearSearch.ButtonClicked += new IXVEVO.CUE.TALSALIA.UIControl.ButtonClickedHandler(_customClearSearch_clicked);
            _customClearSearch.ButtonMouseLeave += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseLeaveHandler(_customClearSearch_MouseLeave);

            // EnableArrows runs right after this method and sets ButtonLeftImage from
            // _ArrayClearSearchBMP, so the image shown at rest comes from that array.
            _customClearSearch.InitializeControl( new Bitmap(".\\res\\button_28_srch.png"), 
                                                                        new Bitmap(".\\res\\Button_28_center.png"), 
                                                                        new Bitmap(".\\res\\button_28_right.png"),
                                                                        _UICtrl.LoadResourceString("BK.ClrBtn" ) );
			_customClearSearch.Position();
            _customClearSearch.ForeColor = System.Drawing.Color.Black;
            _customClearSearch.BackColor = System.Drawing.Color.FromArgb(205,221, 245);
            _customClearSearch.Visible=true;

            // won't be enabled unless list box 2 has items
            _customSearch = new IXVEVO.CUE.TALSALIA.UIControl.CustomButton();
            _customSearch.BackColor = System.Drawing.Color.Black;
            _customSearch.Font = new System.Drawing.Font( "Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0 )));
            _customSearch.Location = new System.Drawing.Point(416, 290);
            _customSearch.Name = "_customSearch";
            _customSearch.Size = new System.Drawing.Size(240, 88);
            _customSearch.TabIndex = 2;
            _customSearch.ButtonMouseEnter += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseEnterHandler( _customSearch_MouseEnter );
            _customSearch.ButtonClicked += new IXVEVO.CUE.TALSALIA.UIControl.ButtonClickedHandler(_customSearch_clicked);
            _customSearch.ButtonMouseLeave += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseLeaveHandler( _customSearch_MouseLeave );
            _customSearch.InitializeControl( new Bitmap(".\\res\\button_28_srch.png"), 
                                                                        new Bitmap(".\\res\\Button_28_center.png"), 
                                                                        new Bitmap(".\\res\\button_28_right.png"),
                                                                        _UICtrl.LoadResourceString("BK.SearchBtn" ) );
            _customSearch.Position();
            _customSearch.ForeColor = System.Drawing.Color.Black;
            _customSearch.BackColor = System.Drawing.Color.FromArgb(205,221, 245);
            _customSearch.Visible=true;
			
			//Set size of smaller button to match bigger one.
			if (_customSearch.ButtonWidth < _customClearSearch.ButtonWidth) 
			{
				_customSearch.ButtonWidth = _customClearSearch.ButtonWidth;
			}
			else 
			{
				// This branch is also taken when the widths are equal, which leaves both
				// unchanged. Example: search 100 and clear 130 sets search to 130; search 140 and
				// clear 130 sets clear to 140.
				_customClearSearch.ButtonWidth = _customSearch.ButtonWidth;
			}
            // The pair is right-aligned with an 8-pixel margin and an 8-pixel gap. With the
            // designer panel width 548 and both Width values 130, clear-search sits at x 410.
            // Search sits at 548 - 130 - 130 - 16 = 272 and ends at 402, 8 pixels before it.
            _customClearSearch.Location = new System.Drawing.Point(_Panel.Width - _customClearSearch.Width - 8,216);
            _customSearch.Location = new System.Drawing.Point(_Panel.Width - _customSearch.Width - 
                                          _customClearSearch.Width - 16,216);
            // add to the panel
            _Panel.Controls.Add( _customClearSearch );
            _Panel.Controls.Add( _customSearch );

            _customClose = new IXVEVO.CUE.TALSALIA.UIControl.CustomButton();
            _customClose.BackColor = System.Drawing.Color.Black;
            _customClose.Font = new System.Drawing.Font( "Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                                                                           ((System.Byte)(0 )));
            _customClose.Location = new System.Drawing.Point(416, 290);
            _customClose.Name = "customButton2";
            _customClose.Size = new System.Drawing.Size(240, 88);
            _customClose.TabIndex = 2;
            _customClose.ButtonMouseEnter += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseEnterHandler( _customClose_MouseEnter );
            _customClose.ButtonClicked += new IXVEVO.CUE.TALSALIA.UIControl.ButtonClickedHandler(_customClose_clicked);
            _customClose.ButtonMouseLeave += new IXVEVO.CUE.TALSALIA.UIControl.ButtonMouseLeaveHandler( _customClose_MouseLeave );
            _customClose.InitializeControl( new Bitmap(".\\res\\button_28_close.png"),  
                                                                          new Bitmap(".\\res\\Button_28_center.png"), 
                                                                          new Bitmap(".\\res\\button_28_right.png"),
                                                                          _UICtrl.LoadResourceString("BK.CloseBtn" ) );
            _customClose.Position();
            _customClose.ForeColor = System.Drawing.Color.Black;
            _customClose.BackColor = System.Drawing.Color.FromArgb(205,221, 245);
            _customClose.Visible=true;
            // Close sits under the clear-search button at the same right margin of 8. With Width
            // 130 on the 548 panel it lands at x 410, y 290.
            _customClose.Location = new System.Drawing.Point(_Panel.Width - _customClose.Width - 8,290);
            _Panel.Controls.Add( _customClose );
        }
		///////////////////////////////////////////
		private void LoadControlStrings()
		{
			// The step text is four resource strings, each ending in a newline. The order of the
			// += lines sets the order in which the steps are shown.
			this._steplabel.Text = _UICtrl.LoadResourceString("BK.Search1a") + Environment.NewLine;
			this._steplabel.Text += _UICtrl.LoadResourceString("BK.Search2") + Environment.NewLine;
			this._steplabel.Text += _UICtrl.LoadResourceString("BK.Search3") + Environment.NewLine;
			this._steplabel.Text += _UICtrl.LoadResourceString("BK.Search4a") + Environment.NewLine;
			// These replace the designer's default label texts.
			this.label1.Text = _UICtrl.LoadResourceString("BK.SearchList1Text");
			this.label2.Text = _UICtrl.LoadResourceString("BK.SearchList2Text");
			// ButtonTooltip is set on buttons made in InitLabelBitmaps, so this method has to run
			// after it.
			this._customSearch.ButtonTooltip = _UICtrl.LoadResourceString("BK.SearchBtnWT");
			this._customClearSearch.ButtonTooltip = _UICtrl.LoadResourceString("BK.ClrSBtnWT");
			// Each list shares one ToolTip with its caption label, so hovering over either shows
			// the same hint.
			_ttipList1 = new ToolTip();
			this._ttipList1.SetToolTip(this._ListBox1, _UICtrl.LoadResourceString("BK.SearchList1WT"));
			this._ttipList1.SetToolTip(this.label1, _UICtrl.LoadResourceString("BK.SearchList1WT"));
			_ttipList2 = new ToolTip();
			this._ttipList2.SetToolTip(this._ListBox2, _UICtrl.LoadResourceString("BK.SearchList2WT"));
			this._ttipList2.SetToolTip(this.label2, _UICtrl.LoadResourceString("BK.SearchList2WT"));
			// make new tooltips for add/remove arrows
			_ttipAdd = new ToolTip();
			this._ttipAdd.SetToolTip(this._MoveRight, _UICtrl.LoadResourceString("BK.SearchAddBtnWT"));
			_ttipRemove = new ToolTip();
			this._ttipRemove.SetToolTip(this._MoveLeft, _UICtrl.LoadResourceString("BK.SearchRemoveBtnWT"));
		}
		///////////////////////////////////////////
        private void EnableArrows()
        {
            // Right arrows depend on the available list, left arrows and the search button on the
            // chosen list, and the clear-search button on the controller's active-search flag.
            // Each branch sets every image it owns, so any call restores a consistent resting
            // look.
            if( IsListBoxEmpty( _ListBox1 ) )
            {
                 _MoveRight.Image = _ArrayRightBMP[2];
                _MoveAllRight.Image = _ArrayAllRightBMP[2];
            }
            else
            {
                _MoveRight.Image = _ArrayRightBMP[1];
                _MoveAllRight.Image = _ArrayAllRightBMP[1];
            }

            if( IsListBoxEmpty( _ListBox2 ) )
            {
                _MoveAllLeft.Image = _ArrayAllLeftBMP[2];
                _MoveLeft.Image  = _ArrayLeftBMP[2];
                _customSearch.ButtonLeftImage = _ArraySearchBMP[2];
                // The greyed text pairs with the grey image. The button is not disabled here; its
                // click handler itself ignores an empty chosen list.
                _customSearch.ForeColor = SystemColors.ControlDarkDark;
            }
            else
            {
                _MoveAllLeft.Image = _ArrayAllLeftBMP[1];
                _MoveLeft.Image  = _ArrayLeftBMP[1];

				//set search button to first state in case autosuggest has disabled it.
 				this._customSearch.Enabled= true;
                _customSearch.ButtonLeftImage = _ArraySearchBMP[0];
                _customSearch.ForeColor = System.Drawing.Color.Black;
            }
        
            // This flag lives on _UICtrl. In this class, _customSearch_clicked sets it true and
            // _customClearSearch_clicked sets it false.
            if ( _UICtrl._bSearchActive )
            {
                _customClearSearch.ButtonLeftImage = _ArrayClearSearchBMP[0];
                _customClearSearch.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                _customClearSearch.ButtonLeftImage = _ArrayClearSearchBMP[2];
                _customClearSearch.ForeColor = SystemColors.ControlDarkDark;
            }
        }
		///////////////////////////////////////////
		private void SetListBoxSelection( int index )
		{
			// Ignores -1, the ListBox no-selection value, and an empty list. Focus is taken first
			// so the selection shows as active. An index past the end still makes SetSelected
			// throw.
			if( !IsListBoxEmpty( _ListBox1 ) && index != -1 )
			{
				_ListBox1.Focus();
				_ListBox1.SetSelected( index, true );
			}
		}
		///////////////////////////////////////////
		public bool IsListBoxEmpty( System.Windows.Forms.ListBox listBox )
		{
			// Count is never negative, so this returns true exactly when the list has no items.
			if( listBox.Items.Count <= 0 )
				return true;

			return false;
		}
		///////////////////////////////////////////
		public void KeywordNotify()
		{
			ClearListBox();
			GetKeywords();
			EnableArrows();
		}
		///////////////////////////////////////////
		private void ClearListBox()
		{
			// Counts are captured first and removal runs from the last index down, so each
			// RemoveAt hits a valid index. Example: with 3 items it removes indices 2, 1, then 0.
			int n = _ListBox1.Items.Count;
			int p = _ListBox2.Items.Count;
			for( int i = 0; i < n; ++i )
			{
				_ListBox1.Items.RemoveAt( n - 1 - i );
			}
			for( int i = 0; i < p; ++i )
			{
				_ListBox2.Items.RemoveAt( p - 1 - i );
			}
		}
		///////////////////////////////////////////
		private void GetKeywords()
		{
			// A null KeywordList leaves the available list as it is. The Contains checks keep
			// duplicates out, and Sorted on the lists places new entries in order.
			string[] keywords = _UICtrl.KeywordList;
			if(keywords != null)
			{
				foreach(string str in keywords)
				{
					if( !_ListBox1.Items.Contains( str ) )
					{
						_ListBox1.Items.Add( str );
					}
				}
			}

            // While a search is active, the terms of that search are restored to the chosen list
            // so it matches what the controller is filtering on.
            if( _UICtrl._bSearchActive )
            {
                if( _UICtrl._ByKeyword._strKeywords != null )
                {
                    foreach(string str in _UICtrl._ByKeyword._strKeywords)
                    {
                        if( !_ListBox2.Items.Contains( str ) )
                        {
                            _ListBox2.Items.Add( str );
                        }
                    }
                }
            }
		}
		///////////////////////////////////////////
		private void _ListBox1_DoubleClick(object sender, EventArgs e)
		{
            // In multi-select mode SelectedItem is the first selected item, so a double-click
            // moves one term. The arrows are refreshed only if that term was new to the chosen
            // list.
            ListBox listBox = (ListBox)sender;
			if( !IsListBoxEmpty( _ListBox1 ) )
			{
				ListBox.SelectedIndexCollection selectedIndices = _ListBox1.SelectedIndices;
				int n = selectedIndices.Count;
				if( n > 0 )
				{
					if( !_ListBox2.Items.Contains( listBox.SelectedItem.ToString() ) )
					{
						_ListBox2.Items.Add( listBox.SelectedItem.ToString() );
						EnableArrows ();
					}
				}
			}
		}
		///////////////////////////////////////////
		private string[] GetListBoxItems( System.Windows.Forms.ListBox listBox )
		{
			// Returns null rather than an empty array for an empty list; callers test for null
			// before using the result.
			string[] items = null;
			int n = listBox.Items.Count;
			if( n > 0 )
			{
				items = new string[n];
				System.Collections.IEnumerator enumerator = listBox.Items.GetEnumerator();
				try
				{
					bool success = true;
					// Each item is cast to string; every Add in this class adds strings.
					enumerator.Reset();
					for(int i = 0; i < n; ++i)
					{
						success = enumerator.MoveNext();
						items[i] = (string) enumerator.Current;
						if(!success)
							break;
					}
				}
				catch(System.InvalidOperationException ex)
				{
					// If the enumerator raises InvalidOperationException, as it does when the list
					// changes during the copy, the exception is traced and the partly filled array
					// is still returned.
					System.Diagnostics.Trace.WriteLine("SearchKeyword: Exception occured: "+ex.ToString());
				}
			}
			return items;
		}
		///////////////////////////////////////////
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the child controls are disposed
			// through base.Dispose.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		///////////////////////////////////////////
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SearchKeyword));
            this._Panel = new System.Windows.Forms.Panel();
            this._steplabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._MoveAllLeft = new System.Windows.Forms.Label();
            this._MoveAllRight = new System.Windows.Forms.Label();
            this._MoveLeft = new System.Windows.Forms.Label();
            this._MoveRight = new System.Windows.Forms.Label();
            this._ListBox2 = new System.Windows.Forms.ListBox();
            this._ListBox1 = new System.Windows.Forms.ListBox();
            this._Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _Panel
            // 
            this._Panel.BackColor = System.Drawing.Color.White;
            this._Panel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_Panel.BackgroundImage")));
            this._Panel.Controls.Add(this._steplabel);
            this._Panel.Controls.Add(this.label2);
            this._Panel.Controls.Add(this.label1);
            this._Panel.Controls.Add(this._MoveAllLeft);
            this._Panel.Controls.Add(this._MoveAllRight);
            this._Panel.Controls.Add(this._MoveLeft);
            this._Panel.Controls.Add(this._MoveRight);
            this._Panel.Controls.Add(this._ListBox2);
            this._Panel.Controls.Add(this._ListBox1);
            this._Panel.Location = new System.Drawing.Point(0, 0);
            this._Panel.Name = "_Panel";
            this._Panel.Size = new System.Drawing.Size(548, 328);
            this._Panel.TabIndex = 4;
            this._Panel.Paint += new System.Windows.Forms.PaintEventHandler(this._Panel_Paint);
            // 
            // _steplabel
            // 
            this._steplabel.BackColor = System.Drawing.Color.Transparent;
            this._steplabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._steplabel.Location = new System.Drawing.Point(26, 224);
            this._steplabel.Name = "_steplabel";
            this._steplabel.Size = new System.Drawing.Size(248, 88);
            this._steplabel.TabIndex = 16;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(298, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(224, 16);
            this.label2.TabIndex = 15;
            this.label2.Text = "Search for Keywords";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(26, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(224, 16);
            this.label1.TabIndex = 14;
            this.label1.Text = "Keywords";
            // 
            // _MoveAllLeft
            // 
            this._MoveAllLeft.BackColor = System.Drawing.Color.Transparent;
            this._MoveAllLeft.Image = ((System.Drawing.Image)(resources.GetObject("_MoveAllLeft.Image")));
            this._MoveAllLeft.Location = new System.Drawing.Point(262, 184);
            this._MoveAllLeft.Name = "_MoveAllLeft";
            this._MoveAllLeft.Size = new System.Drawing.Size(24, 24);
            this._MoveAllLeft.TabIndex = 12;
            this._MoveAllLeft.Click += new System.EventHandler(this._MoveAllLeft_Click);
            // 
            // _MoveAllRight
            // 
            this._MoveAllRight.BackColor = System.Drawing.Color.Transparent;
            this._MoveAllRight.Image = ((System.Drawing.Image)(resources.GetObject("_MoveAllRight.Image")));
            this._MoveAllRight.Location = new System.Drawing.Point(262, 152);
            this._MoveAllRight.Name = "_MoveAllRight";
            this._MoveAllRight.Size = new System.Drawing.Size(24, 24);
            this._MoveAllRight.TabIndex = 11;
            this._MoveAllRight.Click += new System.EventHandler(this._MoveAllRight_Click);
            // 
            // _MoveLeft
            // 
            this._MoveLeft.BackColor = System.Drawing.Color.Transparent;
            this._MoveLeft.Image = ((System.Drawing.Image)(resources.GetObject("_MoveLeft.Image")));
            this._MoveLeft.Location = new System.Drawing.Point(259, 78);
            this._MoveLeft.Name = "_MoveLeft";
            this._MoveLeft.Size = new System.Drawing.Size(30, 30);
            this._MoveLeft.TabIndex = 10;
            this._MoveLeft.Click += new System.EventHandler(this._MoveLeft_Click);
            this._MoveLeft.MouseEnter += new System.EventHandler(this._MoveLeft_MouseOver);
            this._MoveLeft.MouseLeave += new System.EventHandler(this._MoveLeft_MouseLeave);
            // 
            // _MoveRight
            // 
            this._MoveRight.BackColor = System.Drawing.Color.Transparent;
            this._MoveRight.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this._MoveRight.Image = ((System.Drawing.Image)(resources.GetObject("_MoveRight.Image")));
            this._MoveRight.Location = new System.Drawing.Point(259, 36);
            this._MoveRight.Name = "_MoveRight";
            this._MoveRight.Size = new System.Drawing.Size(30, 30);
            this._MoveRight.TabIndex = 9;
            this._MoveRight.Click += new System.EventHandler(this._MoveRight_Click);
            this._MoveRight.MouseEnter += new System.EventHandler(this._MoveRight_MouseOver);
            this._MoveRight.MouseLeave += new System.EventHandler(this._MoveRight_MouseLeave);
            // 
            // _ListBox2
            // 
            this._ListBox2.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this._ListBox2.Location = new System.Drawing.Point(298, 36);
            this._ListBox2.Name = "_ListBox2";
            this._ListBox2.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._ListBox2.Size = new System.Drawing.Size(224, 173);
            this._ListBox2.Sorted = true;
            this._ListBox2.TabIndex = 1;
            // 
            // _ListBox1
            // 
            this._ListBox1.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this._ListBox1.Location = new System.Drawing.Point(26, 36);
            this._ListBox1.Name = "_ListBox1";
            this._ListBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._ListBox1.Size = new System.Drawing.Size(224, 173);
            this._ListBox1.Sorted = true;
            this._ListBox1.TabIndex = 0;
            this._ListBox1.SelectedIndexChanged += new System.EventHandler(this._ListBox1_SelectedIndexChanged);
            // 
            // SearchKeyword
            // 
            this.Controls.Add(this._Panel);
            this.Name = "SearchKeyword";
            this.Size = new System.Drawing.Size(548, 328);
            this._Panel.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		private void _Panel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		private void vScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
		
		}

		private void _ListBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}
				
		#region Events

		/// <summary>
		/// This copies rather than moves: selected terms stay in the available list and are added
		/// to the chosen list only if missing. The selection is cleared afterwards, so a second
		/// click does nothing until the user selects again.
		/// </summary>
		private void _MoveRight_Click(object sender, System.EventArgs e)
		{
			ListBox.SelectedObjectCollection items = _ListBox1.SelectedItems;
			if(items.Count > 0) {
				foreach(string item in items) {
					if( !_ListBox2.Items.Contains( item ) ) {
						_ListBox2.Items.Add( item );
					}
				}
				_ListBox1.ClearSelected();
				EnableArrows ();
			}
		}
		///////////////////////////////////////////
		private void _MoveLeft_Click(object sender, System.EventArgs e)
		{
			// SelectedIndices are ascending, so walking them from the end removes the highest
			// index first and the lower indices stay valid. Example: with 1 and 4 selected, it
			// removes 4, then 1.
			ListBox.SelectedIndexCollection selectedIndices = _ListBox2.SelectedIndices;
			int n = selectedIndices.Count;

			if( n > 0 )
			{
				for( int i = n - 1; i >= 0; --i )
				{
					int index = selectedIndices[i];
					_ListBox2.Items.RemoveAt( index );
				}
				EnableArrows ();
			}
		}
		///////////////////////////////////////////
		private void _MoveAllRight_Click(object sender, System.EventArgs e)
		{
			// Copies every available term that is not already chosen. EnableArrows runs only when
			// there was at least one term.
			string[] items = GetListBoxItems( _ListBox1 );
			if(items != null) 
			{
				int count = items.Length;
				if(count > 0) 
				{
					for(int i = 0; i < count; i++) 
					{
						if( !_ListBox2.Items.Contains( items[i] ) ) 
						{
							_ListBox2.Items.Add( items[i] );
						}
					}
					EnableArrows ();
				}
				_ListBox1.ClearSelected();
			}
		}
		///////////////////////////////////////////
		private void _MoveAllLeft_Click(object sender, System.EventArgs e)
		{
			string[] items = GetListBoxItems( _ListBox2 );
			if(items != null) 
			{
				int count = items.Length;
				if( count > 0 )
				{
					// Removing by position from the end empties the chosen list; the available
					// list is left untouched.
					for( int i = count - 1; i >= 0; --i )
					{
						_ListBox2.Items.RemoveAt( i );
					}
					EnableArrows ();
				}
			}
		}
		///////////////////////////////////////////
		private void _MoveRight_MouseEnter(object sender, System.EventArgs e)
		{
			if( _MoveRight.Enabled ) 
			{
                _MoveRight.Image = _ArrayRightBMP[0];
			}
		}
		///////////////////////////////////////////
		private void _MoveRight_MouseLeave(object sender, System.EventArgs e)
		{
			// The mouse-leave handlers reset the image by recomputing the resting state with
			// EnableArrows rather than remembering the image they replaced.
			EnableArrows ();
		}
		///////////////////////////////////////////
		private void _MoveAllRight_MouseLeave(object sender, System.EventArgs e)
		{
			EnableArrows ();
		}
		///////////////////////////////////////////
		private void _MoveLeft_MouseLeave(object sender, System.EventArgs e)
		{
			EnableArrows ();
		}
		///////////////////////////////////////////
		private void _MoveAllLeft_MouseLeave(object sender, System.EventArgs e)
		{
			EnableArrows ();
		}
		///////////////////////////////////////////
		private void _MoveRight_MouseOver(object sender, System.EventArgs e)
		{
			Label label = (Label) sender;
			// The hover image appears only when there is something to move; over an empty list the
			// grey image stays.
			if( !IsListBoxEmpty( _ListBox1 ) )
			{
                label.Image = _ArrayRightBMP[0];
			}
		}
		///////////////////////////////////////////
		private void _MoveAllRight_MouseOver(object sender, System.EventArgs e)
		{
			Label label = (Label) sender;
			if( !IsListBoxEmpty( _ListBox1 ) && _MoveRight.Enabled )
			{
                _MoveRight.Image = _ArrayRightBMP[0];
			}
		}
		///////////////////////////////////////////
		private void _MoveLeft_MouseOver(object sender, System.EventArgs e)
		{
			Label label = (Label) sender;
			if( !IsListBoxEmpty( _ListBox2 ) && _MoveRight.Enabled )
			{
                _MoveLeft.Image = _ArrayLeftBMP[0];
			}
		}
		///////////////////////////////////////////
		private void _MoveAllLeft_MouseOver(object sender, System.EventArgs e)
		{
			Label label = (Label) sender;
			if( !IsListBoxEmpty( _ListBox2 ) )
			{
                label.Image = _ArrayAllLeftBMP[1];
			}
		}

		private void label2_Click(object sender, System.EventArgs e)
		{
		
		}

        private void _customClose_clicked(object sender, EventArgs e)
        {
            //terminate scenario...
            _UICtrl.CloseImageManager();
            // The image manager is closed before the controller itself.
            _UICtrl.Close();
        }
        private void _customClose_MouseEnter(object sender, EventArgs e)
        {
            _customClose.ButtonLeftImage = _ArrayCloseBMP[1];
        }

        private void _customClose_MouseLeave(object sender, EventArgs e)
        {
            _customClose.ButtonLeftImage = _ArrayCloseBMP[0];
        }
        #region Search
        private void _customSearch_clicked(object sender, EventArgs e)
        {
            // For a non-empty chosen list, GetListBoxItems returns an array, so the search runs
            // with every chosen term.
            string[] items = GetListBoxItems( _ListBox2 );
            if( !IsListBoxEmpty( _ListBox2 ) )
            {
                if( _UICtrl._bSearchActive )
                {   // clear previous search
                    // A running search is cleared first so the new search starts from a cleared
                    // state.
                    _UICtrl.ClearKeywordSearch();
                }
                if(items != null) 
                {
                    _UICtrl.KeywordsSearch( items );
                    // The flag is set after the search call, and EnableArrows then shows the
                    // clear-search button as available.
                    _UICtrl._bSearchActive = true;
                    EnableArrows();
                }
            }
        }

        private void _customSearch_MouseEnter(object sender, EventArgs e)
        {
            // The hover image appears only when a search can run; otherwise the grey image stays.
            if( !IsListBoxEmpty( _ListBox2 ) )
            {
                _customSearch.ButtonLeftImage = _ArraySearchBMP[1];
            }
        }

        private void _customSearch_MouseLeave(object sender, EventArgs e)
        {
            EnableArrows();
        }
        #endregion

        #region  ClearSearch
        private void _customClearSearch_clicked(object sender, EventArgs e)
        {
            if( _UICtrl._bSearchActive )
            {
                // The flag is cleared before ClearKeywordSearch, and the chosen list is emptied,
                // so a later KeywordNotify will not refill it.
                _UICtrl._bSearchActive = false;
                _UICtrl.ClearKeywordSearch();
                for( int i=0; i<_ListBox2.Items.Count; i++ )
                {
                    // The first Clear empties the list, so Count drops to zero and the loop ends
                    // after one pass.
                    _ListBox2.Items.Clear();
                }
                EnableArrows();
            }
        }

        private void _customClearSearch_MouseEnter(object sender, EventArgs e)
        {
            // The hover image appears only while a search is active, matching when EnableArrows
            // shows the button as available.
            if( _UICtrl._bSearchActive )
            {
                _customClearSearch.ButtonLeftImage = _ArrayClearSearchBMP[1];
            }
        }		
        private void _customClearSearch_MouseLeave(object sender, EventArgs e)
        {
            EnableArrows();
        }
        #endregion

		#endregion Events
	}
}
