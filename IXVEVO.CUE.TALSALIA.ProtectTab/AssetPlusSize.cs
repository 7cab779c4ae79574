/*
 * Pairs an asset with a size and its path so the pair can be serialized, and works out a recovery
 * file location from that path. Only assetPath, recoverPath, size and the cached hashName are
 * serialized; the proxy and the archived flag come back as defaults.
 */
using System;
using IXVEVO.CUE.TALSALIA.AssetManagement;
using IXVEVO.CUE.TALSALIA.AssetVault;
using System.IO;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Summary description for AssetPlusSize.
	/// </summary>
	[Serializable]
	public class AssetPlusSize
	{
		[NonSerialized]
		public AssetInfoProxy asset = null;

		public string assetPath;
		public string recoverPath;

		public int size = 0;

		[NonSerialized]
		public bool archived = false;
		private string hashName = null;

		public string HashName 
		{	
			get 
			{ 
				// The hash name is computed once from assetPath and then cached; hashName is
				// serialized, so a deserialized object keeps the cached value.
				if (hashName == null)
					hashName = new AssetInfo(assetPath).VaultKey;
				return hashName; 
			} 
		}

		public string RecoverFilePath 
		{
			get { return Path.Combine(recoverPath, HashName); }
		}

		public AssetPlusSize(AssetInfoProxy asset, int size)
		{
			this.asset = asset;
			this.size = size;
			this.assetPath = asset.Pathname;
		}

		public AssetPlusSize(AssetInfoProxy asset, int size, string path)
		{
			this.asset = asset;
			this.size = size;
			this.assetPath = path;
		}
	}
}
