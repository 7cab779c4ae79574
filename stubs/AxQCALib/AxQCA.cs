// Stands in for the aximp wrapper of the autoplay-cancel ActiveX control QCA: it keeps the drive paths given to it
// and records each cancel and release of their autoplay.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxQCALib
{
	public class AxQCA : Control, ISupportInitialize
	{
		public AxHost.State OcxState { get; set; }
		/// <summary>Drive roots, separated by ';', whose autoplay CancelAutoplay cancels.</summary>
		public string QCAPath { get; set; }
		/// <summary>The paths whose autoplay is cancelled now; empty when released.</summary>
		public string CancelledPaths { get; private set; } = "";
		public int CancelCount { get; private set; }
		public int ReleaseCount { get; private set; }
		public event _DQCAEvents_AutoPlayEventEventHandler AutoPlayEvent;

		public void CancelAutoplay() { CancelledPaths = QCAPath ?? ""; CancelCount++; }
		public void ReleaseAutoplay() { CancelledPaths = ""; ReleaseCount++; }
		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	public class _DQCAEvents_AutoPlayEventEvent
	{
		public string qCAEventLabel;
		public string qCAEventPath;
	}

	public delegate void _DQCAEvents_AutoPlayEventEventHandler(object sender, _DQCAEvents_AutoPlayEventEvent e);
}
