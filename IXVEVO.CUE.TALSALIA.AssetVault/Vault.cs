using System;
using System.Collections;
using System.IO;
using System.Threading;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.AssetVault
{
	/// <summary>
	/// The digital negative vault: a copy of each picture's original file, taken the first time the
	/// picture is seen. Its index is two files in VaultDir: line n of assetFiles.settings (a picture's
	/// path) pairs with line n of vaultFiles.settings (the name of its copy).
	/// </summary>
	public class Vault
	{
		private static Vault instance = null;
		private Thread refresher = null;
		private int percentDone = 100;

		private Vault()
		{
		}

		public static Vault GetInstance()
		{
			if (instance == null)
				instance = new Vault();
			return instance;
		}

		public static Vault Instance
		{
			get { return GetInstance(); }
		}

		public string VaultDir
		{
			get { return (string)Utils.GetHkcuValue("Vault Directory", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MellaDor", "Vault")); }
		}

		public bool Active
		{
			get { return (int)Utils.GetHkcuValue("Vault Active", 1) != 0; }
			set { Utils.SetHkcuValue("Vault Active", value ? 1 : 0); }
		}

		/// <summary>
		/// Whether a refresh keeps the copies of pictures no longer in its list.
		/// </summary>
		public bool KeepingOrphans
		{
			get { return (int)Utils.GetHkcuValue("Vault Keeps Orphans", 1) != 0; }
			set { Utils.SetHkcuValue("Vault Keeps Orphans", value ? 1 : 0); }
		}

		public bool BusyRefreshing
		{
			get { return refresher != null && refresher.IsAlive; }
		}

		public bool FinishedRefreshing
		{
			get { return !BusyRefreshing; }
		}

		public int PercentDone
		{
			get { return percentDone; }
		}

		private static Hashtable ReadIndex(string dir)
		{
			Hashtable index = new Hashtable(StringComparer.OrdinalIgnoreCase);
			string assetFiles = Path.Combine(dir, "assetFiles.settings");
			if (File.Exists(assetFiles))
			{
				string[] paths = File.ReadAllLines(assetFiles), names = File.ReadAllLines(Path.Combine(dir, "vaultFiles.settings"));
				for (int i = 0; i < paths.Length; i++)
					index[paths[i]] = names[i];
			}
			return index;
		}

		private static void WriteIndex(string dir, Hashtable index)
		{
			string[] paths = new string[index.Count], names = new string[index.Count];
			index.Keys.CopyTo(paths, 0);
			for (int i = 0; i < paths.Length; i++)
				names[i] = (string)index[paths[i]];
			Directory.CreateDirectory(dir);
			File.WriteAllLines(Path.Combine(dir, "assetFiles.settings"), paths);
			File.WriteAllLines(Path.Combine(dir, "vaultFiles.settings"), names);
		}

		/// <summary>
		/// Starts copying, in the background, the originals of the listed pictures the vault does not
		/// hold yet; a picture already held keeps its first copy, however it was edited since.
		/// </summary>
		public void RefreshVault(string[] assetPaths)
		{
			if (!Active || BusyRefreshing || assetPaths == null)
				return;
			string dir = VaultDir;
			bool keepOrphans = KeepingOrphans;
			percentDone = 0;
			refresher = new Thread(delegate() { Refresh(dir, assetPaths, keepOrphans); });
			refresher.IsBackground = true;
			refresher.Start();
		}

		private void Refresh(string dir, string[] assetPaths, bool keepOrphans)
		{
			lock (this)
			{
				Hashtable index = ReadIndex(dir), listed = new Hashtable(StringComparer.OrdinalIgnoreCase);
				Directory.CreateDirectory(dir);
				for (int i = 0; i < assetPaths.Length; i++)
				{
					string path = assetPaths[i];
					listed[path] = path;
					try
					{
						if (!index.Contains(path) && File.Exists(path))
						{
							string name = new AssetInfo(path).VaultKey + ".orig";
							File.Copy(path, Path.Combine(dir, name), true);
							index[path] = name;
						}
					}
					catch (Exception e)
					{
						Utils.Trace(this, "Couldn't copy {0} into the vault: {1}", path, e.Message);
					}
					percentDone = (i + 1) * 100 / assetPaths.Length;
				}
				if (!keepOrphans)
					foreach (string path in new ArrayList(index.Keys))
						if (!listed.Contains(path))
							Drop(dir, index, path);
				WriteIndex(dir, index);
				percentDone = 100;
			}
		}

		private static void Drop(string dir, Hashtable index, string path)
		{
			File.Delete(Path.Combine(dir, (string)index[path]));
			index.Remove(path);
		}

		/// <summary>
		/// Deletes the copies of the listed pictures (to free up space); the index keeps the pictures,
		/// so that a refresh does not copy them again.
		/// </summary>
		public void Remove(string[] assetPaths)
		{
			foreach (FileInfo fi in GetVaultFilesForAssetList(assetPaths))
				fi.Delete();
		}

		public void Clear()
		{
			lock (this)
			{
				Remove(AssetPaths);
				WriteIndex(VaultDir, new Hashtable());
			}
		}

		/// <summary>
		/// The pictures the vault holds copies of.
		/// </summary>
		public string[] AssetPaths
		{
			get
			{
				string dir = VaultDir;
				ArrayList paths = new ArrayList();
				lock (this)
					foreach (DictionaryEntry e in ReadIndex(dir))
						if (File.Exists(Path.Combine(dir, (string)e.Value)))
							paths.Add(e.Key);
				return (string[])paths.ToArray(typeof(string));
			}
		}

		public long Size
		{
			get
			{
				long size = 0;
				foreach (FileInfo fi in GetVaultFilesForAssetList(AssetPaths))
					size += fi.Length;
				return size;
			}
		}

		public int VaultFileCount
		{
			get { return AssetPaths.Length; }
		}

		/// <summary>
		/// The full name of the picture's copy, or null when the vault holds none.
		/// </summary>
		public string GetVaultFileNameOfAsset(string assetPath)
		{
			FileInfo[] files = GetVaultFilesForAssetList(new string[] { assetPath });
			return files.Length > 0 ? files[0].FullName : null;
		}

		public FileInfo[] GetVaultFilesForAssetList(string[] assetPaths)
		{
			string dir = VaultDir;
			Hashtable index;
			lock (this)
				index = ReadIndex(dir);
			ArrayList files = new ArrayList();
			foreach (string path in assetPaths)
				if (index.Contains(path) && File.Exists(Path.Combine(dir, (string)index[path])))
					files.Add(new FileInfo(Path.Combine(dir, (string)index[path])));
			return (FileInfo[])files.ToArray(typeof(FileInfo));
		}

		/// <summary>
		/// Takes the picture's copy back from a backup's vault folder (which holds the index files of
		/// the vault it was made from), if the backup has one.
		/// </summary>
		public void RestoreVaultFile(string sourceDir, string assetPath)
		{
			string name = (string)ReadIndex(sourceDir)[assetPath];
			if (name == null || !File.Exists(Path.Combine(sourceDir, name)))
				return;
			lock (this)
			{
				Hashtable index = ReadIndex(VaultDir);
				Directory.CreateDirectory(VaultDir);
				File.Copy(Path.Combine(sourceDir, name), Path.Combine(VaultDir, name), true);
				index[assetPath] = name;
				WriteIndex(VaultDir, index);
			}
		}
	}
}
