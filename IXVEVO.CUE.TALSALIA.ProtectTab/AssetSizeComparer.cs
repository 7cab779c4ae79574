/*
 * Orders AssetPlusSize objects by their size field, largest first by default; setting
 * descendingSort to false gives ascending order, and arguments that are not AssetPlusSize compare
 * as equal.
 */
using System;
using System.Collections;

using IXVEVO.CUE.TALSALIA.AssetManagement;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Custom Comparer class
	/// </summary>
	public class AssetSizeComparer : IComparer
	{

		public bool descendingSort = true;

		int IComparer.Compare(object x, object y)
		{
			AssetPlusSize a = x as AssetPlusSize;
			AssetPlusSize b = y as AssetPlusSize;

			if(a==null || b==null) return 0;

			if (descendingSort)
				return b.size.CompareTo(a.size);
			else
				return a.size.CompareTo(b.size);
		}
	}
}
