using System;
using System.Collections;

namespace IXVEVO.CUE.TALSALIA.Utilities
{
	/// <summary>
	/// A Hashtable whose values are object[], keyed case-blind; adding an existing array shares it under another key.
	/// </summary>
	public class FlexiMap : Hashtable
	{
		public FlexiMap() : base(StringComparer.OrdinalIgnoreCase) {}
		public void Add(string key, params object[] values)
		{
			base.Add(key, values);
		}
	}
}
