// Stands in for the gallery host's plug-in interfaces (IXVEVO.CUE.Gallery.Interfaces).
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.Gallery.Framework.Tray;

namespace IXVEVO.CUE.Gallery.Interfaces
{
	public interface IGalleryFramework
	{
		void SetTitleBar(string title);
	}

	public interface IGalleryImage
	{
		string FileName { get; }
	}

	public interface IGalleryComponent
	{
		void Activate(IGalleryFramework framework, Panel controlParent, Panel workAreaParent, string args, GallerySkin skin);
		void DeActivate();
		void SetTray(ItemTray tray);
		bool OkToDeactivate();
		bool OkToTerminate();
		void RestoreState();
		void SaveState();
		void Terminate();
	}

	public interface IPreference
	{
		void Activate(TabControl tab, GallerySkin galSkin);
		void UpdateData();
	}
}
