using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// RecoverMediaReader can be used to gather all the files that were backed up onto
	/// a local recover media directory.  It can also restore the backed up file.
	/// </summary>
	/// <remarks>
	/// Example:
	///     RecoverMediaReader rec = new RecoverMediaReader("c:\\temp\\recover");
	///     rec.RestoreAssetFile("c:\\Assetvault\\Private\\Assets\\Patient\\650\ABCDEFGHIJ.ipx");
	///     
	/// </remarks>
	public class RecoverMediaReader
	{
		private DirectoryInfo baseDir; // root directory of the recover media contents
		private StringDictionary backupMap = new StringDictionary();
		private ArrayList pathnames = new ArrayList();
		
		/// <summary>
		///  Initializes the RecoverMediaReader using the recover media directory src
		///  as the root directory.
		/// </summary>
		/// <param name="src"> general directory on recover media containing backup items
		/// </param>
		public RecoverMediaReader(string src)
		{
			baseDir = new DirectoryInfo(src);
			// No reader is ever built on a missing recover media folder.
			if (!baseDir.Exists) throw new System.ArgumentException("Source \"" + src + "\" doesn't exist!");
			// Each backup's AssetList.txt ("hash|pathname" lines) names its files in its images folder; the
			// backups are read oldest (by folder name) first, so the newest copy of a file wins.
			FileInfo[] lists = baseDir.GetFiles("AssetList.txt", SearchOption.AllDirectories);
			Array.Sort(lists, (a, b) => string.Compare(a.FullName, b.FullName));
			foreach (FileInfo list in lists)
				foreach (string line in File.ReadAllLines(list.FullName))
				{
					string[] parts = line.Split('|');
					if (parts.Length != 2) continue;
					if (!backupMap.ContainsKey(parts[1])) pathnames.Add(parts[1]);
					backupMap[parts[1]] = Path.Combine(Path.Combine(list.DirectoryName, "images"), parts[0]);
				}
		}

		/// <summary>
    /// AssetPathnames are the pathnames of all assets in the recover media.
    /// </summary>
    public string[] AssetPathnames
    {
      get
			{
				return (string[]) pathnames.ToArray(typeof(string));
			}
		}
		
	  /// <summary>
    /// Restores a pathname from the recover media directory to its location
    /// </summary>
		/// <param name="pathname"> backed up filename
    /// </param>
		public void RestoreAssetFile(string pathname)
		{
			FileInfo backupFile, file;
			file = new FileInfo(pathname);
			backupFile = GetBackupFile(pathname);
			// If no backup is mapped for the path, nothing is copied and no error is raised.
			if (backupFile != null)
			{
				// CreateDirectory also builds any missing parent folders, so CopyTo has a target.
				if (!Directory.Exists(file.DirectoryName)) Directory.CreateDirectory(file.DirectoryName);		
				// Passing true overwrites a file already at the original location instead of
				// throwing.
				backupFile.CopyTo(pathname, true);
			}
		}

		/// <summary>
		/// Gets the FileInfo object of a pathname in the recover media directory.
		/// </summary>
		/// <param name="assetPath"> backed up filename
		///</param>
		public FileInfo GetBackupFile(string assetPath)
		{
			// Lookups use the lowercased path, so case is ignored; a path without an entry returns
			// null.
			if (backupMap.ContainsKey(assetPath.ToLower()))
				return new FileInfo(backupMap[assetPath.ToLower()]);
			return null;
		}
	}
}
