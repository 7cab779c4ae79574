using System;
using System.Drawing;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.hpodai.interop;

namespace IXVEVO.CUE.TALSALIA
{
	/// <summary>
	/// Dialog of the By Keyword panel: shows SearchKeyword (mode SEARCH) or AssignKeyword (ASSIGN,
	/// VIEWDETAILS) and does their work on the catalog through the asset management proxies.
	/// </summary>
	public class ByKeywordUICtrl : PanelDialog
	{
		public ByKeyword _ByKeyword;
		private int _nMode;
		private ImageManagerProxy _iMgr = ImageManagerProxy.Instance;

		public ByKeywordUICtrl(GallerySkin skin, int mode, ByKeyword owner) : base(new Size(548, 328))
		{
			_nMode = mode;
			_ByKeyword = owner;
			_bSearchActive = owner._bSearchActive;
			this.Text = LoadResourceString("BK.ByKeywordTitle", "By Keyword");
		}

		public void ShowUI()
		{
			_Panel.Controls.Add(_nMode == 0 ? (Control)new SearchKeyword(this) : new AssignKeyword(this));
		}

		public string[] KeywordList
		{
			get
			{
				KeywordProxy[] keywords = _iMgr.Keywords;
				if (keywords == null)
					return null;
				string[] titles = new string[keywords.Length];
				for (int i = 0; i < keywords.Length; i++)
					titles[i] = keywords[i].Title;
				return titles;
			}
		}

		public AssetInfoProxy[] SelectedAssetInfo
		{
			get { return _iMgr.SelectedAssets; }
		}

		/// <summary>
		/// Finds the keyword by title, or adds it to the catalog.
		/// </summary>
		public void CreateKeyword(string title)
		{
			new KeywordProxy(title);
		}

		public void AssignKeywords(string[] keywords)
		{
			AssignKeywords(keywords, SelectedAssetInfo);
		}

		/// <summary>
		/// Tags the pictures with these paths; those not yet in the catalog are added to it first.
		/// </summary>
		public void AssignKeywords(string[] keywords, string[] imagePaths)
		{
			IHPODAIAssetList newAssets = new HPODAIAssetListClass();
			foreach (string path in imagePaths)
			{
				if (FindAssets(new string[] { path }).Length == 0)
					newAssets.AddStillAudio(tagHPODAssetType.HPODAssetImage, path, path, "", "", true, "", true, "", 0, null, null, null, null);
			}
			if (newAssets.Count > 0)
				_iMgr.AddAssets(newAssets);
			AssignKeywords(keywords, FindAssets(imagePaths));
		}

		private AssetInfoProxy[] FindAssets(string[] imagePaths)
		{
			System.Collections.ArrayList found = new System.Collections.ArrayList();
			foreach (AssetInfoProxy asset in _iMgr.AllAssets)
			{
				foreach (string path in imagePaths)
				{
					if (string.Compare(asset.Pathname.Replace('\\', '/'), path.Replace('\\', '/'), true) == 0)
						found.Add(asset);
				}
			}
			return (AssetInfoProxy[])found.ToArray(typeof(AssetInfoProxy));
		}

		private void AssignKeywords(string[] keywords, AssetInfoProxy[] assets)
		{
			foreach (string keyword in keywords)
			{
				KeywordProxy keywordProxy = new KeywordProxy(keyword);
				for (int i = 0; i < assets.Length; i++)
					assets[i] += keywordProxy;
			}
		}

		public void UnAssignKeywords(string[] keywords)
		{
			AssetInfoProxy[] assets = SelectedAssetInfo;
			foreach (string keyword in keywords)
			{
				KeywordProxy keywordProxy = new KeywordProxy(keyword);
				for (int i = 0; i < assets.Length; i++)
					assets[i] -= keywordProxy;
			}
		}

		/// <summary>
		/// True when a selected picture carries the keyword, i.e. it can be taken off them.
		/// </summary>
		public bool SelectedValidKeyword(string keyword)
		{
			foreach (AssetInfoProxy asset in SelectedAssetInfo)
			{
				foreach (KeywordProxy keywordProxy in asset.Keywords)
				{
					if (keywordProxy.Title == keyword)
						return true;
				}
			}
			return false;
		}

		public void KeywordsSearch(string[] keywords)
		{
			_iMgr.ClearKeywordSearch();
			foreach (string keyword in keywords)
				_iMgr.AddToSearch(new KeywordProxy(keyword));
			_ByKeyword.OnSearchChange(true, keywords);
		}

		public void ClearKeywordSearch()
		{
			_iMgr.ClearKeywordSearch();
			_ByKeyword.OnSearchChange(false);
		}

		public bool ClearSelections()
		{
			return _ByKeyword.ClearSelectionTray();
		}

		public void CloseImageManager()
		{
			_iMgr.Close();
		}
	}
}
