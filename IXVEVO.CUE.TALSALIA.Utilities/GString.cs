using System;
using System.Collections.Generic;
using System.IO;

namespace IXVEVO.CUE.TALSALIA.Localization
{
	/// <summary>
	/// The string table: the "id=text" lines of the embedded GString.txt ("\n" stands for a new line).
	/// </summary>
	public class GString
	{
		private static GString instance;
		private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		public GString()
		{
			using (StreamReader r = new StreamReader(typeof(GString).Assembly.GetManifestResourceStream("GString.txt")))
				for (string line; (line = r.ReadLine()) != null; )
				{
					int eq = line.IndexOf('=');
					if (eq > 0)
						texts[line.Substring(0, eq)] = line.Substring(eq + 1).Replace(@"\n", Environment.NewLine);
				}
		}

		public static GString Instance
		{
			get { return instance ?? (instance = new GString()); }
		}

		public bool Contains(string id)
		{
			return texts.ContainsKey(id);
		}

		/// <summary>
		/// The text of an id formatted with the args; "" for an unknown id.
		/// </summary>
		public string this[string id, params object[] args]
		{
			get
			{
				string text;
				if (!texts.TryGetValue(id, out text))
					return "";
				return args.Length > 0 ? string.Format(text, args) : text;
			}
		}
	}
}
