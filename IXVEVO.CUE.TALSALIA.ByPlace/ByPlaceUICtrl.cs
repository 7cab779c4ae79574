using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.TALSALIA.AssetManagement;

namespace IXVEVO.CUE.TALSALIA
{
	/// <summary>
	/// Dialog of the By Place panel: shows SearchPlace (mode 0) or AssignPlace (1 Assign, 2 View) and
	/// does their work on the catalog through the asset management proxies.
	/// </summary>
	public class ByPlaceUICtrl : PanelDialog
	{
		private ByPlace _ByPlace;
		private int _nMode;
		private ImageManagerProxy _iMgr = ImageManagerProxy.Instance;

		public ByPlaceUICtrl(GallerySkin skin, int mode, ByPlace owner) : base(new Size(568, 338))
		{
			_nMode = mode;
			_ByPlace = owner;
			_bSearchActive = owner._bSearchActive;
			this.Text = LoadResourceString("BP.ByPlaceTitle", "By Place");
		}

		public void ShowUI()
		{
			_Panel.Controls.Add(_nMode == 0 ? (Control)new SearchPlace(this) : new AssignPlace(this));
		}

		public AssetInfoProxy[] SelectedAssetInfo
		{
			get { return _iMgr.SelectedAssets; }
		}

		/// <summary>
		/// The places of every picture, or of the selected ones in View mode.
		/// </summary>
		public GPSPoint[] AllGPSPoints
		{
			get { return _nMode != 2 ? _iMgr.AllGps : Array.ConvertAll(SelectedAssetInfo, asset => asset.GPS); }
		}

		/// <summary>
		/// Index-aligned with AllGPSPoints; 0 where a picture has no place.
		/// </summary>
		public short[] AllGPSSources
		{
			get { return _nMode != 2 ? _iMgr.AllGpsSources : Array.ConvertAll(SelectedAssetInfo, asset => asset.GPSSource); }
		}

		/// <summary>
		/// Gives the picture at imagePaths[i] the place points[i].
		/// </summary>
		public void AssignGPS(GPSPoint[] points, ArrayList imagePaths)
		{
			string[] paths = _iMgr.AssetFullPathList;
			AssetInfoProxy[] assets = _iMgr.AllAssets;
			for (int i = 0; i < imagePaths.Count; i++)
				for (int j = 0; j < paths.Length; j++)
					if (string.Compare(paths[j].Replace('\\', '/'), ((string)imagePaths[i]).Replace('\\', '/'), true) == 0)
					{
						assets[j].GPS = points[i];
						assets[j].GPSSource = Tags.IMS_USER;
					}
		}

		public void SetGPSForSelectedAssets(GPSPoint gps)
		{
			_iMgr.SetGpsForCurrentSelection(gps);
			foreach (AssetInfoProxy asset in SelectedAssetInfo)
				asset.GPSSource = Tags.IMS_USER;
		}

		/// <summary>
		/// The owner keeps the last place assigned or searched.
		/// </summary>
		public void OnNotifyGPSSettings(GPSPoint gps)
		{
			_ByPlace._GPS = gps;
		}

		public void PlaceSearch(GPSPoint corner1, GPSPoint corner2, GPSPoint center)
		{
			_iMgr.SearchByPlace(corner1, corner2);
			_ByPlace.OnSearchChange(true, center);
		}

		public void ClearPlaceSearch()
		{
			_iMgr.ClearPlaceSearch();
			_ByPlace.OnSearchChange(false);
		}

		public bool ClearSelections()
		{
			return _ByPlace.ClearSelectionTray();
		}

		public void CloseImageManager()
		{
			_iMgr.Close();
		}
	}
}
