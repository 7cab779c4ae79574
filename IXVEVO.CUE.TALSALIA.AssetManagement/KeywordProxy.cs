/*
 * Represents one keyword by its item-group ID and reads or writes its title and description
 * through group info calls, narrowing the ID to short for each call.
 */
using System;
using IXVEVO.CUE.ImageManager.Interop;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.AssetManagement
{
	/// <summary>
	/// Summary description for KeywordProxy.
	/// </summary>
	public class KeywordProxy : ProxyBase
	{
		public KeywordProxy(int ID) : base (ID)
		{
		}
		/// <summary>
		/// Matches titles case-insensitively and takes the first hit, e.g. "Beach" finds a keyword
		/// titled "beach"; only when none matches is a keyword created, whose ID replaces the 0
		/// given to the base.
		/// </summary>
		public KeywordProxy(string title) : base (0)
		{
			bool		found = false;
			foreach(KeywordProxy kwp in iMgrProxy.Keywords)
			{
				if (title.ToLower()==kwp.Title.ToLower())
				{
					id = kwp.ID;
					found = true;
					break;
				}
			}
			if (!found)
				id = iMgrProxy.CreateNewKeyword(title).ID;
		} // ctor
		public string Title
		{
			get
			{
				return((string)iMgr.GetGroupInfo(Constants.IFLD_ITEM_GROUP,(short)id,Constants.IFLD_ITEM_GROUP_TITLE));
			}
			set
			{
				// Failures are traced and rethrown, so callers can tell the title was not stored.
				try
				{
					iMgr.SetGroupInfo(Constants.IFLD_ITEM_GROUP,(short)id,Constants.IFLD_ITEM_GROUP_TITLE,value);
				}
				catch(Exception ex)
				{
					Trace("Couldn't set the title to '{0}' for keyword {1}: {2}",value,id,ex.Message);
					throw;
				}
			}
		}
		public string Description
		{
			get
			{
				return((string)iMgr.GetGroupInfo(Constants.IFLD_ITEM_GROUP,(short)id,Constants.IFLD_ITEM_GROUP_DESC));
			}
			set
			{
				// Same trace-and-rethrow handling as the Title setter.
				try
				{
					iMgr.SetGroupInfo(Constants.IFLD_ITEM_GROUP,(short)id,Constants.IFLD_ITEM_GROUP_DESC,value);
				}
				catch(Exception ex)
				{
					Trace("Couldn't set the description to '{0}' for keyword {1}: {2}",value,id,ex.Message);
					throw;
				}
			}
		} // Description
	}
}
