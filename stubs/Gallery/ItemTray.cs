// Stands in for the gallery host's selection tray (IXVEVO.CUE.Gallery.Framework.Tray.ItemTray): the pictures (or
// marker files) in the tray; the host keeps it in step with its selection through TrayChanged.
using System;
using System.Collections;
using System.IO;
using IXVEVO.CUE.Gallery.Interfaces;

namespace IXVEVO.CUE.Gallery.Framework.Tray
{
	public class ItemTray
	{
		ArrayList items = new ArrayList();
		bool closed;
		public event EventHandler TrayChanged, TrayStateChanged;

		public int Count { get { return items.Count; } }
		public IGalleryImage[] Items { get { return (IGalleryImage[])items.ToArray(typeof(IGalleryImage)); } }

		public void AddToTray(IGalleryImage image)
		{
			if (IsInTray(image.FileName) == null)
			{
				items.Add(image);
				Changed();
			}
		}

		public void RemoveFromTray(string name)
		{
			IGalleryImage image = IsInTray(name);
			if (image != null)
			{
				items.Remove(image);
				Changed();
			}
		}

		public void ClearTray()
		{
			items.Clear();
			Changed();
		}

		/// <summary>name is a full path or a bare file name.</summary>
		public IGalleryImage IsInTray(string name)
		{
			foreach (IGalleryImage image in items)
				if (string.Compare(image.FileName, name, true) == 0 || string.Compare(Path.GetFileName(image.FileName), name, true) == 0)
					return image;
			return null;
		}

		/// <summary>true while the tray is closed.</summary>
		public bool GetTrayState() { return closed; }

		public void SetTrayState(bool state)
		{
			closed = state;
			if (TrayStateChanged != null)
				TrayStateChanged(this, EventArgs.Empty);
		}

		void Changed()
		{
			if (TrayChanged != null)
				TrayChanged(this, EventArgs.Empty);
		}
	}
}
