/*
 * Provides a panel for adding keywords to, and removing them from, the assets selected in the UI
 * controller. There are three sorted lists. _ListBox1 holds every known keyword. _ListBox2 holds
 * keywords on all selected assets plus those queued for assignment. _ListBox3 holds keywords on
 * only some of the selected assets. Moving a keyword right adds it to _ListBox2. Moving it left
 * out of _ListBox2 or _ListBox3 queues it in _StrRemoveKeywordsList. The Assign button confirms
 * and applies both sets through the controller, then rebuilds the lists. EnableArrows recomputes
 * every arrow and button image from the list contents, the remove list and the lock flag. It runs
 * after most changes and on each mouse-leave, so hover images never need to be undone by hand.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace IXVEVO.CUE.TALSALIA
{
	/// <summary>
	/// A user control whose only container is panel1. Every keyword read, string lookup and apply
	/// goes through the _UICtrl passed to the constructor, so the control cannot work without it.
	/// </summary>
	public class AssignKeyword : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Supplies the resource strings, the keyword list, the selected asset info, the apply and
        /// remove operations, and closing. The constructor sets it before Init runs, because every
        /// Init step reads it.
        /// </summary>
        private ByKeywordUICtrl _UICtrl;
        private System.Windows.Forms.Panel panel1;

        private UIControl.CustomButton _customClose;
        private UIControl.CustomButton _customAssign;
        private System.Windows.Forms.Panel _ModifyPanel;
        private System.Windows.Forms.Label _Delete;
        private System.Windows.Forms.ListBox _ListBox1;
        private System.Windows.Forms.ListBox _ListBox2;
        private System.Windows.Forms.ListBox _ListBox3;
        private System.Windows.Forms.Label _New;
        private System.Windows.Forms.Label _Edit;
        private System.Windows.Forms.Label _MoveAllLeft;
        private System.Windows.Forms.Label _MoveAllRight;
        private System.Windows.Forms.Label _MoveLeft;
        private System.Windows.Forms.Label _MoveRight;
        private System.Windows.Forms.Label _MoveLeftRemove;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private Bitmap[] _ArrayRightBMP = new Bitmap[3];
        private Bitmap[] _ArrayAllRightBMP = new Bitmap[3];
        private Bitmap[] _ArrayLeftBMP = new Bitmap[3];
        private Bitmap[] _ArrayAllLeftBMP = new Bitmap[3];
        /// <summary>
        /// _ArrayCloseBMP holds the normal look at index 0 and the hover look at 1. In the New,
        /// Edit, Delete and Apply arrays below, index 0 is the normal look, 1 the hover look and 2
        /// the greyed look, which differs from the arrow arrays.
        /// </summary>
        private Bitmap[] _ArrayCloseBMP = new Bitmap[2];
        private Bitmap[] _NewBMP = new Bitmap[3];
        private Bitmap[] _EditBMP = new Bitmap[3];
        private Bitmap[] _DeleteBMP = new Bitmap[3];
        private Bitmap[] _ApplyBMP = new Bitmap[3];

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Keywords queued for removal from the selected assets until a confirmed apply. The left
        /// arrows and the RemoveKeywords setter append to it, moving a keyword right again takes it
        /// out, and ClearRemoveKeywords empties it. Its count also enables the Assign button on its
        /// own.
        /// </summary>
        private System.Collections.ArrayList _StrRemoveKeywordsList;

        /// <summary>
        /// Created in LoadControlStrings. _ttipPanel attaches to the controller's _Panel rather
        /// than to a control of this class.
        /// </summary>
        private ToolTip _ttipList1, _ttipList2, _ttipList3, _ttipPanel, _ttipAdd, _ttipRemove;
        public Label _SelectLabel;
        private Label _steplabel;
        /// <summary>
        /// True when nothing has changed since construction or the last apply. Each move and
        /// double-click sets it to false, and _customClose_clicked reads it to decide whether to
        /// ask for confirmation before closing.
        /// </summary>
        public bool _bAssign = true;
        /// <summary>
        /// Only DisableAssign sets this, and nothing in this class sets it back to false. While it
        /// is true, every move, double-click and Assign click shows the message dialog instead, and
        /// EnableArrows draws the arrows and Assign greyed.
        /// </summary>
        private bool _bDisableAssign = false;
		/// <summary>
		/// The order is required. InitializeComponent creates the controls that Init touches.
		/// _UICtrl and the remove list must exist before Init, because GetKeywords reads both
		/// RemoveListCount and the controller's keyword data.
		/// </summary>
		public AssignKeyword(ByKeywordUICtrl uiCtrl)
		{
			InitializeComponent();

			_UICtrl = uiCtrl;
			_StrRemoveKeywordsList = new System.Collections.ArrayList();

            Init();
            _bAssign = true;
            // The mouse handlers of _MoveRight, _MoveLeft and _MoveLeftRemove are also wired in
            // InitializeComponent, so those fire twice per event. They are idempotent image swaps,
            // so the effect is the same.
            this._ListBox1.DoubleClick +=new EventHandler(_ListBox1_DoubleClick);

            this._MoveRight.MouseEnter += new EventHandler(this._MoveRight_MouseOver);
            this._MoveAllRight.MouseEnter += new EventHandler(this._MoveAllRight_MouseOver);
            this._MoveLeft.MouseEnter += new EventHandler(this._MoveLeft_MouseOver);
            this._MoveLeftRemove.MouseEnter += new EventHandler(this._MoveLeftRemove_MouseOver);
            this._MoveAllLeft.MouseEnter += new EventHandler(this._MoveAllLeft_MouseOver);
            this._MoveRight.MouseLeave += new EventHandler(this._MoveRight_MouseLeave);
            this._MoveAllRight.MouseLeave += new EventHandler(this._MoveAllRight_MouseLeave);
            this._MoveLeft.MouseLeave += new EventHandler(this._MoveLeft_MouseLeave);
            this._MoveLeftRemove.MouseLeave += new EventHandler(this._MoveLeftRemove_MouseLeave);
            this._MoveAllLeft.MouseLeave += new EventHandler(this._MoveAllLeft_MouseLeave);

            // The New, Edit and Delete hover handlers are wired only here, not in
            // InitializeComponent, so each fires once per event.
            this._New.MouseEnter += new EventHandler(this._New_MouseEnter);
            this._Edit.MouseEnter += new EventHandler(this._Edit_MouseEnter);
            this._Delete.MouseEnter += new EventHandler(this._Delete_MouseEnter);
            this._New.MouseLeave += new EventHandler(this._New_MouseLeave);
            this._Edit.MouseLeave += new EventHandler(this._Edit_MouseLeave);
            this._Delete.MouseLeave += new EventHandler(this._Delete_MouseLeave);
            // These buttons stay hidden; their hover handlers are still wired up.
            _MoveAllRight.Visible = false;
            _MoveAllLeft.Visible = false;
            _SelectLabel.Visible = true;

		}

        /// <summary>
        /// InitLabelBitmaps must come first, because it fills the image arrays and creates both
        /// custom buttons, which EnableArrows and LoadControlStrings then use. GetKeywords fills
        /// the lists before EnableArrows reads how full they are.
        /// </summary>
        private void Init()
        {
            InitLabelBitmaps();
            GetKeywords();
            EnableArrows();
            LoadControlStrings();
        }

        /// <summary>
        /// Loads every image from a res folder relative to the working directory. The Bitmap
        /// constructor throws when a file cannot be opened, so one missing image stops the whole
        /// control from being built. This method also builds the Assign and Close buttons.
        /// </summary>
        private void InitLabelBitmaps()
        {
            _ArrayCloseBMP[0] = new Bitmap(".\\res\\button_28_close.png");
            _ArrayCloseBMP[1] = new Bitmap(".\\res\\button_28_close_roll2.png");

            _ArrayRightBMP[0] = new Bitmap(".\\res\\moveRight_RL_30_roll.png");
            _ArrayRightBMP[1] = new Bitmap(".\\res\\mk-moveright-f3_RL_30x30.png");
            _ArrayRightBMP[2] = new Bitmap(".\\res\\mk-moveright-f4_RL_30x30.png");

            _ArrayAllRightBMP[0] = new Bitmap(".\\res\\mk-moverightall-f2.png");
            _ArrayAllRightBMP[1] = new Bitmap(".\\res\\mk-moverightall-f3.png");
            _ArrayAllRightBMP[2] = new Bitmap(".\\res\\mk-moverightall-f4.png");

            _ArrayLeftBMP[0] = new Bitmap(".\\res\\moveLeft_RL_30_roll.png");
            _ArrayLeftBMP[1] = new Bitmap(".\\res\\mk-moveleft-f3_RL_30x30.png");
            _ArrayLeftBMP[2] = new Bitmap(".\\res\\mk-moveleft-f4_RL_30x30.png");

            _ArrayAllLeftBMP[0] = new Bitmap(".\\res\\mk-moveleftall-f2.png");
            _ArrayAllLeftBMP[1] = new Bitmap(".\\res\\mk-moveleftall-f3.png");
            _ArrayAllLeftBMP[2] = new Bitmap(".\\res\\mk-moveleftall-f4.png");

            _NewBMP[0] = new Bitmap(".\\res\\mk-new_15.png");
            _NewBMP[1] = new Bitmap(".\\res\\mk-new-f2_15.png");
            _NewBMP[2] = new Bitmap(".\\res\\mk-new-f4_15.png");

            _EditBMP[0] = new Bitmap(".\\res\\mk-edit_15.png");
            _EditBMP[1] = new Bitmap(".\\res\\mk-edit-f2_15.png");
            _EditBMP[2] = new Bitmap(".\\res\\mk-edit-f4_15.png");

            _DeleteBMP[0] = new Bitmap(".\\res\\mk-delete_15.png");
            _DeleteBMP[1] = new Bitmap(".\\res\\mk-delete-f2_15.png");
            _DeleteBMP[2] = new Bitmap(".\\res\\mk-delete-f4_15.png");

            _ApplyBMP[0] = new Bitmap(".\\res\\button_28_apply.png");
            _ApplyBMP[1] = new Bitmap(".\\res\\button_28_apply_roll.png");
            _ApplyBMP[2] = new Bitmap(".\\res\\button_28_apply_grey.png");


            // The Location given here is temporary. It is replaced below, once the two button
            // widths have been made equal.
            _customAssign = new UIControl.CustomButton();
            _customAssign.BackColor = System.Drawing.Color.Black;
            _customAssign.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            _customAssign.Location = new System.Drawing.Point(416, 290);
            _customAssign.Name = "_customAssign";
            _customAssign.Size = new System.Drawing.Size(240, 88);
            _customAssign.TabIndex = 2;

            _customAssign.ButtonMouseEnter += new UIControl.ButtonMouseEnterHandler(_customAssign_MouseEnter);
            _customAssign.ButtonClicked += new UIControl.ButtonClickedHandler(_customAssign_clicked);
            _customAssign.ButtonMouseLeave += new UIControl.ButtonMouseLeaveHandler(_customAssign_MouseLeave);

            _customAssign.InitializeControl(new Bitmap(".\\res\\button_28_srch.png"),
                new Bitmap(".\\res\\Button_28_center.png"),
                new Bitmap(".\\res\\button_28_right.png"),
                _UICtrl.LoadResourceString("BK.Assign", "Assign"));
            // Position runs after InitializeControl for this button, so it lays out with the
            // caption already set.
            _customAssign.Position();

            _customAssign.ForeColor = System.Drawing.Color.Black;
            _customAssign.BackColor = System.Drawing.Color.FromArgb(205, 221, 245);

            _customAssign.Visible = true;


            // No Size or Location is set at this point. The width comes from InitializeControl and
            // the equalising step below, and the Location from panel1.Width.
            _customClose = new UIControl.CustomButton();
            _customClose.BackColor = System.Drawing.Color.Black;
            _customClose.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            _customClose.Name = "customButton2";

            _customClose.ButtonMouseEnter += new UIControl.ButtonMouseEnterHandler(_customClose_MouseEnter);
            _customClose.ButtonClicked += new UIControl.ButtonClickedHandler(_customClose_clicked);
            _customClose.ButtonMouseLeave += new UIControl.ButtonMouseLeaveHandler(_customClose_MouseLeave);

            _customClose.Position();
            _customClose.InitializeControl(new Bitmap(".\\res\\button_28_close.png"),
                new Bitmap(".\\res\\Button_28_center.png"),
                new Bitmap(".\\res\\button_28_right.png"),
                _UICtrl.LoadResourceString("BK.CloseBtn", "Close"));
            
            _customClose.ForeColor = System.Drawing.Color.Black;
            _customClose.BackColor = System.Drawing.Color.FromArgb(205, 221, 245);

            _customClose.Visible = true;

            // Both buttons are widened to the larger of the two widths so they match. The
            // locations are set afterwards because they depend on those final widths.
            if (_customClose.ButtonWidth > _customAssign.ButtonWidth)
            {
                _customAssign.ButtonWidth = _customClose.ButtonWidth;
            }
            else
            {
                _customClose.ButtonWidth = _customAssign.ButtonWidth;
            }

            // Worked example: with panel1 548 wide and both buttons 100 wide, Close sits at x =
            // 548 − 100 − 8 = 440. Assign sits at 548 − 100 − 100 − 24 = 324, so it ends at 424,
            // leaving a 16 px gap before Close.
            _customClose.Location = new System.Drawing.Point(panel1.Width - _customClose.Width - 8, 290);
            // The gap is 24 px: a 16 px space between the buttons plus the 8 px right margin used
            // for Close.
            _customAssign.Location = new System.Drawing.Point(panel1.Width - _customAssign.Width - _customClose.Width - 24, 290);

            // The buttons are added to panel1, not to this control, so their coordinates are
            // relative to panel1 and they draw over its background image.
            panel1.Controls.Add(_customAssign);
            panel1.Controls.Add(_customClose);
        }

        /// <summary>
        /// Needs _customAssign to exist, since it sets that button's tooltip, so it has to run
        /// after InitLabelBitmaps. Each resource string is looked up by key on every call.
        /// </summary>
        private void LoadControlStrings()
        {
            // The step label is two resource strings, each ending in a newline.
            _steplabel.Text = _UICtrl.LoadResourceString("BK.Assign1a") + Environment.NewLine;
            string StepsTotal = _UICtrl.LoadResourceString("BP.Assign3");
            // Reuses a three-step string and replaces every "3" with "2", since this panel has two
            // steps. Any other "3" in the text is changed as well.
            _steplabel.Text += StepsTotal.Replace("3", "2") + Environment.NewLine;

            label1.Text = _UICtrl.LoadResourceString("BK.AssignList1Text");
            label2.Text = _UICtrl.LoadResourceString("BK.AssignAllTitle");
            label3.Text = _UICtrl.LoadResourceString("BK.AssignSomelTitle");
            string New = _UICtrl.LoadResourceString("BK.NewBtn");
            string Delete = _UICtrl.LoadResourceString("BK.DeleteBtn");
            string Edit = _UICtrl.LoadResourceString("BK.EditBtn");
            // Trailing dots, as in "New...", are trimmed only when a localized label exceeds the
            // listed lengths, to save room in the fixed-size labels.
            char[] toTrim = { '.' };
            // Each label has its own threshold: New more than 8 characters, Delete more than 10,
            // Edit more than 9. Only trailing dots are removed, so "New..." at 6 characters is
            // kept as it is.
            if (New.Length > 8)
            {
                New = New.TrimEnd(toTrim);
            }
            if (Delete.Length > 10)
            {
                Delete = Delete.TrimEnd(toTrim);
            }
            if (Edit.Length > 9)
            {
                Edit = Edit.TrimEnd(toTrim);
            }
            _New.Text = New;
            _Delete.Text = Delete;
            _Edit.Text = Edit;
            // Longer labels are right-aligned so the text does not overlap the image, which is
            // aligned on the left.
            if (_New.Text.Length > 9)
            {
                _New.TextAlign = ContentAlignment.MiddleRight;
            }
            if (_Edit.Text.Length > 10)
            {
                _Edit.TextAlign = ContentAlignment.MiddleRight;
            }
            if (_Delete.Text.Length > 10)
            {
                _Delete.TextAlign = ContentAlignment.MiddleRight;
            }
            _SelectLabel.Text = _UICtrl.LoadResourceString("BK.AssignPanelText");
            _customAssign.ButtonTooltip = _UICtrl.LoadResourceString("BK.AssignBtnWT");

            // Each list and its heading label share one ToolTip instance and the same text, so
            // hovering either one shows the same hint.
            _ttipList1 = new ToolTip();
            _ttipList1.SetToolTip(_ListBox1, _UICtrl.LoadResourceString("BK.AssignList1WT"));
            _ttipList1.SetToolTip(label1, _UICtrl.LoadResourceString("BK.AssignList1WT"));

            _ttipList2 = new ToolTip();
            _ttipList2.SetToolTip(_ListBox2, _UICtrl.LoadResourceString("BK.AssignList2WT"));
            _ttipList2.SetToolTip(label2, _UICtrl.LoadResourceString("BK.AssignList2WT"));

            _ttipList3 = new ToolTip();
            _ttipList3.SetToolTip(_ListBox3, _UICtrl.LoadResourceString("BK.AssignList3WT"));
            _ttipList3.SetToolTip(label3, _UICtrl.LoadResourceString("BK.AssignList3WT"));

            _ttipPanel = new ToolTip();
            _ttipPanel.SetToolTip(_UICtrl._Panel, _UICtrl.LoadResourceString("BK.AssignPanelWT"));

            _ttipAdd = new ToolTip();
            _ttipAdd.SetToolTip(_MoveRight, _UICtrl.LoadResourceString("BK.AssignAddBtnWT"));

            _ttipRemove = new ToolTip();
            // One ToolTip serves both left arrows with the same removal text.
            _ttipRemove.SetToolTip(_MoveLeft, _UICtrl.LoadResourceString("BK.AssignRemoveBtnWT"));
            _ttipRemove.SetToolTip(_MoveLeftRemove, _UICtrl.LoadResourceString("BK.AssignRemoveBtnWT"));
        }

        /// <summary>
        /// Chooses the images for each arrow: index 1 is the enabled look and index 2 the greyed
        /// look; index 0 is the hover image set by the MouseOver handlers. The Assign button is
        /// enabled when there is anything to add or anything queued for removal. When the panel is
        /// locked, the closing _bDisableAssign check overrides all earlier choices, so it must stay last.
        /// </summary>
        private void EnableArrows()
        {
            // Edit and Delete use the normal image (index 0) whenever _ListBox1 has items, even
            // when nothing is selected. Their hover handlers are what check the selection.
            if (this.IsListBoxEmpty(_ListBox1))
            {
                _MoveRight.Image = _ArrayRightBMP[2];
                _MoveAllRight.Image = _ArrayAllRightBMP[2];
                _Delete.Image = _DeleteBMP[2];
                _Edit.Image = _EditBMP[2];
            }
            else
            {
                _MoveRight.Image = _ArrayRightBMP[1];
                _MoveAllRight.Image = _ArrayAllRightBMP[1];
                _Delete.Image = _DeleteBMP[0];
                _Edit.Image = _EditBMP[0];
            }

            if (this.IsListBoxEmpty(_ListBox2))
            {
                _MoveLeft.Image = _ArrayLeftBMP[2];
                _MoveAllLeft.Image = _ArrayAllLeftBMP[2];

                 _customAssign.ButtonLeftImage = _ApplyBMP[2];
            }
            else
            {
                _MoveLeft.Image = _ArrayLeftBMP[1];
                _MoveAllLeft.Image = _ArrayAllLeftBMP[1];
                
                if (!_bDisableAssign)
                {
                    _customAssign.ButtonLeftImage = _ApplyBMP[0];
                    _customAssign.ForeColor = Color.Black;
                }
            }

            // _MoveLeftRemove follows _ListBox3 only. _MoveLeft, set above, follows _ListBox2.
            if (this.IsListBoxEmpty(_ListBox3))
            {
                _MoveLeftRemove.Image = _ArrayLeftBMP[2];
            }
            else
            {
                _MoveLeftRemove.Image = _ArrayLeftBMP[1];
            }

            

            // This check supersedes the Assign image chosen in the _ListBox2 branch above, because
            // pending removals alone also enable Assign.
            if ((!this.IsListBoxEmpty(_ListBox2)) || (this.RemoveListCount > 0))
            {
                _customAssign.ButtonLeftImage = _ApplyBMP[0];
                _customAssign.ForeColor = Color.Black;
            }
            else
            {
                _customAssign.ButtonLeftImage = _ApplyBMP[2];
                _customAssign.ForeColor = SystemColors.ControlDarkDark;
            }
            if (_bDisableAssign)
            {
                _customAssign.ButtonLeftImage = _ApplyBMP[2];
                _customAssign.ForeColor = SystemColors.ControlDarkDark;
                _MoveLeft.Image = _ArrayLeftBMP[2];
                _MoveLeftRemove.Image = _ArrayLeftBMP[2];
                _MoveRight.Image = _ArrayRightBMP[2];
            }
        }

        /// <summary>
        /// Public emptiness test used throughout. A list with zero items counts as empty.
        /// </summary>
        public bool IsListBoxEmpty(ListBox listBox)
        {
            if (listBox.Items.Count <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only _ListBox1 is cleared before the rebuild. GetKeywords clears _ListBox3 itself, while
        /// _ListBox2 keeps its items.
        /// </summary>
        public void KeywordNotify()
        {
            // Clearing comes first because GetKeywords only adds keywords that are missing and
            // never removes any. Without it, deleted keywords would stay in _ListBox1.
            // EnableArrows is not called here, so the images update on the caller's next refresh.
            this.ClearListBox( _ListBox1 );
            GetKeywords();
        }

        /// <summary>
        /// Reflects a renamed or deleted keyword in the lists. A null strNewItem means a delete.
        /// _ListBox1 gets only the removal here; it is refilled through KeywordNotify.
        /// </summary>
        public void RemoveAddItem(string strOldItem, 
                                        string strNewItem)
        {
            // ListBox item lookups use Equals, so strings match by value. The old name is removed
            // from each list where it appears.
            if (this._ListBox1.Items.Contains(strOldItem))
            {
                this._ListBox1.Items.Remove(strOldItem);
            }

            if (this._ListBox2.Items.Contains(strOldItem))
            {
                this._ListBox2.Items.Remove(strOldItem);
                // The new name is added only to lists that held the old name, and only once. The
                // sorted lists place it in order.
                if (strNewItem != null)
                {
                    if (!this._ListBox2.Items.Contains(strNewItem))
                    {
                        this._ListBox2.Items.Add(strNewItem);
                    }
                }
            }

            if (this._ListBox3.Items.Contains(strOldItem))
            {
                this._ListBox3.Items.Remove(strOldItem);
                if (strNewItem != null)
                {
                    if (!this._ListBox3.Items.Contains(strNewItem))
                    {
                        this._ListBox3.Items.Add(strNewItem);
                    }
                }
            }
        }

        /// <summary>
        /// Removes items one by one from the front until none remain, which leaves the list empty
        /// just as Items.Clear would.
        /// </summary>
        private void ClearListBox(ListBox listbox)
        {
            while(listbox.Items.Count > 0)
            {
                listbox.Items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Rebuilds the three lists. _ListBox1 holds every known keyword, and _ListBox3 first
        /// collects every keyword found on any selected picture, skipping pending removals.
        /// Keywords present on every selected picture are then copied into _ListBox2 and taken out
        /// of _ListBox3. For example, with pictures {a,b} and {a,c}, _ListBox2 holds a and
        /// _ListBox3 holds b and c.
        /// </summary>
        private void GetKeywords()
        {
            // When the controller returns null, _ListBox1 keeps whatever it held. Duplicate titles
            // in the array are added only once.
            string[] keywordsList = _UICtrl.KeywordList;
            
            if (null != keywordsList)
            {
                foreach(string keyword in keywordsList)
                {
                    if (!_ListBox1.Items.Contains(keyword))
                    {
                        _ListBox1.Items.Add(keyword);
                    }
                }
            }

            // After this, the alphabetically first keyword is the only one selected, so Edit and
            // Delete have a target as soon as the list is rebuilt.
            this.ClearSelectionFocus(_ListBox1);

            if (!this.IsListBoxEmpty(_ListBox1))
            {
                _ListBox1.SelectedIndex = 0;
            }

            // Now go through the select assets keyword collection
            // To know which keywords need be added to _ListBox3
            this._ListBox3.Items.Clear();
            int count = 0;
            // With zero selected assets this loop does nothing. _ListBox3 then stays empty and no
            // keyword can qualify for _ListBox2 below.
            for(int index = 0; index < this._UICtrl.SelectedAssetInfo.Length; ++index)
            {
                foreach(AssetManagement.KeywordProxy keywordPro in this._UICtrl.SelectedAssetInfo[index].Keywords)
                {
                    if(!this._ListBox3.Items.Contains(keywordPro.Title))
                    {
                        bool bQueuedForRemoval = false;
                        // A keyword the user has already queued for removal is left out, so
                        // refreshing the lists does not bring it back before the change is
                        // applied.
                        if(RemoveListCount > 0)
                        {
                            // Titles are compared by string value against the snapshot array that
                            // RemoveKeywords returns.
                            foreach(string s in this.RemoveKeywords)
                            {
                                if(s == keywordPro.Title)
                                {
                                    bQueuedForRemoval = true; 
                                }
                            }
                        }
                        if(!bQueuedForRemoval)
                        {
                            ++count;
                            this._ListBox3.Items.Add(keywordPro.Title);
                        }
                    }
                }
            }

            // Pick Keywords associated with all the selected asset,
            // and add to _ListBox2
            foreach(string s in this._ListBox3.Items)
            {
                bool bCandidate = false;

                for(int i = 0; i < this._UICtrl.SelectedAssetInfo.Length; ++i)
                {
                    bCandidate = false;
                    foreach(AssetManagement.KeywordProxy keywordPro in this._UICtrl.SelectedAssetInfo[i].Keywords)
                    {
                        if(s == keywordPro.Title)
                        {
                            bCandidate = true;
                            break;
                        }
                    }
                    if(!bCandidate)
                    {
                        break;
                    }
                    else if(bCandidate && i == this._UICtrl.SelectedAssetInfo.Length - 1)
                    {
                        // A title already in _ListBox2, whether left from an earlier build or
                        // moved right by the user, is not added twice.
                        if(this._ListBox2.Items.Contains(s))
                        {
                            break;
                        }

                        this._ListBox2.Items.Add(s);
                        break;
                    }
                }
            }
         
            // Keywords on all the selected assets are not listed in _ListBox3
            foreach(string s in this._ListBox2.Items)
            {
                // This also drops titles the user moved right this session that sit on only some
                // assets, so a keyword is never shown in both right-hand lists.
                if(this._ListBox3.Items.Contains(s))
                {
                    this._ListBox3.Items.Remove(s);
                }
            }
         }

        /// <summary>
        /// Public, so the controller can drop pending removals too. Here it runs only after a
        /// confirmed removal.
        /// </summary>
        public void ClearRemoveKeywords()
        {
            _StrRemoveKeywordsList.Clear();
        }

        /// <summary>
        /// Appends without a duplicate check. RemoveItemsFromRemoveList, through ArrayList.Remove,
        /// takes out only the first matching copy.
        /// </summary>
        private void AddItemToRemoveList(string strKeyword)
        {
            _StrRemoveKeywordsList.Add(strKeyword);
        }

        private void RemoveItemsFromRemoveList(string strKeyword)
        {
            _StrRemoveKeywordsList.Remove(strKeyword);
        }

        /// <summary>
        /// Read by EnableArrows, GetKeywords and both button handlers to tell whether removals are
        /// pending.
        /// </summary>
        private int RemoveListCount
        {
            get
            {
                return _StrRemoveKeywordsList.Count;
            }
        }

        /// <summary>
        /// The getter returns a snapshot copy, so callers can hold it while the list is cleared.
        /// The setter appends rather than replaces, so duplicates are possible.
        /// </summary>
        public string[] RemoveKeywords
        {
            get
            {
                // The array is sized from the count and filled with CopyTo in queue order. It
                // holds strings, since every path that fills the list adds strings.
                string[] temp = new string [_StrRemoveKeywordsList.Count];
                _StrRemoveKeywordsList.CopyTo(temp);

                return temp;
            }
            set
            {
                foreach(string keyword in value)
                {
                    this.AddItemToRemoveList(keyword);
                }
            }
        }

        /// <summary>
        /// Returns null for an empty list, so callers must check for null. If the enumerator runs
        /// out early, the remaining slots stay null. If the list changes during enumeration,
        /// InvalidOperationException is traced and the partial array is returned.
        /// </summary>
        private string[] GetListBoxItems(ListBox listBox)
        {
            string[] strItems = null;

            int count = listBox.Items.Count;
            if (count > 0)
            {
                strItems = new string[count];
                
                System.Collections.IEnumerator enumerator = listBox.Items.GetEnumerator();
                try
                {
                    bool bNeedNextMove = true;
                    // Reset puts the enumerator before the first item, so the first MoveNext lands
                    // on item 0.
                    enumerator.Reset();
                    for (int i = 0; i < count; ++i)
                    {
                        bNeedNextMove = enumerator.MoveNext();

                        strItems[i] = (string)enumerator.Current;

                        if (!bNeedNextMove)
                        {
                            break;
                        }
                    }
                }
                catch (System.InvalidOperationException e)
                {
                    System.Diagnostics.Trace.WriteLine("SearchKeyword: Exception occured: " + e.ToString());
                }
            }

            return strItems;
        }

        /// <summary>
        /// The argument is ignored; it always clears the selection in _ListBox1.
        /// </summary>
        public void ClearSelectionFocus(ListBox listBox)
        {
            // Deselects each index in turn. In this multi-select list, that leaves nothing
            // selected.
            for(int i = 0; i < this._ListBox1.Items.Count; ++i)
            {
                this._ListBox1.SetSelected(i, false);
            }
        }

        /// <summary>
        /// Selects the first item in _ListBox1 that equals strKeyword. GetListBoxItems returns null
        /// for an empty list, so this should only be called when the list has items.
        /// </summary>
        public void SetSelectionFocus(string strKeyword)
        {
            // Indexes match _ListBox1 positions because GetListBoxItems copies the items in list
            // order.
            string[] strItems = this.GetListBoxItems(_ListBox1);
            int index = 0;
            // In a multi-extended list, setting SelectedIndex adds to the selection, so the list
            // is cleared first to leave only the match selected. When nothing matches, the list is
            // left with no selection.
            this.ClearSelectionFocus(_ListBox1);
            foreach(string item in strItems)
            {
                if (item == strKeyword)
                {
                    this._ListBox1.SelectedIndex = index;
                    
                    return;
                }

                ++index;
            }
        }

        /// <summary>
        /// Locks the panel after an apply has cleared the picture selection. The flag is set before
        /// EnableArrows so the arrows and the Assign button are drawn disabled. The right and
        /// some-pictures lists are then emptied, since no pictures are selected.
        /// </summary>
        private void DisableAssign()
        {
            _bDisableAssign = true;
            EnableArrows();
            ClearListBox(_ListBox2);
            ClearListBox(_ListBox3);
            ClearListBox(_ListBox2);

        }

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AssignKeyword));
            this.panel1 = new System.Windows.Forms.Panel();
            this._steplabel = new System.Windows.Forms.Label();
            this._SelectLabel = new System.Windows.Forms.Label();
            this._ModifyPanel = new System.Windows.Forms.Panel();
            this._Edit = new System.Windows.Forms.Label();
            this._New = new System.Windows.Forms.Label();
            this._Delete = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._MoveLeftRemove = new System.Windows.Forms.Label();
            this._ListBox3 = new System.Windows.Forms.ListBox();
            this._MoveAllLeft = new System.Windows.Forms.Label();
            this._MoveAllRight = new System.Windows.Forms.Label();
            this._MoveLeft = new System.Windows.Forms.Label();
            this._MoveRight = new System.Windows.Forms.Label();
            this._ListBox2 = new System.Windows.Forms.ListBox();
            this._ListBox1 = new System.Windows.Forms.ListBox();
            this.panel1.SuspendLayout();
            this._ModifyPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this._steplabel);
            this.panel1.Controls.Add(this._SelectLabel);
            this.panel1.Controls.Add(this._ModifyPanel);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this._MoveLeftRemove);
            this.panel1.Controls.Add(this._ListBox3);
            this.panel1.Controls.Add(this._MoveAllLeft);
            this.panel1.Controls.Add(this._MoveAllRight);
            this.panel1.Controls.Add(this._MoveLeft);
            this.panel1.Controls.Add(this._MoveRight);
            this.panel1.Controls.Add(this._ListBox2);
            this.panel1.Controls.Add(this._ListBox1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(548, 328);
            this.panel1.TabIndex = 5;
            // 
            // _steplabel
            // 
            this._steplabel.BackColor = System.Drawing.Color.Transparent;
            this._steplabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._steplabel.Location = new System.Drawing.Point(324, 189);
            this._steplabel.Name = "_steplabel";
            this._steplabel.Size = new System.Drawing.Size(206, 86);
            this._steplabel.TabIndex = 24;
            // 
            // _SelectLabel
            // 
            this._SelectLabel.BackColor = System.Drawing.Color.Transparent;
            this._SelectLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._SelectLabel.ForeColor = System.Drawing.Color.Black;
            this._SelectLabel.Location = new System.Drawing.Point(16, 216);
            this._SelectLabel.Name = "_SelectLabel";
            this._SelectLabel.Size = new System.Drawing.Size(256, 13);
            this._SelectLabel.TabIndex = 23;
            this._SelectLabel.Text = "Selected Pictures";
            // 
            // _ModifyPanel
            // 
            this._ModifyPanel.BackColor = System.Drawing.Color.Transparent;
            this._ModifyPanel.Controls.Add(this._Edit);
            this._ModifyPanel.Controls.Add(this._New);
            this._ModifyPanel.Controls.Add(this._Delete);
            this._ModifyPanel.Location = new System.Drawing.Point(16, 174);
            this._ModifyPanel.Name = "_ModifyPanel";
            this._ModifyPanel.Size = new System.Drawing.Size(285, 34);
            this._ModifyPanel.TabIndex = 7;
            // 
            // _Edit
            // 
            this._Edit.BackColor = System.Drawing.Color.Transparent;
            this._Edit.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._Edit.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(94)), ((System.Byte)(112)), ((System.Byte)(136)));
            this._Edit.Image = ((System.Drawing.Image)(resources.GetObject("_Edit.Image")));
            this._Edit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._Edit.Location = new System.Drawing.Point(192, 0);
            this._Edit.Name = "_Edit";
            this._Edit.Size = new System.Drawing.Size(90, 34);
            this._Edit.TabIndex = 1;
            this._Edit.Text = "Edit";
            this._Edit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._Edit.Click += new System.EventHandler(this._Edit_Click);
            // 
            // _New
            // 
            this._New.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._New.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(94)), ((System.Byte)(112)), ((System.Byte)(136)));
            this._New.Image = ((System.Drawing.Image)(resources.GetObject("_New.Image")));
            this._New.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._New.Location = new System.Drawing.Point(0, 0);
            this._New.Name = "_New";
            this._New.Size = new System.Drawing.Size(90, 32);
            this._New.TabIndex = 0;
            this._New.Text = "New...";
            this._New.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._New.Click += new System.EventHandler(this._New_Click);
            // 
            // _Delete
            // 
            this._Delete.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._Delete.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(94)), ((System.Byte)(112)), ((System.Byte)(136)));
            this._Delete.Image = ((System.Drawing.Image)(resources.GetObject("_Delete.Image")));
            this._Delete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._Delete.Location = new System.Drawing.Point(96, 0);
            this._Delete.Name = "_Delete";
            this._Delete.Size = new System.Drawing.Size(96, 32);
            this._Delete.TabIndex = 2;
            this._Delete.Text = "Delete";
            this._Delete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._Delete.Click += new System.EventHandler(this._Delete_Click);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(308, 98);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(224, 16);
            this.label3.TabIndex = 21;
            this.label3.Text = "Some of the selected pictuers";
            this.label3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(308, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(224, 16);
            this.label2.TabIndex = 20;
            this.label2.Text = "All the selected pictures";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(16, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(220, 16);
            this.label1.TabIndex = 19;
            this.label1.Text = "Available keywords";
            this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // _MoveLeftRemove
            // 
            this._MoveLeftRemove.BackColor = System.Drawing.Color.Transparent;
            this._MoveLeftRemove.Image = ((System.Drawing.Image)(resources.GetObject("_MoveLeftRemove.Image")));
            this._MoveLeftRemove.Location = new System.Drawing.Point(272, 129);
            this._MoveLeftRemove.Name = "_MoveLeftRemove";
            this._MoveLeftRemove.Size = new System.Drawing.Size(30, 30);
            this._MoveLeftRemove.TabIndex = 18;
            this._MoveLeftRemove.Click += new System.EventHandler(this._MoveLeftRemove_Click);
            this._MoveLeftRemove.MouseEnter += new System.EventHandler(this._MoveLeftRemove_MouseOver);
            this._MoveLeftRemove.MouseLeave += new System.EventHandler(this._MoveLeftRemove_MouseLeave);
            // 
            // _ListBox3
            // 
            this._ListBox3.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this._ListBox3.Location = new System.Drawing.Point(308, 115);
            this._ListBox3.Name = "_ListBox3";
            this._ListBox3.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._ListBox3.Size = new System.Drawing.Size(224, 56);
            this._ListBox3.Sorted = true;
            this._ListBox3.TabIndex = 17;
            // 
            // _MoveAllLeft
            // 
            this._MoveAllLeft.BackColor = System.Drawing.Color.Transparent;
            this._MoveAllLeft.Image = ((System.Drawing.Image)(resources.GetObject("_MoveAllLeft.Image")));
            this._MoveAllLeft.Location = new System.Drawing.Point(8, 288);
            this._MoveAllLeft.Name = "_MoveAllLeft";
            this._MoveAllLeft.Size = new System.Drawing.Size(40, 32);
            this._MoveAllLeft.TabIndex = 16;
            this._MoveAllLeft.Visible = false;
            // 
            // _MoveAllRight
            // 
            this._MoveAllRight.BackColor = System.Drawing.Color.Transparent;
            this._MoveAllRight.Image = ((System.Drawing.Image)(resources.GetObject("_MoveAllRight.Image")));
            this._MoveAllRight.Location = new System.Drawing.Point(8, 256);
            this._MoveAllRight.Name = "_MoveAllRight";
            this._MoveAllRight.Size = new System.Drawing.Size(40, 32);
            this._MoveAllRight.TabIndex = 15;
            this._MoveAllRight.Visible = false;
            // 
            // _MoveLeft
            // 
            this._MoveLeft.BackColor = System.Drawing.Color.Transparent;
            this._MoveLeft.Image = ((System.Drawing.Image)(resources.GetObject("_MoveLeft.Image")));
            this._MoveLeft.Location = new System.Drawing.Point(272, 62);
            this._MoveLeft.Name = "_MoveLeft";
            this._MoveLeft.Size = new System.Drawing.Size(30, 30);
            this._MoveLeft.TabIndex = 14;
            this._MoveLeft.Click += new System.EventHandler(this._MoveLeft_Click);
            this._MoveLeft.MouseEnter += new System.EventHandler(this._MoveLeft_MouseOver);
            this._MoveLeft.MouseLeave += new System.EventHandler(this._MoveLeft_MouseLeave);
            // 
            // _MoveRight
            // 
            this._MoveRight.BackColor = System.Drawing.Color.Transparent;
            this._MoveRight.ForeColor = System.Drawing.Color.DimGray;
            this._MoveRight.Image = ((System.Drawing.Image)(resources.GetObject("_MoveRight.Image")));
            this._MoveRight.Location = new System.Drawing.Point(272, 24);
            this._MoveRight.Name = "_MoveRight";
            this._MoveRight.Size = new System.Drawing.Size(30, 30);
            this._MoveRight.TabIndex = 13;
            this._MoveRight.Click += new System.EventHandler(this._MoveRight_Click);
            this._MoveRight.MouseEnter += new System.EventHandler(this._MoveRight_MouseOver);
            this._MoveRight.MouseLeave += new System.EventHandler(this._MoveRight_MouseLeave);
            // 
            // _ListBox2
            // 
            this._ListBox2.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this._ListBox2.Location = new System.Drawing.Point(308, 24);
            this._ListBox2.Name = "_ListBox2";
            this._ListBox2.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._ListBox2.Size = new System.Drawing.Size(224, 69);
            this._ListBox2.Sorted = true;
            this._ListBox2.TabIndex = 9;
            // 
            // _ListBox1
            // 
            this._ListBox1.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this._ListBox1.Location = new System.Drawing.Point(16, 24);
            this._ListBox1.Name = "_ListBox1";
            this._ListBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._ListBox1.Size = new System.Drawing.Size(250, 147);
            this._ListBox1.Sorted = true;
            this._ListBox1.TabIndex = 8;
            // 
            // AssignKeyword
            // 
            this.Controls.Add(this.panel1);
            this.Name = "AssignKeyword";
            this.Size = new System.Drawing.Size(548, 328);
            this.panel1.ResumeLayout(false);
            this._ModifyPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region Event Handlers
        /// <summary>
        /// Arrows are refreshed after the dialog in case it added the first keyword to an empty
        /// list.
        /// </summary>
        private void _New_Click(object sender, System.EventArgs e)
		{
            // ShowDialog blocks until the dialog closes. The dialog gets both the controller and
            // this control, so it can reach back into the lists.
            CreateKeyword newKeywords = new CreateKeyword(_UICtrl, this);
            newKeywords.ShowDialog();
            this.EnableArrows();
		}

		/// <summary>
		/// Arrows are refreshed only when the delete emptied the list. Otherwise the next
		/// mouse-leave refreshes them.
		/// </summary>
		private void _Delete_Click(object sender, System.EventArgs e)
		{		
            // With several keywords selected, SelectedItem gives only the first one, so only that
            // one is passed to the dialog.
            System.Windows.Forms.ListBox.SelectedIndexCollection selection = this._ListBox1.SelectedIndices;
            if(selection.Count > 0)
            {
                DeleteKeyword deleteKeyword = new DeleteKeyword (_UICtrl, this,  this._ListBox1.SelectedItem.ToString());
                deleteKeyword.ShowDialog();
            }
            if(IsListBoxEmpty(_ListBox1))
            {
                EnableArrows();
            }
		}

		/// <summary>
		/// Works the same way as delete: one keyword, the first selected. The arrows are not
		/// refreshed here. The next mouse-leave on Edit refreshes them.
		/// </summary>
		private void _Edit_Click(object sender, System.EventArgs e)
		{
            System.Windows.Forms.ListBox.SelectedIndexCollection selection = this._ListBox1.SelectedIndices;
            if (selection.Count > 0)
            {
                EditKeyword renameKeyword = new EditKeyword(_UICtrl, this, this._ListBox1.SelectedItem.ToString());
                renameKeyword.ShowDialog();
            }
		}

        /// <summary>
        /// Each mouse-leave handler restores the image by recomputing everything in EnableArrows,
        /// rather than remembering the image shown before the hover.
        /// </summary>
        private void _MoveRight_MouseLeave(object sender, EventArgs e)
        {
            this.EnableArrows();
        }

        private void _MoveAllRight_MouseLeave(object sender, EventArgs e)
        {
            this.EnableArrows();
        }

        private void _MoveLeft_MouseLeave(object sender, EventArgs e)
        {
            this.EnableArrows();
        }

        private void _MoveAllLeft_MouseLeave(object sender, EventArgs e)
        {
            this.EnableArrows();
        }

        /// <summary>
        /// The hover image is shown only when the panel is unlocked and there is something to move.
        /// Otherwise the greyed image from EnableArrows stays.
        /// </summary>
        private void _MoveRight_MouseOver(object sender, EventArgs e)
        {
            if (!_bDisableAssign)
            {
                Label lb = (Label)sender;
                if (!IsListBoxEmpty(_ListBox1) && lb.Enabled)
                {
                    lb.Image = _ArrayRightBMP[0];
                }
            }
        }

        private void _MoveAllRight_MouseOver(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            if (!IsListBoxEmpty(_ListBox1))
            {
                lb.Image = _ArrayAllRightBMP[1];
            }
        }

        /// <summary>
        /// Same rule as the right arrow, but it checks _ListBox2, the list this arrow moves from.
        /// </summary>
        private void _MoveLeft_MouseOver(object sender, EventArgs e)
        {
            if (!_bDisableAssign)
            {
                Label lb = (Label)sender;
                if (!IsListBoxEmpty(_ListBox2) && lb.Enabled)
                {
                    lb.Image = _ArrayLeftBMP[0];
                }
            }
        }

        private void _MoveAllLeft_MouseOver(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            if (!IsListBoxEmpty(_ListBox2))
            {
                lb.Image = _ArrayAllLeftBMP[1];
            }
        }

        /// <summary>
        /// New is never greyed, so it always takes the hover image and the blue hover text.
        /// </summary>
        private void _New_MouseEnter(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            lb.Image = _NewBMP[1];
            lb.ForeColor = Color.FromArgb(44, 87, 177);
        }

        /// <summary>
        /// The hover look appears only when a keyword is selected. MouseLeave then resets the text
        /// to the designer's colour, and EnableArrows resets the image.
        /// </summary>
        private void _Edit_MouseEnter(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            if (!IsListBoxEmpty(_ListBox1))
            {
                System.Windows.Forms.ListBox.SelectedObjectCollection selection = this._ListBox1.SelectedItems;
                if (0 < selection.Count)
                {
                    lb.Image = _EditBMP[1];
                    lb.ForeColor = Color.FromArgb(44, 87, 177);
                }
            }
        }

        private void _Delete_MouseEnter(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            if (!IsListBoxEmpty(_ListBox1))
            {
                System.Windows.Forms.ListBox.SelectedObjectCollection selection = this._ListBox1.SelectedItems;
                if (0 < selection.Count)
                {
                    lb.Image = _DeleteBMP[1];
                    lb.ForeColor = Color.FromArgb(44, 87, 177);
                }
            }
        }

        /// <summary>
        /// Resets the image directly, since New has no greyed state for EnableArrows to choose.
        /// </summary>
        private void _New_MouseLeave(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            lb.Image = _NewBMP[0];
            lb.ForeColor = Color.FromArgb(94, 112, 136);
        }

        private void _Edit_MouseLeave(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            lb.ForeColor = Color.FromArgb(94, 112, 136);
            this.EnableArrows();
        }

        private void _Delete_MouseLeave(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            lb.ForeColor = Color.FromArgb(94, 112, 136);
            this.EnableArrows();
        }

        /// <summary>
        /// Queues the selected available keywords for assignment. If a keyword was queued for
        /// removal earlier, it is taken back out of the remove list so that it is not both removed
        /// and assigned.
        /// </summary>
        private void _MoveRight_Click(object sender, System.EventArgs e)
        {
            if (!_bDisableAssign)
            {
                System.Windows.Forms.ListBox.SelectedObjectCollection selection = this._ListBox1.SelectedItems;

                if (0 < selection.Count)
                {
                    // Keywords already in _ListBox2 are skipped. A keyword added here also leaves
                    // the remove list, so an earlier left move is undone.
                    foreach (string item in selection)
                    {
                        if (this._ListBox2.Items.Contains(item))
                        {
                            continue;
                        }
                        else
                        {
                            this._ListBox2.Items.Add(item);
                            if (this._StrRemoveKeywordsList.Contains(item))
                            {
                                this.RemoveItemsFromRemoveList(item);
                            }
                        }
                    }
                    // Clearing the selection afterwards leaves _ListBox1 with nothing selected.
                    // Edit and Delete then show no hover until the user selects again.
                    _ListBox1.ClearSelected();
                    this.EnableArrows();
                    // The changed flag is set only when something was selected, so a click with no
                    // selection changes nothing.
                    _bAssign = false;
                }
            }
            else
            {
                MsgDlg dlg = new MsgDlg(this._UICtrl.LoadResourceString("BPK.Text1"), this._UICtrl.LoadResourceString("BPK.Text2"), this._UICtrl.LoadResourceString("BPK.Text3"), this._UICtrl.LoadResourceString("BPK.Title"));
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Moves the selected keywords out of the "all pictures" list. Only keywords that
        /// SelectedValidKeyword accepts are queued for removal from the pictures. The others were
        /// added in this session and are simply dropped from the list.
        /// </summary>
        private void _MoveLeft_Click(object sender, System.EventArgs e)
        {
            if (!_bDisableAssign)
            {
                System.Windows.Forms.ListBox.SelectedObjectCollection selection = this._ListBox2.SelectedItems;
                if (0 < selection.Count)
                {
                    string[] strSelection = new string[selection.Count];
                    int count = 0;
                    foreach (string item in selection)
                    {

                        // Keywords the controller rejects are still removed from _ListBox2 below,
                        // but they are not queued for removal.
                        if (this._UICtrl.SelectedValidKeyword(item))
                        {
                            this.AddItemToRemoveList(item);
                            ++count;
                        }
                    }
                    // Removes items from the end backwards, because removing from the list shrinks
                    // the live SelectedItems collection.
                    for (int i = selection.Count - 1; i >= 0; --i)
                    {
                        this._ListBox2.Items.Remove(selection[i]);
                    }
                    this.EnableArrows();
                    _bAssign = false;
                }
            }
            else
            {
                MsgDlg dlg = new MsgDlg(this._UICtrl.LoadResourceString("BPK.Text1"), this._UICtrl.LoadResourceString("BPK.Text2"), this._UICtrl.LoadResourceString("BPK.Text3"), this._UICtrl.LoadResourceString("BPK.Title"));
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Like the arrow, the double-click handler clears a pending removal of the keyword it
        /// adds. It also marks the panel as changed even when nothing was added.
        /// </summary>
        private void _ListBox1_DoubleClick(object sender, EventArgs e)
        {
            if (!_bDisableAssign)
            {
                ListBox lb = (ListBox)sender;
                if (!IsListBoxEmpty(_ListBox1))
                {
                    System.Windows.Forms.ListBox.SelectedIndexCollection selection = _ListBox1.SelectedIndices;
                    int count = selection.Count;
                    if (count > 0)
                    {
                        // Only SelectedItem, the first selected keyword, is added, even if more
                        // are selected.
                        if (!_ListBox2.Items.Contains(lb.SelectedItem.ToString()))
                        {
                            _ListBox2.Items.Add(lb.SelectedItem.ToString());
                            if (this._StrRemoveKeywordsList.Contains(lb.SelectedItem.ToString()))
                            {
                                this.RemoveItemsFromRemoveList(lb.SelectedItem.ToString());
                            }
                            EnableArrows();
                        }
                    }
                }
                _bAssign = false;
            }
            else
            {
                MsgDlg dlg = new MsgDlg(this._UICtrl.LoadResourceString("BPK.Text1"), this._UICtrl.LoadResourceString("BPK.Text2"), this._UICtrl.LoadResourceString("BPK.Text3"), this._UICtrl.LoadResourceString("BPK.Title"));
                dlg.ShowDialog();
            }
        }
        /// <summary>
        /// Every selected keyword in the "some pictures" list is queued for removal, without the
        /// validity check used for the "all pictures" list.
        /// </summary>
        private void _MoveLeftRemove_Click(object sender, System.EventArgs e)
        {
            if (!_bDisableAssign)
            {
                System.Windows.Forms.ListBox.SelectedObjectCollection selection = this._ListBox3.SelectedItems;
                if (0 < selection.Count)
                {
                    string[] strSelection = new string[selection.Count];
                    int count = 0;
                    foreach (string item in selection)
                    {
                        // Keywords queued here stay out of _ListBox3 on later rebuilds, because
                        // GetKeywords skips titles in the remove list.
                        this.AddItemToRemoveList(item);
                        ++count;
                    }
                    // Worked example: with three selected, the items at indexes 2, 1 and 0 are
                    // removed in that order. Each removal shrinks SelectedItems, but only from the
                    // end, so the lower indexes stay valid.
                    for (int i = selection.Count - 1; i >= 0; --i)
                    {
                        this._ListBox3.Items.Remove(selection[i]);
                    }
                    this.EnableArrows();
                    _bAssign = false;
                }
            }
            else
            {
                MsgDlg dlg = new MsgDlg(this._UICtrl.LoadResourceString("BPK.Text1"), this._UICtrl.LoadResourceString("BPK.Text2"), this._UICtrl.LoadResourceString("BPK.Text3"), this._UICtrl.LoadResourceString("BPK.Title"));
                dlg.ShowDialog();
            }
        }
     

        private void _MoveLeftRemove_MouseLeave(object sender, EventArgs e)
        {
            this.EnableArrows();
        }

        /// <summary>
        /// Hover applies only when the panel is unlocked and _ListBox3 has items, the list this
        /// arrow moves from.
        /// </summary>
        private void _MoveLeftRemove_MouseOver(object sender, EventArgs e)
        {
            if (!_bDisableAssign)
            {
                Label lb = (Label)sender;
                if (!IsListBoxEmpty(_ListBox3) && lb.Enabled)
                {
                    lb.Image = _ArrayLeftBMP[0];
                }
            }
        }

        /// <summary>
        /// Asks for confirmation only when there are unapplied changes, meaning _bAssign is false
        /// and something is still pending. Otherwise the panel closes directly.
        /// </summary>
        private void _customClose_clicked(object sender, EventArgs e)
        {
            // Starts as OK, so with no unapplied change the panel closes without any dialog.
            DialogResult ConfirmationResult = DialogResult.OK;
            if (!_bAssign)
            {
                if ((!IsListBoxEmpty(_ListBox2)) || (this.RemoveListCount > 0))
                {
                    CloseConfirmation closeConfirmation = new CloseConfirmation(_UICtrl);
                    ConfirmationResult = closeConfirmation.ShowDialog();
                }
            }
            if (DialogResult.OK == ConfirmationResult)
            {
                // Both controller calls run only on OK. Cancelling leaves the panel open with its
                // pending changes untouched.
                _UICtrl.CloseImageManager();
                _UICtrl.Close();
            }
        }

        /// <summary>
        /// Only the left image changes on hover. The center and right images set in
        /// InitLabelBitmaps stay.
        /// </summary>
        private void _customClose_MouseEnter(object sender, EventArgs e)
        {
            _customClose.ButtonLeftImage = _ArrayCloseBMP[1];
        }

        private void _customClose_MouseLeave(object sender, EventArgs e)
        {
            _customClose.ButtonLeftImage = _ArrayCloseBMP[0];
        }

        /// <summary>
        /// Applies pending changes in two confirmed stages: removals first, then additions. Either
        /// stage can be cancelled on its own, and the other still runs. The panel is always rebuilt
        /// afterwards so the lists reflect what was actually applied.
        /// </summary>
        private void _customAssign_clicked(object sender, EventArgs e)
        {
            if (!_bDisableAssign)
            {
                bool bSomethingHappened = false;
                // With nothing in _ListBox2 and no pending removals, a click does nothing: no
                // dialog and no rebuild.
                if ((!IsListBoxEmpty(_ListBox2)) || (this.RemoveListCount > 0))
                {
                    DialogResult ConfirmationResult = DialogResult.Cancel;

                    // Removals are confirmed before additions. A keyword that was moved back to
                    // the right list has already been taken out of the remove list, so it is never
                    // both removed and assigned in the same apply.
                    string[] strKeywords = this.RemoveKeywords;
                    // The snapshot array is what both the dialog and UnAssignKeywords receive, so
                    // clearing the queue afterwards does not change it.
                    if (strKeywords.Length > 0)
                    {
                        RemoveConfirmation removeConfirmation = new RemoveConfirmation(_UICtrl, strKeywords);
                        ConfirmationResult = removeConfirmation.ShowDialog();
                        if (DialogResult.OK == ConfirmationResult)
                        {
                            _UICtrl.UnAssignKeywords(strKeywords);
                            // The remove list is cleared only after a confirmed removal. If the
                            // user cancels, the pending removals stay queued for the next apply or
                            // close.
                            ClearRemoveKeywords();
                            bSomethingHappened = true;
                        }
                    }

                    // ConfirmationResult may still hold the OK from the removal dialog at this
                    // point. Because strAssignKeywords is never null when _ListBox2 has items, the
                    // Confirmation dialog always replaces that value before it is tested.
                    if (!IsListBoxEmpty(_ListBox2))
                    {
                        // A snapshot in the sorted list order, passed unchanged to both the dialog
                        // and AssignKeywords.
                        string[] strAssignKeywords = this.GetListBoxItems(_ListBox2);
                        if (null != strAssignKeywords)
                        {
                            Confirmation confirmation = new Confirmation(_UICtrl, strAssignKeywords);
                            ConfirmationResult = confirmation.ShowDialog();
                        }
                        if (DialogResult.OK == ConfirmationResult)
                        {
                            _UICtrl.AssignKeywords(strAssignKeywords);
                            bSomethingHappened = true;
                        }
                    }
                    // KeywordNotify rebuilds _ListBox3 and refills _ListBox2 from the assets'
                    // current keywords. It runs after the UI controller has applied the changes,
                    // so the lists show the new state.
                    _bAssign = true;
                    this.KeywordNotify();
                    // ClearSelections is evaluated only when something was applied, because of
                    // short-circuit evaluation. After a successful apply that clears the
                    // selection, the panel locks until it is rebuilt.
                    if (bSomethingHappened == true && _UICtrl.ClearSelections() == true)
                    {
                        this.DisableAssign();
                    }
                }
            }
            else
            {
                MsgDlg dlg = new MsgDlg(this._UICtrl.LoadResourceString("BPK.Text1"), this._UICtrl.LoadResourceString("BPK.Text2"), this._UICtrl.LoadResourceString("BPK.Text3"), this._UICtrl.LoadResourceString("BPK.Title"));
                dlg.ShowDialog();
            }

        }

        /// <summary>
        /// The hover image appears only when Assign is enabled: panel unlocked and something
        /// pending. This uses the same test as the click handler.
        /// </summary>
        private void _customAssign_MouseEnter(object sender, EventArgs e)
        {
            if (!_bDisableAssign)
            {
                if ((!IsListBoxEmpty(_ListBox2)) || (this.RemoveListCount > 0))
                {
                    _customAssign.ButtonLeftImage = _ApplyBMP[1];
                }
            }
        }

        /// <summary>
        /// While locked, the greyed image stays, because MouseEnter did not change it and nothing
        /// needs restoring.
        /// </summary>
        private void _customAssign_MouseLeave(object sender, EventArgs e)
        {
            if (!_bDisableAssign)
            {
                EnableArrows();
            }
        }
        #endregion Event Handlers
    }
}
