using System;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// The steps of writing one backup disc, in the order BackupDisc.StartNextTask takes them.
	/// </summary>
	public enum BackupTask
	{
		JustStarted,
		ScanningAssets,
		RequestCD,
		Erasing,
		EncodingSlideShow,
		Encoding,
		Preparing,
		Premastering,
		Burning,
		Finished
	}

	public delegate void ProgressEventDelegate(object sender, BackupProgressEventArgs args);
	public delegate void DiscCompletedEventDelegate(object sender, BackupFinishedEventArgs args);

	/// <summary>
	/// Progress of the current backup task, sent through BackupDisc.OnBackupProgress.
	/// </summary>
	public class BackupProgressEventArgs : EventArgs
	{
		public int currentTaskPercentage;
		public string currentTaskDescription;
		public long currentStep;
		public long totalSteps;
	}
}
