// Stands in for the aximp wrapper of the IMAPI disc writer control DSK_WRIT.OCX (AxDSK_WRITLib.AxDSK_WRIT, its event
// classes and delegates). A plain Control whose Drive is a folder (the setting "Disc Drives": no disc = a missing
// folder, a blank disc = an empty folder, anything else a written, closed disc). Write copies Folder's files into the
// drive folder, raising the preparing, add, block, closing and burn-complete events; with Folder empty it only probes
// the drive. Status gives the last results by status id; the JDM block counts describe the disc in the drive.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace AxDSK_WRITLib
{
	public class AxDSK_WRIT : Control, ISupportInitialize
	{
		const int BlockSize = 2048;
		const int MediumNotPresent = unchecked((int)0x8004020F), DiscFull = unchecked((int)0x8004021C), UserAbort = unchecked((int)0x8004020D);
		// Status ids: 3/4 completed/total steps, 5/6 completed/total blocks, 11 burn result, 13 HRESULT of the last Write.
		int[] status = new int[14];
		bool cancelled;

		public string Drive { get; set; }
		public string Folder { get; set; }
		/// <summary>0 = CD-R, 1 = DVD.</summary>
		public int Format { get; set; }
		public int EjectAfterBurn { get; set; }
		public int FileOverwrite { get; set; }
		public int SingleSession { get; set; }

		public event _DDSK_WRITEvents_NotifyAddProgressEventHandler NotifyAddProgress;
		public event _DDSK_WRITEvents_NotifyBlockProgressEventHandler NotifyBlockProgress;
		public event _DDSK_WRITEvents_NotifyBurnCompleteEventHandler NotifyBurnComplete;
		public event _DDSK_WRITEvents_NotifyClosingDiscEventHandler NotifyClosingDisc;
		public event _DDSK_WRITEvents_NotifyEraseCompleteEventHandler NotifyEraseComplete;
		public event _DDSK_WRITEvents_NotifyPreparingBurnEventHandler NotifyPreparingBurn;
		public event _DDSK_WRITEvents_NotifyTrackProgressEventHandler NotifyTrackProgress;

		public int JDMDataBlockSize { get { return BlockSize; } }
		public int JDMTotalDataBlocks { get { return DiscPresent ? (int)((Format == 1 ? 4700000000L : 700000000L) / BlockSize) : 0; } }
		/// <summary>A written disc is closed: all its blocks count as used.</summary>
		public int JDMUsedDataBlocks { get { return DiscPresent && !Blank ? JDMTotalDataBlocks : 0; } }

		bool DiscPresent { get { return !string.IsNullOrEmpty(Drive) && Directory.Exists(Drive); } }
		bool Blank { get { return Directory.GetFileSystemEntries(Drive).Length == 0; } }

		public int Status(int statusId) { return status[statusId]; }

		public void Cancel() { cancelled = true; }

		/// <summary>Burns Folder onto the disc in Drive; with Folder empty only checks that a disc is there.</summary>
		public void Write()
		{
			cancelled = false;
			Array.Clear(status, 0, status.Length);
			if (!DiscPresent)
				status[13] = MediumNotPresent;
			else if (!string.IsNullOrEmpty(Folder))
			{
				string[] files = Directory.GetFiles(Folder, "*", SearchOption.AllDirectories);
				long bytes = 0;
				foreach (string file in files)
					bytes += new FileInfo(file).Length;
				status[4] = files.Length;
				status[6] = (int)((bytes + BlockSize - 1) / BlockSize);
				if (!Blank || status[6] > JDMTotalDataBlocks)
					status[13] = DiscFull;
				else
					status[13] = Burn(files);
			}
			status[11] = status[13];
			if (!string.IsNullOrEmpty(Folder) && NotifyBurnComplete != null)
				NotifyBurnComplete(this, new _DDSK_WRITEvents_NotifyBurnCompleteEvent(status[11]));
		}

		int Burn(string[] files)
		{
			if (NotifyPreparingBurn != null)
				NotifyPreparingBurn(this, new _DDSK_WRITEvents_NotifyPreparingBurnEvent(0));	// a folder needs no preparing or closing time
			string root = Path.GetFullPath(Folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			foreach (string file in files)
			{
				if (cancelled)
					return UserAbort;
				string target = Path.Combine(Drive, Path.GetFullPath(file).Substring(root.Length));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target, true);
				status[3]++;
				status[5] += (int)((new FileInfo(file).Length + BlockSize - 1) / BlockSize);
				if (NotifyAddProgress != null)
					NotifyAddProgress(this, new _DDSK_WRITEvents_NotifyAddProgressEvent(status[3], status[4]));
				if (NotifyBlockProgress != null)
					NotifyBlockProgress(this, new _DDSK_WRITEvents_NotifyBlockProgressEvent(status[5], status[6]));
			}
			if (NotifyTrackProgress != null)
				NotifyTrackProgress(this, new _DDSK_WRITEvents_NotifyTrackProgressEvent(1, 1));
			if (NotifyClosingDisc != null)
				NotifyClosingDisc(this, new _DDSK_WRITEvents_NotifyClosingDiscEvent(0));
			return 0;
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	public class _DDSK_WRITEvents_NotifyAddProgressEvent
	{
		public int nCompletedSteps, nTotalSteps;
		public _DDSK_WRITEvents_NotifyAddProgressEvent(int nCompletedSteps, int nTotalSteps) { this.nCompletedSteps = nCompletedSteps; this.nTotalSteps = nTotalSteps; }
	}

	public class _DDSK_WRITEvents_NotifyBlockProgressEvent
	{
		public int nCompleted, nTotal;
		public _DDSK_WRITEvents_NotifyBlockProgressEvent(int nCompleted, int nTotal) { this.nCompleted = nCompleted; this.nTotal = nTotal; }
	}

	public class _DDSK_WRITEvents_NotifyBurnCompleteEvent
	{
		public int status;
		public _DDSK_WRITEvents_NotifyBurnCompleteEvent(int status) { this.status = status; }
	}

	public class _DDSK_WRITEvents_NotifyClosingDiscEvent
	{
		public int nEstimatedSeconds;
		public _DDSK_WRITEvents_NotifyClosingDiscEvent(int nEstimatedSeconds) { this.nEstimatedSeconds = nEstimatedSeconds; }
	}

	public class _DDSK_WRITEvents_NotifyEraseCompleteEvent
	{
		public int status;
	}

	public class _DDSK_WRITEvents_NotifyPreparingBurnEvent
	{
		public int nEstimatedSeconds;
		public _DDSK_WRITEvents_NotifyPreparingBurnEvent(int nEstimatedSeconds) { this.nEstimatedSeconds = nEstimatedSeconds; }
	}

	public class _DDSK_WRITEvents_NotifyTrackProgressEvent
	{
		public int nCurrentTrack, nTotalTracks;
		public _DDSK_WRITEvents_NotifyTrackProgressEvent(int nCurrentTrack, int nTotalTracks) { this.nCurrentTrack = nCurrentTrack; this.nTotalTracks = nTotalTracks; }
	}

	public delegate void _DDSK_WRITEvents_NotifyAddProgressEventHandler(object sender, _DDSK_WRITEvents_NotifyAddProgressEvent e);
	public delegate void _DDSK_WRITEvents_NotifyBlockProgressEventHandler(object sender, _DDSK_WRITEvents_NotifyBlockProgressEvent e);
	public delegate void _DDSK_WRITEvents_NotifyBurnCompleteEventHandler(object sender, _DDSK_WRITEvents_NotifyBurnCompleteEvent e);
	public delegate void _DDSK_WRITEvents_NotifyClosingDiscEventHandler(object sender, _DDSK_WRITEvents_NotifyClosingDiscEvent e);
	public delegate void _DDSK_WRITEvents_NotifyEraseCompleteEventHandler(object sender, _DDSK_WRITEvents_NotifyEraseCompleteEvent e);
	public delegate void _DDSK_WRITEvents_NotifyPreparingBurnEventHandler(object sender, _DDSK_WRITEvents_NotifyPreparingBurnEvent e);
	public delegate void _DDSK_WRITEvents_NotifyTrackProgressEventHandler(object sender, _DDSK_WRITEvents_NotifyTrackProgressEvent e);
}
