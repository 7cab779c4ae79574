// Stands in for the gallery host program (hpqthb08.exe): a main window with a control area and a work area, the
// "My Images" page (the catalog's current search; add and remove pictures; its selection is the catalog's selection
// and the tray; the By Keyword and By Place panels) and the "Protect" page (the Protect tab), Preferences and About.
// hpqthb08.exe [folder] [/Activate ProtectTab] [/AddToTray <file>]
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.Gallery.Interfaces;
using IXVEVO.CUE.hpodai.interop;
using IXVEVO.CUE.ImageManager.Interop;
using IXVEVO.CUE.TALSALIA;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.ProtectTab;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.Gallery.Host
{
	/// <summary>A tray item: a catalog picture, or a file given on the command line (Asset null).</summary>
	public class TrayImage : IGalleryImage
	{
		public readonly AssetInfoProxy Asset;
		string fileName;
		public TrayImage(string fileName, AssetInfoProxy asset) { this.fileName = fileName; Asset = asset; }
		public string FileName { get { return fileName; } }
	}

	public class HostForm : Form, IGalleryFramework
	{
		Panel pageButtons, controlArea, workArea, myImagesControls;
		ListView pictures;
		ListBox trayList;
		Button addButton, removeButton;
		public readonly ItemTray Tray = new ItemTray();
		GallerySkin skin = new GallerySkin("Default");
		ByKeyword byKeyword;
		ByPlace byPlace;
		IGalleryComponent protectTab;
		bool protectShowing, syncing;

		static ImageManagerProxy Catalog { get { return ImageManagerProxy.Instance; } }

		public HostForm()
		{
			InitializeComponent();
			Tray.TrayChanged += new EventHandler(Tray_TrayChanged);
			Tray.TrayStateChanged += new EventHandler(Tray_TrayStateChanged);
			byKeyword = new ByKeyword();
			byPlace = new ByPlace();
			byKeyword.SetTray(Tray);
			byPlace.SetTray(Tray);
			byKeyword.Dock = byPlace.Dock = DockStyle.Top;
			myImagesControls.Controls.AddRange(new Control[] { byPlace, byKeyword, removeButton, addButton });
			foreach (Control panel in new Control[] { byKeyword, byPlace })
				foreach (Control c in panel.Controls)
					c.Click += new EventHandler(Refresh_Click);
			skin.ChangeSkin("Default");
			ShowMyImages();
		}

		#region layout
		private void InitializeComponent()
		{
			pageButtons = new FlowLayoutPanel();
			controlArea = new Panel();
			workArea = new Panel();
			myImagesControls = new Panel();
			pictures = new ListView();
			trayList = new ListBox();
			addButton = new Button();
			removeButton = new Button();
			Splitter splitter = new Splitter();
			string[] pages = { "My Images", "Protect", "Preferences...", "About..." };
			EventHandler[] clicks = { new EventHandler(MyImages_Click), new EventHandler(Protect_Click), new EventHandler(Preferences_Click), new EventHandler(About_Click) };
			for (int i = 0; i < pages.Length; i++)
			{
				Button b = new Button();
				b.Text = pages[i];
				b.AutoSize = true;
				b.Click += clicks[i];
				pageButtons.Controls.Add(b);
			}
			pageButtons.Dock = DockStyle.Top;
			pageButtons.Height = 32;
			controlArea.Dock = splitter.Dock = DockStyle.Left;
			controlArea.Width = 224;
			workArea.Dock = myImagesControls.Dock = pictures.Dock = DockStyle.Fill;
			myImagesControls.AutoScroll = true;
			addButton.Text = "Add pictures...";
			removeButton.Text = "Remove from My Images";
			addButton.Dock = removeButton.Dock = DockStyle.Top;
			addButton.Click += new EventHandler(Add_Click);
			removeButton.Click += new EventHandler(Remove_Click);
			pictures.View = View.Details;
			pictures.FullRowSelect = true;
			pictures.HideSelection = false;
			pictures.Columns.Add("Name", 200, HorizontalAlignment.Left);
			pictures.Columns.Add("Folder", 400, HorizontalAlignment.Left);
			pictures.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(Pictures_ItemSelectionChanged);
			trayList.Dock = DockStyle.Bottom;
			trayList.Height = 60;
			trayList.MultiColumn = true;
			ClientSize = new Size(920, 640);
			Text = "My Images";
			Controls.AddRange(new Control[] { workArea, splitter, controlArea, trayList, pageButtons });
		}
		#endregion

		#region My Images
		/// <summary>Lists the catalog's current search and takes the tray from the catalog's selection.</summary>
		public void RefreshList()
		{
			syncing = true;
			Hashtable selected = new Hashtable();
			foreach (AssetInfoProxy a in Catalog.SelectedAssets)
				selected[a.Pathname.ToLower()] = a;
			foreach (IGalleryImage t in Tray.Items)
				if (((TrayImage)t).Asset != null && !selected.Contains(t.FileName.ToLower()))
					Tray.RemoveFromTray(t.FileName);
			foreach (AssetInfoProxy a in selected.Values)
				Tray.AddToTray(new TrayImage(a.Pathname, a));
			pictures.BeginUpdate();
			pictures.Items.Clear();
			foreach (AssetInfoProxy a in Catalog.DisplayAssets)
			{
				ListViewItem item = pictures.Items.Add(Path.GetFileName(a.Pathname));
				item.SubItems.Add(Path.GetDirectoryName(a.Pathname));
				item.Tag = a;
				item.Selected = selected.Contains(a.Pathname.ToLower());
			}
			pictures.EndUpdate();
			syncing = false;
		}

		public void AddFolder(string folder)
		{
			HPODAIAssetListClass list = new HPODAIAssetListClass();
			foreach (string file in Directory.GetFiles(folder))
				if (FileType.IsImage(file))
					list.AddStillAudio(tagHPODAssetType.HPODAssetImage, file, file, "", "", true, "", true, "", 0, null, null, null, null);
			Catalog.AddAssets(list);
			RefreshList();
		}

		private void Add_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.Description = "Add the pictures of this folder to My Images";
				dlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
				if (dlg.ShowDialog(this) == DialogResult.OK)
					AddFolder(dlg.SelectedPath);
			}
		}

		private void Remove_Click(object sender, EventArgs e)
		{
			ArrayList assets = new ArrayList();
			foreach (ListViewItem item in pictures.SelectedItems)
				assets.Add(item.Tag);
			if (assets.Count == 0)
				return;
			ImageMgrClass catalog = new ImageMgrClass();
			catalog.UpdateCatalog(2, Catalog.GetCollection((AssetInfoProxy[])assets.ToArray(typeof(AssetInfoProxy))));
			catalog.Term();
			RefreshList();
		}

		private void Refresh_Click(object sender, EventArgs e)
		{
			RefreshList();
		}

		private void Pictures_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if (syncing)
				return;
			AssetInfoProxy asset = (AssetInfoProxy)e.Item.Tag;
			if (e.IsSelected)
				Tray.AddToTray(new TrayImage(asset.Pathname, asset));
			else
				Tray.RemoveFromTray(asset.Pathname);
		}

		/// <summary>Puts the tray's pictures into the catalog's selection and the list's.</summary>
		private void Tray_TrayChanged(object sender, EventArgs e)
		{
			trayList.Items.Clear();
			foreach (IGalleryImage t in Tray.Items)
				trayList.Items.Add(Path.GetFileName(t.FileName));
			if (syncing)
				return;
			syncing = true;
			Hashtable selected = new Hashtable();
			foreach (AssetInfoProxy a in Catalog.SelectedAssets)
				if (Tray.IsInTray(a.Pathname) == null)
					Catalog.UnselectAsset(a);
				else
					selected[a.ID] = a;
			foreach (TrayImage t in Tray.Items)
				if (t.Asset != null && !selected.Contains(t.Asset.ID))
					Catalog.SelectAsset(t.Asset);
			foreach (ListViewItem item in pictures.Items)
				item.Selected = Tray.IsInTray(((AssetInfoProxy)item.Tag).Pathname) != null;
			syncing = false;
		}

		private void Tray_TrayStateChanged(object sender, EventArgs e)
		{
			trayList.Visible = !Tray.GetTrayState();
		}
		#endregion

		#region pages
		bool LeaveProtect()
		{
			if (protectShowing)
			{
				if (!protectTab.OkToDeactivate())
					return false;
				protectTab.DeActivate();
				protectShowing = false;
			}
			return true;
		}

		public void ShowMyImages()
		{
			if (!LeaveProtect())
				return;
			if (myImagesControls.Parent == null)
			{
				controlArea.Controls.Add(myImagesControls);
				workArea.Controls.Add(pictures);
			}
			SetTitleBar("My Images");
			Tray.SetTrayState(false);
			RefreshList();
		}

		public void ShowProtect(string args)
		{
			LeaveProtect();
			controlArea.Controls.Remove(myImagesControls);
			workArea.Controls.Remove(pictures);
			if (protectTab == null)
			{
				protectTab = new ProtectTabForm();
				protectTab.RestoreState();
				protectTab.SetTray(Tray);
			}
			protectTab.Activate(this, controlArea, workArea, args, skin);
			protectShowing = true;
		}

		public void SetTitleBar(string title)
		{
			Text = title;
		}

		private void MyImages_Click(object sender, EventArgs e)
		{
			ShowMyImages();
		}

		private void Protect_Click(object sender, EventArgs e)
		{
			ShowProtect("");
		}

		/// <summary>A dialog: body over its OK (and Cancel) buttons.</summary>
		Form Dialog(string text, Control body, Size size, params DialogResult[] results)
		{
			Form dlg = new Form();
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			foreach (DialogResult result in results)
			{
				Button b = new Button();
				b.Text = result.ToString();
				b.DialogResult = result;
				buttons.Controls.Add(b);
			}
			dlg.CancelButton = (IButtonControl)buttons.Controls[0];
			dlg.AcceptButton = (IButtonControl)buttons.Controls[results.Length - 1];
			body.Dock = DockStyle.Fill;
			dlg.Controls.AddRange(new Control[] { body, buttons });
			dlg.ClientSize = new Size(size.Width, size.Height + buttons.Height);
			dlg.Text = text;
			dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
			dlg.StartPosition = FormStartPosition.CenterParent;
			return dlg;
		}

		private void Preferences_Click(object sender, EventArgs e)
		{
			TabControl tabs = new TabControl();
			using (ProtectPreferencesForm prefs = new ProtectPreferencesForm())
			using (Form dlg = Dialog("Preferences", tabs, new Size(500, 280), DialogResult.Cancel, DialogResult.OK))
			{
				((IPreference)prefs).Activate(tabs, skin);
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					((IPreference)prefs).UpdateData();
					if (protectShowing)
						ShowProtect("");
				}
			}
		}

		private void About_Click(object sender, EventArgs e)
		{
			AboutProtectTab about = new AboutProtectTab();
			using (Form dlg = Dialog("About", about, about.Size, DialogResult.OK))
				dlg.ShowDialog(this);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if (protectTab != null)
			{
				if (!protectTab.OkToTerminate())
					e.Cancel = true;
				else
				{
					protectTab.SaveState();
					protectTab.Terminate();
				}
			}
		}
		#endregion

		[STAThread]
		static void Main(string[] args)
		{
			string folder = null, activate = null, trayFile = null;
			for (int i = 0; i < args.Length; i++)
				if (string.Compare(args[i], "/Activate", true) == 0 && i + 1 < args.Length)
					activate = args[++i];
				else if (string.Compare(args[i], "/AddToTray", true) == 0 && i + 1 < args.Length)
					trayFile = args[++i];
				else
					folder = Path.GetFullPath(args[i]);
			Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
			// A plug-in's error is shown, not fatal to the host.
			Application.ThreadException += delegate(object s, System.Threading.ThreadExceptionEventArgs e) { MessageBox.Show(e.Exception.Message, "Gallery"); };
			HostForm host = new HostForm();
			if (folder != null)
				host.AddFolder(folder);
			if (trayFile != null)
			{
				host.Tray.ClearTray();
				host.Tray.AddToTray(new TrayImage(trayFile, null));
			}
			if (string.Compare(activate, "ProtectTab", true) == 0)
				host.ShowProtect("");
			Application.Run(host);
		}
	}
}
