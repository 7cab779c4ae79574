// Stands in for the picture catalog's COM server (IXVEVO.CUE.ImageManager.Interop): pictures with their fields by tag,
// groups (keywords, albums) with their info, picture-to-group links, the selection, searches and lists; kept in
// ImageCatalog.mdb (plain text) in the database folder. Instances on one folder share one catalog.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Win32;
using IXVEVO.CUE.hpodai.interop;

namespace IXVEVO.CUE.ImageManager.Interop
{
	/// <summary>Field tags (the catalog's tag numbers) and list orders.</summary>
	public static class Constants
	{
		public const int IFLD_SELECTION_ID = 101, IFLD_ARCHIVE = 105, IFLD_PATHNAME = 111, IFLD_FILE_SIZE = 113,
			IFLD_GPS = 131, IFLD_GPS_SOURCE = 132, IFLD_ITEM_GROUP = 1104, IFLD_ITEM_GROUP_TITLE = 1141, IFLD_ITEM_GROUP_DESC = 1142;
		/// <summary>Every picture of the catalog, in id order.</summary>
		public const int LSTO_RESULT_SET = 1;
		/// <summary>The pictures matching the current search, in id order.</summary>
		public const int LSTO_DISPLAY_ORDER = 3;
	}

	/// <summary>What the file holds: picture id -> fields by tag (a group type's tag holds the picture's group ids),
	/// group type -> group id -> info by tag.</summary>
	class Catalog
	{
		public Hashtable Images = new Hashtable(), Groups = new Hashtable();
		public int LastId;

		public Hashtable GroupsOf(int type)
		{
			if (Groups[type] == null)
				Groups[type] = new Hashtable();
			return (Hashtable) Groups[type];
		}
	}

	/// <summary>One database folder: its catalog, re-read when the file changed, and the session's selection and search.
	/// The file has a line per picture ("P id tag=value...") and per group ("G type id tag=value..."), tab-separated.</summary>
	class Store
	{
		static Hashtable open = new Hashtable();
		public string Folder;
		string file;
		DateTime stamp;
		public Catalog Data = new Catalog();
		public ArrayList Selection = new ArrayList();
		public Hashtable Ranges = new Hashtable(), Values = new Hashtable(), SearchGroups = new Hashtable(), Operators = new Hashtable();

