using System;
using System.IO;

using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// This class is used in preparation for building a CD-Image (ISO/Joliet/Romeo).  Basically, 
	/// it tracks the total space/space-used on the CD, as well as know the date to use for the 
	/// file-system info.
	/// </summary>
	public class CDImageBuilder
	{
		private long	totalBytes;
		/// <summary>
		/// usedBytes only grows by whole blocks in AddFile, so it stays a multiple of blockSize.
		/// </summary>
		private long	usedBytes = 0;
		private String	targetRoot;
		/// <summary>
		/// 2048 applies unless the three-argument constructor replaces it.
		/// </summary>
		private long	blockSize = 2048;

		/// <summary>
		/// Constructor for a new CD builder object to help prepare files to be burned
		/// </summary>
		/// <param name="bytesAvailable">Total bytes that can be copied to the given destination folder</param>
		/// <param name="destDir">Where to store the files which will be burned</param>
		public CDImageBuilder(long bytesAvailable, String destDir)
		{
			totalBytes = bytesAvailable;
			targetRoot = destDir;
		}

		/// <summary>
		/// Constructor for a new CD builder object to help prepare files to be burned
		/// </summary>
		/// <param name="bytesAvailable">Total bytes that can be copied to the given destination folder</param>
		/// <param name="destDir">Where to store the files which will be burned</param>
		/// <param name="sizeOfBlock">block size of all images (2048 for CDROM, 1 for HDDVD</param>
		public CDImageBuilder(long bytesAvailable, String destDir, long sizeOfBlock)
			: this(bytesAvailable, destDir)
		{
			blockSize = sizeOfBlock;
			// Only this overload creates the staging folder up front. With the two-argument
			// constructor, the folder appears only when AddFile creates a file's parent folder.
			if (!Directory.Exists(destDir))
				Directory.CreateDirectory(destDir);
		}

		/// <summary>
		/// How much space is left on the CD before downloading all of these files will fill it.
		/// </summary>
		public long BytesFree => totalBytes - usedBytes;

		/// <summary>
		/// How much space is already taken up on the CD.
		/// </summary>
		public long BytesUsed => usedBytes;

		/// <summary>
		/// How much space is available on the CD in total.
		/// </summary>
		public long Capacity => totalBytes;

		/// <summary>
		/// Copy a file from the hard disk into the staging folder for this CD image.
		/// </summary>
		/// <param name="sourceFilename">Full path of the source file.</param>
		/// <param name="destFilename">Full (but relative) path of the destination file.  Subesequent
		/// calls any needed subdirectories.</param>
		/// <param name="size">The size of the file.  Used for disc space management and dection of
		/// files which are too big to ever fit on the media.</param>
		/// <returns>True if adding the file worked, False if the file couldn't fit on the CD as estimated.</returns>
		public bool AddFile(String sourceFilename, String destFilename, long size)
		{
			bool	retVal = false;
			// If the blocksize isn't a multiple of the of the size, round it to the
			// nearest multiple.
			long	sizeRoundedToBlocks = (size / blockSize) * blockSize;
			// Rounds up to whole blocks. For example, 5000 bytes with 2048-byte blocks is 4096
			// plus one more block, giving 6144. 0 bytes takes no space. A block size of zero
			// throws in the division above, before the try.
			if ((size % blockSize) > 0) sizeRoundedToBlocks += blockSize;
			// A file that exactly fills the remaining space is accepted.
			if (sizeRoundedToBlocks <= BytesFree)
			{
                try	
				{
					// A null destination copies nothing, charges nothing and still reports
					// success.
					if (destFilename != null)
					{
                        // Create the destination subdirectory.
                        String fullDestFile = Path.Combine(targetRoot, destFilename);
                        //Media staging should share the same source picture with tray icons and other staging downloads.
                        if (!File.Exists(fullDestFile))
                        {
                            if (!Directory.Exists(Path.GetDirectoryName(fullDestFile)))
                                Directory.CreateDirectory(Path.GetDirectoryName(fullDestFile));

                            // Overwrite is off, so a file that appears after the existence check
                            // makes the copy throw and the call return false.
                            File.Copy(sourceFilename, fullDestFile, false);

                            // Space is charged only after the copy succeeds, so a failed copy
                            // leaves BytesFree unchanged.
                            this.usedBytes += sizeRoundedToBlocks;
                        }						
					}
					// Also reached when the destination already existed; such a file is neither
					// copied nor charged.
					retVal = true;
				} 
				catch (Exception e) 
				{
					Trace("Error adding \"{0}\" as \"{1}\" in \"{2}\": {3}", sourceFilename, destFilename, targetRoot, e);
					retVal = false;
				}
			}
			return retVal;
		}


		/// <summary>
		/// Simple overload to handle figuring out the file size.
		/// </summary>
		/// <param name="sourceFilename">The file to download, if it exists.  If it doesn't, it's just skipped.</param>
		/// <param name="destFilename">Where to save the source file in the staging folder.</param>
		/// <returns>True if the file could be downloaded, false otherwise.</returns>
		public bool AddFile(String sourceFilename, String destFilename)
		{
			bool	retVal = false;
			try
			{
                // A missing source is logged and returns false. Errors while reading the length
                // are caught here too.
                if (File.Exists(sourceFilename))
					retVal = AddFile(sourceFilename, destFilename, new FileInfo(sourceFilename).Length);
				else 
					Trace("Warning: the source file \"{0}\" doesn't exist, so it can't be added.",
							sourceFilename);
			}
			catch (Exception e)
			{
				Trace("{0}", e);
			}

			return retVal;
		}

		public int PercentFull
		{
			get
			{
				// Zero capacity reports 0 rather than dividing by zero. Used space counts whole
				// blocks, so 6144 of 20480 bytes gives 30. Math.Round on decimal rounds halves to
				// even, so 2.5 becomes 2.
				if (this.totalBytes > 0)
					return (int)Math.Round((decimal)(100.0 * this.usedBytes / this.totalBytes));
				else return 0;
			
			}
		}

		public String BaseDir
		{
			get
			{
				return targetRoot;
			}
		}

		private string Trace(string msg, params object[] things)
		{
			return Utils.Trace(this, msg, things);
		}
	}
}
