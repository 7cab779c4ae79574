using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.Gallery.Interfaces;
using IXVEVO.CUE.hpodai.interop;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.AssetVault;
using IXVEVO.CUE.TALSALIA.Localization;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Restores the vault's originals: of the tray's pictures (the original replaces the current
	/// file), or, with RestoreDeleted, of pictures no longer in the catalog (written back and added).
	/// </summary>
	public class RestoreOriginalPanel : ProtectTabBaseWorkAreaPanel
	{
		private System.Windows.Forms.Label labelDescrip;
		private System.Windows.Forms.CheckedListBox listDeleted;
		private System.Windows.Forms.Button buttonRestore;
		private System.Windows.Forms.Label labelResult;
		private bool restoreDeleted = false;
		private ItemTray tray = null;
		private GString gstr = GString.Instance;

		public RestoreOriginalPanel()
		{
			InitializeComponent();
		}

		public ItemTray Tray
		{
			set { tray = value; }
		}

		public bool RestoreDeleted
		{
			set
			{
				restoreDeleted = value;
				titleLabel.Text = gstr[value ? "pt.restore deleted title" : "pt.restore original title"];
				labelDescrip.Text = gstr[value ? "pt.checked pics" : "pt.tray pics"];
				labelResult.Text = "";
				listDeleted.Visible = value;
				if (value)
					ListDeleted();
			}
		}

		/// <summary>
		/// Lists the pictures the vault holds that the catalog no longer has.
		/// </summary>
		private void ListDeleted()
		{
			Hashtable inCatalog = new Hashtable(StringComparer.OrdinalIgnoreCase);
			foreach (string path in ImageManagerProxy.Instance.AssetFullPathList)
				inCatalog[path] = path;
			listDeleted.Items.Clear();
			foreach (string path in Vault.Instance.AssetPaths)
				if (!inCatalog.Contains(path))
					listDeleted.Items.Add(path);
		}

		private void RestoreCheckedDeleted()
		{
			IHPODAIAssetList assets = new HPODAIAssetListClass();
			foreach (string path in listDeleted.CheckedItems)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.Copy(Vault.Instance.GetVaultFileNameOfAsset(path), path, true);
				assets.AddStillAudio(tagHPODAssetType.HPODAssetImage, path, path, "", "", true, "", true, "", 0, null, null, null, null);
			}
			ImageManagerProxy.Instance.AddAssets(assets);
			ListDeleted();
			labelResult.Text = assets.Count + " " + gstr["pt.images restored"];
		}

		/// <summary>
		/// Puts each tray picture's original back and brings its catalog fields up to date.
		/// </summary>
		private void RestoreOriginals()
		{
			ImageManagerProxy iMgr = ImageManagerProxy.Instance;
			string[] paths = iMgr.AssetFullPathList;
			AssetInfoProxy[] assets = iMgr.AllAssets;
			ArrayList noOriginal = new ArrayList();
			int restored = 0;
			foreach (IGalleryImage image in tray == null ? new IGalleryImage[0] : tray.Items)
			{
				string original = Vault.Instance.GetVaultFileNameOfAsset(image.FileName);
				if (original == null)
				{
					noOriginal.Add(Path.GetFileName(image.FileName));
					continue;
				}
				File.Copy(original, image.FileName, true);
				FileInfo fi = new FileInfo(image.FileName);
				int i = Array.FindIndex(paths, delegate(string p) { return string.Compare(p, fi.FullName, true) == 0; });
				if (i >= 0)
				{
					assets[i].FileSize = (int)fi.Length;
					assets[i].FileModTime = fi.LastWriteTime;
					using (Image picture = Image.FromFile(fi.FullName))
					{
						assets[i].Width = picture.Width;
						assets[i].Height = picture.Height;
					}
				}
				restored++;
			}
			labelResult.Text = restored + " " + gstr["pt.images restored"]
				+ (noOriginal.Count > 0 ? "\r\n\r\n" + gstr["pt.no original", String.Join(", ", (string[])noOriginal.ToArray(typeof(string)))] : "");
		}

		private void buttonRestore_Click(object sender, System.EventArgs e)
		{
			if (restoreDeleted)
				RestoreCheckedDeleted();
			else
				RestoreOriginals();
		}


		#region Designer generated code
		private void InitializeComponent()
		{
			this.labelDescrip = new System.Windows.Forms.Label();
			this.listDeleted = new System.Windows.Forms.CheckedListBox();
			this.buttonRestore = new System.Windows.Forms.Button();
			this.labelResult = new System.Windows.Forms.Label();
			this.menuPanel.SuspendLayout();
			this.workPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuPanel
			// 
			this.menuPanel.Controls.Add(this.labelDescrip);
			// 
			// workPanel
			// 
			this.workPanel.Controls.Add(this.labelResult);
			this.workPanel.Controls.Add(this.buttonRestore);
			this.workPanel.Controls.Add(this.listDeleted);
			// 
			// labelDescrip
			// 
			this.labelDescrip.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDescrip.Location = new System.Drawing.Point(20, 12);
			this.labelDescrip.Name = "labelDescrip";
			this.labelDescrip.Size = new System.Drawing.Size(234, 96);
			this.labelDescrip.TabIndex = 0;
			// 
			// listDeleted
			// 
			this.listDeleted.CheckOnClick = true;
			this.listDeleted.HorizontalScrollbar = true;
			this.listDeleted.Location = new System.Drawing.Point(8, 12);
			this.listDeleted.Name = "listDeleted";
			this.listDeleted.Size = new System.Drawing.Size(256, 150);
			this.listDeleted.TabIndex = 0;
			// 
			// buttonRestore
			// 
			this.buttonRestore.Location = new System.Drawing.Point(8, 172);
			this.buttonRestore.Name = "buttonRestore";
			this.buttonRestore.Size = new System.Drawing.Size(120, 24);
			this.buttonRestore.TabIndex = 1;
			this.buttonRestore.Text = gstr["restore"];
			this.buttonRestore.Click += new System.EventHandler(this.buttonRestore_Click);
			// 
			// labelResult
			// 
			this.labelResult.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelResult.Location = new System.Drawing.Point(8, 204);
			this.labelResult.Name = "labelResult";
			this.labelResult.Size = new System.Drawing.Size(256, 120);
			this.labelResult.TabIndex = 2;
			// 
			// RestoreOriginalPanel
			// 
			this.Name = "RestoreOriginalPanel";
			this.menuPanel.ResumeLayout(false);
			this.workPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
