/*
 * Shows a paged grid of checkable thumbnails for a list of entries of the form "file|text", and
 * keeps the check state of every entry, not just the visible ones. A caller passes the entries
 * through AddAssets or ImageFileList, which sets the page size to 15, computes the last page index
 * and clears all selections. ShowListView then fills the hidden list view with the current page
 * and shows it, and ChangePage moves one page at a time and rebuilds it. Checking a box maps the
 * item's position on the page to its entry index in a shared bool array and raises
 * OnSelectionChange. SelectedItems, SelectedAssetsPath and ImageFileList read the first or second
 * segment of entries back out.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.UIControl
{
    /// <summary>
    /// Summary description for ThumbnailCtrl.
    /// </summary>
    public class ThumbnailCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The only child control. It holds one page at a time, so its item indexes run from 0 to
        /// the page size minus one and must be offset by the page to reach an entry.
        /// </summary>
        private System.Windows.Forms.ListView listView1;
        /// <summary>
        /// One flag per entry in _strFileList, across all pages. It is recreated all false whenever
        /// ImageFileList is assigned, and it is written by listView1_ItemCheck and SelectAllAssets.
        /// </summary>
        private bool[] _bSelectionArray;
        public event SelectionChangeHandler OnSelectionChange;
        /// <summary>
        /// Raw entries as assigned. Each is split on '|' into a file name and further text.
        /// </summary>
        private string[] _strFileList = null;
        /// <summary>
        /// Zero-based index of the page on display. Assigning a new list does not reset it.
        /// </summary>
        private int _nCurPage = 0;
        /// <summary>
        /// Index of the last page, not a count. It is -1 for an empty list, which keeps ChangePage
        /// from moving forward.
        /// </summary>
        private int _nMaxPage = 0;
        /// <summary>
        /// CalculateThumbsPerPage overwrites this with 15 before any list is stored, so 50 is used
        /// only while no list has been assigned.
        /// </summary>
        private int _nMaxAssetsPerPage = 50;
        /// <summary>
        /// Holds the last value given to SelectAllAssets.
        /// </summary>
        private bool _bSelectAll = false;
        /// <summary>
        /// When true, ShowListView adds each image whole instead of scaling it with
        /// GetThumbnailImage, so set it before the page is built.
        /// </summary>
        private bool _bThumbnailPreCreated= false;
        /// <summary>
        /// When true, each item is labelled with the text segment of its entry. It is read only
        /// while a page is built.
        /// </summary>
        private bool _bShowTooltip = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Sets the list view to large icons with check boxes and a 32-bit image list of 100 by 100
        /// pixels, which matches the thumbnail size ShowListView requests. The view stays hidden
        /// until ShowListView runs.
        /// </summary>
        public ThumbnailCtrl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            listView1.Items.Clear();
            listView1.View = View.LargeIcon;
		    listView1.CheckBoxes = true;
            listView1.Sorting = SortOrder.None; 
            listView1.LargeImageList = new ImageList();
            listView1.LargeImageList.ImageSize = new System.Drawing.Size(100,100);
		    listView1.LargeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            listView1.FullRowSelect = true;
            listView1.Size = this.Size;
            listView1.Hide();
            listView1.Location = new Point(0,0);

        }
        public bool ThumbnailsExists
        {
            get
            {
                return _bThumbnailPreCreated;
            }
            set
            {
                _bThumbnailPreCreated = value;
            }
        }

        public int CurrentPage
        {
            get
            {
                return _nCurPage;
            }
        }

        /// <summary>
        /// Returns the last page index, not a number of pages: 40 entries at 15 per page give 2.
        /// </summary>
        public int NumberOfPages
        {
            get
            {
                return _nMaxPage;
            }
        }

        public bool ShowTooltip
        {
            get
            {
                return _bShowTooltip;
            }
            set
            {
                _bShowTooltip = value; 
            }
        }

        public Color ThumbnailCtrlColor
        {
            set
            {
                listView1.BackColor = value;
            }
        }

        /// <summary>
        /// The getter returns the first segment of each entry that contains a '|' and drops entries
        /// without one. It gives an empty array, never null, when nothing qualifies.
        /// </summary>
        public string[] ImageFileList
        {
            get
            {
                string[] files = new string[0];
                ArrayList fileList = new ArrayList();
                try
                {
                    if (_strFileList != null)
                    {
                        foreach (string file in _strFileList)
                        {
                            string[] parts = file.Split('|');
                            if (parts.Length > 1)
                            {
                                fileList.Add(parts[0]);
                            }
                        }
                    }
                }
                catch { }
                if (fileList.Count > 0)
                {
                    files = (string[])fileList.ToArray(typeof(string));
                }
                return files;
            }
            set
            {
                // Runs first so that the last page index below is computed with the page size of
                // 15.
                CalculateThumbsPerPage();
                _strFileList = value;
                if (_strFileList != null)
                {
                    // The index of the last page: 40 entries at 15 per page give pages 0, 1 and 2,
                    // 30 entries pages 0 and 1. ChangePage allows pages up to this one.
                    _nMaxPage = (int)System.Math.Ceiling((double) _strFileList.Length/_nMaxAssetsPerPage) - 1;
                    // A new list discards every earlier selection. A new bool array already starts
                    // all false, so the loop only makes that explicit.
                    _bSelectionArray = new bool[_strFileList.Length];
                    for (int index = 0; index < _bSelectionArray.Length; index++)
                    {
                        _bSelectionArray[index] = false;
                    }

                }
            }
        }

        /// <summary>
        /// Changes the check boxes of the shown page and the flags of every entry on all pages.
        /// Nothing happens before a list is assigned.
        /// </summary>
        public bool SelectAllAssets
        {
            set
            {
                if (_strFileList != null)
                {
                    //check all the items in the current page i.e. the listview
                    for (int index = 0; index < listView1.Items.Count; index++)
                    {
                        // Setting Checked on a shown item goes through the list view's ItemCheck
                        // handling, so listView1_ItemCheck can also write the flag and raise
                        // OnSelectionChange here.
                        listView1.Items[index].Checked = value;
                    }

                    //check all items in the selection array
                    for (int index = 0; index < _bSelectionArray.Length; index++)
                    {
                        _bSelectionArray[index] = value;
                    }
                    _bSelectAll = value;
                }
            }
        }

        /// <summary>
        /// Returns the second segment of each selected entry, in entry order, and skips entries
        /// without a '|'. It returns null when nothing is selected or no list is set.
        /// </summary>
        public string[] SelectedAssetsPath
        {
            get
            {
                string[] paths;
                ArrayList pathList = new ArrayList();
                if (_bSelectionArray != null && _strFileList != null)
                {
                    for (int index = 0; index < _strFileList.Length; index++)
                    {
                        if (_bSelectionArray[index])
                        {
                            string[] parts = _strFileList[index].Split('|');
                            if (parts.Length > 1)
                            {
                                pathList.Add(parts[1]);
                            }
                        }
                    }
                }
                if (pathList.Count > 0)
                {
                    paths = new string[pathList.Count];
                    pathList.CopyTo(paths);
                }
                else
                {
                    paths = new string[0];
                    paths = null;
                }
                return paths;
            }
        }
        /// <summary>
        /// Like SelectedAssetsPath, but returns the first segment. It gives an empty array when
        /// nothing is selected and null only when no list has been assigned.
        /// </summary>
        public string[] SelectedItems
        {
            get
            {
                ArrayList selectedList = new ArrayList();

                if (_strFileList != null)
                {
                    for (int index = 0; index < _bSelectionArray.Length; index++)
                    {
                        if (_bSelectionArray[index])
                        {
                            string[] parts = _strFileList[index].Split('|');
                            if (parts.Length > 1)
                            {
                                selectedList.Add(parts[0]);
                            }
                        }
                    }

                    string[] values = new string[selectedList.Count];
                    selectedList.CopyTo(values);

                    return values;
                }
                return null;
            }
        }
        /// <summary>
        /// Sets the page size to 15 entries, and every page offset in this class is a multiple of
        /// it.
        /// </summary>
        public void CalculateThumbsPerPage()
        {
            int nWidth = this.Width/147;
            int nHeight = this.Height/135;
            
            _nMaxAssetsPerPage = 15;
           
        }

        /// <summary>
        /// A null array is ignored and leaves the current list in place. The page is not redrawn
        /// here, so call ShowListView afterwards.
        /// </summary>
        public void AddAssets(string[] strImageList)
        {
            //add to the list of files for creating thumbnails
            if (strImageList != null)
            {
                CalculateThumbsPerPage();
                ImageFileList = strImageList;
            }
        }

        /// <summary>
        /// true moves to the next page and false to the previous one. The page stays between 0 and
        /// _nMaxPage, and the view is rebuilt only when the page actually changed, so asking for
        /// the next page on the last page does nothing.
        /// </summary>
        public void ChangePage(bool bDirection)
        {
            bool bPageChanged = false;
            if (bDirection)
            {
                //check and move to next page                
                if(_nCurPage < _nMaxPage)
                {
                    _nCurPage++;
                    bPageChanged = true;
                }
            }
            else
            {                
                //move to prev page
                if (_nCurPage > 0)
                {
                    _nCurPage--;
                    bPageChanged = true;
                }

            }
            if (bPageChanged)
            {
                RemoveAllItems();
                ShowListView();
            }
        }
        public void RemoveAllItems()
        {
            //remove all the images
            listView1.LargeImageList.Images.Clear();
            // ListView.Clear removes items and columns, so item indexes start again at 0 for the
            // next page.
            listView1.Clear();
        }

        /// <summary>
        /// Builds the current page from entry page times 15 up to the next 15 entries or the end of
        /// the list. For example, with 40 entries on page 2, entries 30 to 39 give ten items.
        /// </summary>
        public void ShowListView()
        {
            listView1.LargeImageList.Images.Clear();
            //based on the current page, fill the thumbnail list from the file list
            if(_strFileList != null)
            {
                Image.GetThumbnailImageAbort ImgCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
                for (int nCounter = 0 ; nCounter + (_nCurPage*_nMaxAssetsPerPage) < _strFileList.Length && nCounter < _nMaxAssetsPerPage; nCounter ++)
                {
                    ListViewItem tempItem = new ListViewItem("",nCounter);
                    string strFileName = "";
                    string strTip = "";
                    try
                    {
                        // Entries have the form "file|text". Empty segments are skipped, and any
                        // segment after the first non-empty one overwrites strTip, so "a|b|c"
                        // gives file "a" and text "c".
                        string[] parts = _strFileList[nCounter + (_nCurPage*_nMaxAssetsPerPage)].Split('|');
                        int counter = 0;
                        foreach(string part in parts)
                        {
                            if(part != "")
                            {
                                if(counter == 0)
                                {
                                    strFileName = part;
                                    counter +=1;
                                }
                                else
                                {
                                    strTip = part;
                                }
                            }
                        }

                        if (_bShowTooltip)
                        {
                            tempItem.Text = strTip;
                        }
                        else
                        {
                            tempItem.Text = "";
                        }
                        

                        // Images are loaded and then either scaled to 100 by 100 or copied whole.
                        // Video files and other files get a placeholder icon loaded from the res
                        // folder, relative to the working directory.
                        if (FileType.IsImage(strFileName))
                        {
                            using (Image img = Image.FromFile(strFileName))
                            {                      
                                if (!_bThumbnailPreCreated)
                                {
                                    // The thumbnail is a separate image, so it stays valid after
                                    // img is disposed.
                                    Image tempImg = img.GetThumbnailImage(100,100,ImgCallback, new IntPtr());
                                    listView1.LargeImageList.Images.Add(tempImg);
                                }
                                else
                                {
                                    // new Bitmap makes a copy that outlives the using block, which
                                    // disposes the loaded image and releases its file.
                                    listView1.LargeImageList.Images.Add(new Bitmap(img));
                                }
                            }
                        }
                            else if (FileType.IsVideo(strFileName))
                            {
                                using (Image imgTemp = Image.FromFile(".\\res\\mi-videoLarge.png"))
                                {
                                    listView1.LargeImageList.Images.Add(new Bitmap(imgTemp));
                                }
                            }
                            else
                            {
                                using (Image bm1 = Image.FromFile(".\\res\\ul-nonImageFile.png"))
                                {
                                    listView1.LargeImageList.Images.Add(new Bitmap(bm1));
                                }
                            }
                    }
                    catch(OutOfMemoryException)
                    {
                        if (_bShowTooltip)
                        {
                            tempItem.Text = strTip;
                        }
                        else
                        {
                            tempItem.Text = "";
                        }

                        // Image.FromFile throws OutOfMemoryException when a file is not in a
                        // format GDI+ can read as an image, so such entries show the video
                        // placeholder.
                        using (Image tempImg = Image.FromFile("./res/mi-videoLarge.png"))
                        {
                            listView1.LargeImageList.Images.Add(new Bitmap(tempImg));
                        }
                    }
                    catch (Exception)
                    {
                        if (_bShowTooltip)
                        {
                            tempItem.Text = strTip;
                        }
                        else
                        {
                            tempItem.Text = "";
                        } 
                            // Any other failure, such as a missing file, shows the non-image
                            // placeholder. If the placeholder itself cannot be loaded, the
                            // exception leaves ShowListView.
                            using (Image bm1 = Image.FromFile("./res/ul-nonImageFile.png"))
                            {
                                listView1.LargeImageList.Images.Add(new Bitmap(bm1));
                            }
                    }

                    // The image index is the item's position on the page. This holds only because
                    // every path above adds exactly one image to the image list, which was cleared
                    // at the start of ShowListView.
                    tempItem.ImageIndex = nCounter;
                    
                    listView1.Items.Add(tempItem);
                }

                //when ever a page change occur select all, unselect all checkbox value is applied
                if (_bSelectAll)
                {
                    // Restores this page's check boxes from the flags at the page offset, so
                    // checks made on other pages survive paging. Each value comes from the array,
                    // so any ItemCheck it raises writes the same value back.
                    for (int index = 0; index < listView1.Items.Count; index++)
                    {
                        listView1.Items[index].Checked = _bSelectionArray[index + (_nCurPage*_nMaxAssetsPerPage)];
                    }
                }
                else
                {
                    for (int index = 0; index < listView1.Items.Count; index++)
                    {
                        listView1.Items[index].Checked = _bSelectionArray[index + (_nCurPage * _nMaxAssetsPerPage)];
                    }
                }
            }
            // The view is shown even when no list is set, and it is then empty.
            listView1.Show();
        }

        /// <summary>
        /// GetThumbnailImage requires this delegate, and returning false lets the thumbnail be made
        /// without aborting.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return false;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Follows the standard pattern: managed components are disposed only when called with
            // true, not from a finalizer.
            if( disposing )
            {
                if (components != null)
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
            this.listView1 = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.BackColor = System.Drawing.SystemColors.Window;
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Scrollable = false;
            this.listView1.Size = new System.Drawing.Size(150, 150);
            this.listView1.TabIndex = 0;
            this.listView1.Visible = false;
            this.listView1.Resize += new System.EventHandler(this.listView1_Resize);
            this.listView1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView1_ItemCheck);
            // 
            // ThumbnailCtrl
            // 
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.Controls.Add(this.listView1);
            this.Name = "ThumbnailCtrl";
            this.ResumeLayout(false);

        }
        #endregion

        private void listView1_Resize(object sender, System.EventArgs e)
        {
            // Keeps the list view the same size as the control.
            listView1.Size = this.Size;
        }

        private void listView1_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
           // e.Index counts from 0 on the shown page, so the page offset is added: item 4 on page
           // 2 at 15 per page is entry 34. The array exists only after ImageFileList has been
           // assigned.
           _bSelectionArray[e.Index + (_nCurPage*_nMaxAssetsPerPage)] = (e.NewValue == CheckState.Checked);
                NotifySelectionChange();
        }
         
        private void NotifySelectionChange()
        {
            // Raised after each check box change handled by listView1_ItemCheck, with empty
            // EventArgs. Readers call SelectedItems or SelectedAssetsPath to get the new
            // selection.
            if(OnSelectionChange != null)
            {
                OnSelectionChange(this, new EventArgs());
            }
        }  
    }

    //selectionchange handler
    public delegate void SelectionChangeHandler(object sender, EventArgs e);
} 