		public static Store Open(string folder)
		{
			folder = Path.GetFullPath(folder);
			lock (open)
			{
				Store s = open[folder] as Store;
				if (s == null)
					open[folder] = s = new Store { Folder = folder, file = Path.Combine(folder, "ImageCatalog.mdb") };
				return s;
			}
		}
		public Store Fresh()
		{
			if (File.Exists(file) && File.GetLastWriteTimeUtc(file) != stamp)
			{
				Catalog c = new Catalog();
				foreach (string line in File.ReadAllLines(file))
				{
					string[] f = line.Split('\t');
					Hashtable h = new Hashtable();
					for (int i = f[0] == "G" ? 3 : 2; i < f.Length; i++)
					{
						int eq = f[i].IndexOf('='), tag = int.Parse(f[i].Substring(0, eq));
						h[tag] = Parse(f[0] == "P" ? tag : 0, f[i].Substring(eq + 1));
					}
					if (f[0] == "N")
						c.LastId = int.Parse(f[1]);
					else if (f[0] == "P")
						c.Images[int.Parse(f[1])] = h;
					else
						c.GroupsOf(int.Parse(f[1]))[short.Parse(f[2])] = h;
				}
				Data = c;
				stamp = File.GetLastWriteTimeUtc(file);
			}
			return this;
		}
		public void Save()
		{
			StringBuilder b = new StringBuilder("N\t" + Data.LastId + "\n");
			foreach (DictionaryEntry p in Data.Images)
				b.Append("P\t" + p.Key + Text((Hashtable) p.Value) + "\n");
			foreach (DictionaryEntry t in Data.Groups)
				foreach (DictionaryEntry g in (Hashtable) t.Value)
					b.Append("G\t" + t.Key + "\t" + g.Key + Text((Hashtable) g.Value) + "\n");
			Directory.CreateDirectory(Folder);
			File.WriteAllText(file, b.ToString());
			stamp = File.GetLastWriteTimeUtc(file);
		}
		static string Text(Hashtable fields)
		{
			StringBuilder b = new StringBuilder();
			foreach (DictionaryEntry e in fields)
			{
				object v = e.Value;
				b.Append("\t" + e.Key + "=" + (v is DateTime ? ((DateTime) v).ToString("o") : v is ArrayList ? string.Join(",", ((ArrayList) v).ToArray())
					: Convert.ToString(v, CultureInfo.InvariantCulture).Replace("%", "%25").Replace("\t", "%09").Replace("\n", "%0A").Replace("\r", "%0D")));
			}
			return b.ToString();
		}
		/// <summary>A value by its picture field's type; group links are short lists; tag 0 (group info) is text.</summary>
		static object Parse(int tag, string s)
		{
			Type t = ImageMgrClass.TypeOf(tag);
			if (tag > 1100)
				return new ArrayList(Array.ConvertAll(s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), short.Parse));
			if (t == typeof(DateTime))
				return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			return Convert.ChangeType(Uri.UnescapeDataString(s), tag == 0 ? typeof(string) : t, CultureInfo.InvariantCulture);
		}
	}

	public class ImageMgrClass
	{
		const int Selection = 2, Add = 1, Remove = 2;
		static string active;
		static ImageMgrClass activeBy;
		string dir;
		Store store;
		Hashtable lists = new Hashtable();

		Store S { get { if (store == null) Init(); return store.Fresh(); } }
		Hashtable Images { get { return S.Data.Images; } }

		/// <summary>Opens the catalog: the folder set here, else the active one, else the setting.</summary>
		public void Init()
		{
			store = Store.Open(dir ?? active ?? SettingDir());
		}
		public void Term()
		{
			if (activeBy == this)
				active = null;
			store = null;
		}
		public void SetDatabaseDirectory(string directory)
		{
			dir = directory;
			Init();
		}
		/// <summary>Until this instance's Term, makes its folder the catalog of every instance that has not set its own.</summary>
		public void SetCatalogActive()
		{
			active = S.Folder;
			activeBy = this;
		}
		static string SettingDir()
		{
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\MellaDor\DigitalImaging\Plus\Protect Tab"))
			{
				object v = k == null ? null : k.GetValue("Image Manager Directory");
				return v != null ? v.ToString() : Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MellaDor"), "ImageCatalog");
			}
		}

		#region pictures and their fields
		internal static Type TypeOf(int tag)
		{
			switch (tag)
			{
				case 111: case 112: return typeof(string);
				case 114: case 121: case 122: case 161: return typeof(DateTime);
				case 131: case 162: return typeof(ulong);
				case 102: case 103: case 105: case 106: case 123: case 132: return typeof(short);
				default: return typeof(int);
			}
		}
		static object Coerce(int tag, object value)
		{
			Type t = TypeOf(tag);
			return value is double && t == typeof(DateTime) ? DateTime.FromOADate((double) value) : Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
		}
		Hashtable Pic(int id)
		{
			Hashtable f = Images[id] as Hashtable;
			if (f == null)
				throw new ArgumentException("No picture " + id);
			return f;
		}
		object Get(int id, int tag)
		{
			if (tag == Constants.IFLD_SELECTION_ID)
				return id;
			Type t = TypeOf(tag);
			return Pic(id)[tag] ?? (t == typeof(string) ? "" : Activator.CreateInstance(t));
		}
		public object GetImageData(int tag, int imageId)
		{
			return Get(imageId, tag);
		}
		public void SetImageData(int tag, int imageId, object value)
		{
			Pic(imageId)[tag] = Coerce(tag, value);
			S.Save();
		}
		int NewImage(string path)
		{
			Hashtable f = new Hashtable();
			f[Constants.IFLD_PATHNAME] = path;
			f[112] = path.Substring(path.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
			Images[++S.Data.LastId] = f;
			return S.Data.LastId;
		}
		int Find(string path)
		{
			foreach (DictionaryEntry e in Images)
				if (string.Compare((string) ((Hashtable) e.Value)[Constants.IFLD_PATHNAME], path, true) == 0)
					return (int) e.Key;
			return 0;
		}
		/// <summary>Mode 1 adds each file of the list not yet in the catalog with its file fields, and brings those of a
		/// file changed since it was cataloged up to date (no longer backed up); mode 2 removes them.</summary>
		public void UpdateCatalog(int mode, object assetList)
		{
			IHPODAIAssetList list = (IHPODAIAssetList) assetList;
			for (int i = 1; i <= list.Count; i++)
			{
				string path = ((IHPODAIStillAudio) list[i]).StillSourceFile;
				int id = Find(path);
				if (mode == Remove && id != 0)
				{
					Images.Remove(id);
					S.Selection.Remove(id);
				}
				else if (mode == Add && (id == 0 || !File.GetLastWriteTime(path).Equals(Get(id, 114))))
				{
					FileInfo fi = new FileInfo(path);
					Hashtable f = Pic(id == 0 ? NewImage(path) : id);
					f[Constants.IFLD_FILE_SIZE] = (int) fi.Length;
					f[114] = fi.LastWriteTime;
					if (id == 0)
					{
						f[121] = fi.LastWriteTime;
						f[123] = (short) 1;
					}
					f[Constants.IFLD_ARCHIVE] = (short) 0;
					try
					{
						using (Image im = Image.FromFile(path))
						{
							f[141] = im.Width;
							f[142] = im.Height;
						}
					}
					catch (Exception)
					{
						f[141] = f[142] = 0;	// not a picture: no size
					}
				}
			}
			S.Save();
		}
		/// <summary>Values of a field for each picture of the list (field 0 forgets every list).</summary>
		public void ImageDescriptionList(int field, object values)
		{
			if (field == 0)
				lists.Clear();
			else
				lists[field] = values;
		}
		/// <summary>Creates one picture per path of the lists, each field from its list at the same index.</summary>
		public void CreateCatalogImagesFromLists(short synchronous, out object imageIds)
		{
			string[] paths = (string[]) lists[Constants.IFLD_PATHNAME];
			int[] ids = new int[paths.Length];
			for (int i = 0; i < ids.Length; i++)
			{
				Hashtable f = Pic(ids[i] = NewImage(paths[i]));
				foreach (DictionaryEntry e in lists)
					f[e.Key] = Coerce((int) e.Key, ((Array) e.Value).GetValue(i));
			}
			S.Save();
			imageIds = ids;
		}
		#endregion

		#region lists and collections
		/// <summary>Picture ids: the selection (2), the current search (LSTO_DISPLAY_ORDER), else the whole catalog.</summary>
		int[] Ids(int order)
		{
			ArrayList ids = new ArrayList(), from = new ArrayList(order == Selection ? S.Selection : Images.Keys);
			if (order != Selection)
				from.Sort();
			foreach (int id in from)
				if (Images.Contains(id) && (order != Constants.LSTO_DISPLAY_ORDER || Matches(id)))
					ids.Add(id);
			return (int[]) ids.ToArray(typeof(int));
		}
		public object GetList(int field, int listOrder)
		{
			int[] ids = Ids(listOrder);
			Array a = Array.CreateInstance(TypeOf(field), ids.Length);
			for (int i = 0; i < ids.Length; i++)
				a.SetValue(Get(ids[i], field), i);
			return a;
		}
		public object GetCollection(int listOrder)
		{
			return GetCollectionFromList(Ids(listOrder));
		}
		public object GetCollectionFromList(object imageIds)
		{
			HPODAIAssetListClass list = new HPODAIAssetListClass();
			foreach (int id in (int[]) imageIds)
			{
				string path = (string) Get(id, Constants.IFLD_PATHNAME);
				list.AddStillAudio(tagHPODAssetType.HPODAssetImage, path, path, "", "", true, "", true, "", 0, null, null, null, null);
			}
			return list;
		}
		#endregion

		#region selection
		public void SetImageSelection(int operation, int imageId)
		{
			Pic(imageId);
			S.Selection.Remove(imageId);
			if (operation == Add)
				S.Selection.Add(imageId);
		}
		public void ClearSelectionList()
		{
			S.Selection.Clear();
		}
		public object GetSelectionList()
		{
			return Ids(Selection);
		}
		public void SetImageDataOnSelections(int field, object value)
		{
			foreach (int id in Ids(Selection))
				Pic(id)[field] = Coerce(field, value);
			S.Save();
		}
		#endregion

		#region groups
		Hashtable GroupsOf(int type)
		{
			return S.Data.GroupsOf(type);
		}
		Hashtable Group(int type, short id)
		{
			Hashtable info = GroupsOf(type)[id] as Hashtable;
			if (info == null)
				throw new ArgumentException("No group " + id);
			return info;
		}
		static ArrayList Links(Hashtable table, int type)
		{
			if (table[type] == null)
				table[type] = new ArrayList();
			return (ArrayList) table[type];
		}
		public object GetGroupList(int groupType)
		{
			ArrayList ids = new ArrayList(GroupsOf(groupType).Keys);
			ids.Sort();
			return ids.ToArray(typeof(short));
		}
		public short CreateGroup(int groupType)
		{
			Hashtable g = GroupsOf(groupType);
			short id = 1;
			foreach (short k in g.Keys)
				if (k >= id)
					id = (short) (k + 1);
			g[id] = new Hashtable();
			S.Save();
			return id;
		}
		public void DeleteGroup(int groupType, short groupId)
		{
			Group(groupType, groupId);
			GroupsOf(groupType).Remove(groupId);
			foreach (Hashtable f in Images.Values)
				Links(f, groupType).Remove(groupId);
			Links(S.SearchGroups, groupType).Remove(groupId);
			S.Save();
		}
		public object GetGroupInfo(int groupType, short groupId, int tag)
		{
			return Group(groupType, groupId)[tag] ?? "";
		}
		public void SetGroupInfo(int groupType, short groupId, int tag, object value)
		{
			Group(groupType, groupId)[tag] = value;
			S.Save();
		}
		public object GetImageGroups(int groupType, int imageId)
		{
			return Links(Pic(imageId), groupType).ToArray(typeof(short));
		}
		public void SetImageGroup(int operation, int groupType, short groupId, int imageId)
		{
			Group(groupType, groupId);
			ArrayList l = Links(Pic(imageId), groupType);
			l.Remove(groupId);
			if (operation == Add)
				l.Add(groupId);
			S.Save();
		}
		#endregion

		#region search: the criteria that make the display list
		public void SetSearchGroup(int groupType, short groupId)
		{
			ArrayList l = Links(S.SearchGroups, groupType);
			if (!l.Contains(groupId))
				l.Add(groupId);
		}
		public void ClearSearchGroup(int groupType)
		{
			S.SearchGroups.Remove(groupType);
		}
		/// <summary>1: a picture must be in every group searched; 0: in any of them.</summary>
		public void SetSearchGroupOperator(int groupType, short op)
		{
			S.Operators[groupType] = op;
		}
		/// <summary>Two coordinates (latitude high, longitude low) at opposite corners.</summary>
		public void SetSearchRange(int field, object range)
		{
			S.Ranges[field] = range;
		}
		public void SetSearchValue(int field, object value)
		{
			S.Values[field] = Coerce(field, value);
		}
		/// <summary>Drops the range or value on the field; the LSTO_RESULT_SET lists cover every picture, so it keeps the search.</summary>
		public void ClearSearch(int field)
		{
			Store s = S;
			s.Ranges.Remove(field);
			s.Values.Remove(field);
		}
		static bool Between(uint v, uint a, uint b)
		{
			return Math.Min((int) a, (int) b) <= (int) v && (int) v <= Math.Max((int) a, (int) b);
		}
		bool Matches(int id)
		{
			Store s = S;
			Hashtable f = Pic(id);
			foreach (DictionaryEntry r in s.Ranges)
			{
				ulong[] c = (ulong[]) r.Value;
				if (f[r.Key] == null)
					return false;
				ulong v = (ulong) f[r.Key];
				if (!Between((uint) (v >> 32), (uint) (c[0] >> 32), (uint) (c[1] >> 32)) || !Between((uint) v, (uint) c[0], (uint) c[1]))
					return false;
			}
			foreach (DictionaryEntry e in s.Values)
				if (!Get(id, (int) e.Key).Equals(e.Value))
					return false;
			foreach (DictionaryEntry g in s.SearchGroups)
			{
				ArrayList wanted = (ArrayList) g.Value, has = Links(f, (int) g.Key);
				int hits = 0;
				foreach (short gid in wanted)
					if (has.Contains(gid))
						hits++;
				bool and = s.Operators[g.Key] is short && (short) s.Operators[g.Key] == 1;
				if (wanted.Count > 0 && (and ? hits < wanted.Count : hits == 0))
					return false;
			}
			return true;
		}
		#endregion
	}
}
