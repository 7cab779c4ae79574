/*
 * Orders AssetInfoProxy objects by FileSize for non-generic sorting, largest first unless
 * descendingSort is set to false.
 */
using System;
using System.Collections;

using IXVEVO.CUE.TALSALIA.AssetManagement;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Custom AssetInfoProxySize Comparer
	/// </summary>
	public class AssetInfoComparer : IComparer
	{
		public bool descendingSort = true;

    #region IComparer Members

    int IComparer.Compare(object x, object y)
    {
      AssetInfoProxy a = x as AssetInfoProxy;
      AssetInfoProxy b = y as AssetInfoProxy;

      if(a==null || b==null) return 0;

			// Swapping the operands reverses the order: with x at 10 and y at 20, 20.CompareTo(10)
			// is positive, so x sorts after y.
			if (descendingSort)
        return b.FileSize.CompareTo(a.FileSize);
      else
        return a.FileSize.CompareTo(b.FileSize);
    }
    #endregion
  }
}
