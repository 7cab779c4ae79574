using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace IXVEVO.CUE.TALSALIA.AssetVault
{
	/// <summary>
	/// A picture as the vault knows it: by its path.
	/// </summary>
	public class AssetInfo
	{
		private string assetPath;

		public AssetInfo(string assetPath)
		{
			this.assetPath = assetPath;
		}

		/// <summary>
		/// A file name made from the path (case ignored), the same for the same path every time;
		/// it keeps the picture's extension.
		/// </summary>
		public string VaultKey
		{
			get
			{
				byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(assetPath.ToLower()));
				return BitConverter.ToString(hash, 0, 8).Replace("-", "") + Path.GetExtension(assetPath).ToLower();
			}
		}
	}
}
