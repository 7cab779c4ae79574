using System;
using System.Diagnostics;
using IXVEVO.CUE.TALSALIA.Utilities;
using IXVEVO.CUE.TALSALIA.AssetManagement;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Singleton object for storing statistics about asset archive status
	/// related to CD capacity.
	/// </summary>
	public class BackupCDStatsCalculator
	{
		/// <summary>
		/// The default constructor.
		/// </summary>
		public BackupCDStatsCalculator()
		{
		}

        public BackupCDStatsCalculator(long bytesPerCD)
        {
            maxBytesPerCD = bytesPerCD;
        }

		/// <summary>
		/// Retrieves the single instance of the BackupCDStatsCalculator
		/// </summary>
		public static BackupCDStatsCalculator Instance
		{
			get 
			{ 
				// Created on first read with the default constructor, so the shared instance
				// always takes its capacity from the registry.
				if (instance == null) 
				{
					Utils.Trace(null, "Creating the instance!");
					instance = new BackupCDStatsCalculator();
				}
				return instance; 
			}
		}

		static private BackupCDStatsCalculator instance;

		/// <summary>
		/// Refreshes only when needed.
		/// </summary>
		private void RefreshBackupCounts()
		{
			// Recalculates at most once per refreshInterval seconds. nextUpdate starts at
			// construction time, so the first property read always calculates. A failed
			// calculation still restarts the interval and keeps the earlier counts.
			if(this.nextUpdate <= DateTime.Now)
			{
				this.CalculateBackupCounts();
				this.nextUpdate = DateTime.Now.AddSeconds(refreshInterval);
			}
		}
		
		// stores the next time to update the asset arrays
		private DateTime nextUpdate = DateTime.Now;

		/// <summary>
		/// The registry value is in millions of bytes; the default 700 gives 700,000,000. Field
		/// initializers run before the constructor body, so the long overload replaces this.
		/// </summary>
		private long maxBytesPerCD = 1000000L * ((int)Utils.GetHkcuValue("MaxBytesPerCD" , 700)); 
		
		private int refreshInterval = 5; // Seconds
		private int fullBackupCDsNeeded = 0;
		private int fullBackupAssetCount = 0;
		private long fullBackupByteCount = 0;
		private int incrementalBackupCDsNeeded = 0;
		private int incrementalBackupAssetCount = 0;
		private long incrementalBackupByteCount = 0;

		private void CalculateBackupCounts()
		{
			// this is now being done by zooting through the array.
			try
			{
				ImageManagerProxy proxy = ImageManagerProxy.Instance;
				int[] AllFileSizes = proxy.AllFileSizes;
                                bool[] AllArchives = proxy.AllArchives;
				proxy.Close();
				// If either array is null or their lengths differ, every count keeps its previous
				// value.
				if ((AllFileSizes!=null)&&(AllArchives!=null)&&(AllFileSizes.Length==AllArchives.Length))
				{
					fullBackupAssetCount = AllFileSizes.Length;
					fullBackupByteCount = 0;
					incrementalBackupAssetCount = 0;
					incrementalBackupByteCount = 0;
					// Totals are long because the sum of many int sizes can exceed int range.
					for (int i=0;i<AllFileSizes.Length;i++)
					{
						// sum up the entire file size
						fullBackupByteCount += AllFileSizes[i];
						if (false==AllArchives[i])
						{
							// increment the count and the amount if the file
							// is not archived
							incrementalBackupAssetCount++;
							incrementalBackupByteCount+=AllFileSizes[i];
						}
					}
					// Integer division plus one: 0 bytes needs 1 CD, and 1,500,000,000 bytes at
					// 700,000,000 per CD needs 3. A zero capacity throws DivideByZeroException
					// into the catch below.
					fullBackupCDsNeeded = (int)(fullBackupByteCount/maxBytesPerCD+1);
					incrementalBackupCDsNeeded = (int)(incrementalBackupByteCount / maxBytesPerCD + 1);
				}
			}
			catch (Exception e)
			{
				Trace("Error: {0}", e);
			}
		}

		private string Trace(string msg, params object[] things)
		{
			return Utils.Trace(this, msg, things);
		}

		public int FullBackupCDsNeeded
		{
			get
			{
				this.RefreshBackupCounts();
				return fullBackupCDsNeeded;
			}
		}

		public int FullBackupAssetCount
		{
			get
			{
				this.RefreshBackupCounts();
				return fullBackupAssetCount;
			}
		}

		public long FullBackupByteCount
		{
			get
			{
				this.RefreshBackupCounts();
				return fullBackupByteCount;
			}
		}

		public int IncrementalBackupCDsNeeded
		{
			get
			{
				this.RefreshBackupCounts();
				return incrementalBackupCDsNeeded;
			}
		}

		public int IncrementalBackupAssetCount
		{
			get
			{
				this.RefreshBackupCounts();
				return incrementalBackupAssetCount;
			}
		}

		public long IncrementalBackupByteCount
		{
			get
			{
				this.RefreshBackupCounts();
				return incrementalBackupByteCount;
			}
		}

		public long DiscCapacity
		{
			get
			{
				return maxBytesPerCD;
			}
		}
	}
}
