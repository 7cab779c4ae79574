/*
 * Loads an existing ini file into case-insensitive section and key maps and answers GetString from
 * memory. The whole file is rewritten on every SetString, and again on Dispose when any section
 * exists. Lines without '=' and keys before the first header are dropped on load, so a save loses
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IXVEVO.CUE.TALSALIA.Utilities
{
	/// <summary>
	/// An ini file ([section], key=value lines; names ignore case). Each Set writes the file.
	/// </summary>
	public class IniFile : IDisposable
	{
		private readonly string fileName;
		private readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

		public IniFile(string filename)
		{
			fileName = filename;
			if (!File.Exists(filename))
				return;
			Dictionary<string, string> keys = null;
			foreach (string raw in File.ReadAllLines(filename))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.StartsWith("[") && line.EndsWith("]"))
					keys = Section(line.Substring(1, line.Length - 2).Trim());
				else if (keys != null && eq > 0)
					keys[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}

		public FileInfo Info
		{
			get { return new FileInfo(fileName); }
		}

		private Dictionary<string, string> Section(string name)
		{
			Dictionary<string, string> keys;
			if (!sections.TryGetValue(name, out keys))
				sections[name] = keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			return keys;
		}

		public string GetString(string section, string key, string defaultValue)
		{
			Dictionary<string, string> keys;
			string value;
			return sections.TryGetValue(section, out keys) && keys.TryGetValue(key, out value) ? value : defaultValue;
		}

		public void SetString(string section, string key, string value)
		{
			// Line breaks become spaces so the value stays on one line when saved, and null is
			// stored as "".
			Section(section)[key] = (value ?? "").Replace("\r", " ").Replace("\n", " ");
			Save();
		}

		public void SetValue(string section, string key, object value)
		{
			SetString(section, key, value == null ? "" : value.ToString());
		}

		private void Save()
		{
			using (StreamWriter w = new StreamWriter(fileName))
				foreach (KeyValuePair<string, Dictionary<string, string>> s in sections)
				{
					w.WriteLine("[" + s.Key + "]");
					foreach (KeyValuePair<string, string> kv in s.Value)
						w.WriteLine(kv.Key + "=" + kv.Value);
				}
		}

		public void Dispose()
		{
			// A file that was never loaded or set is not created.
			if (sections.Count > 0)
				Save();
		}
	}
}
