/*
 * Hides an ActiveX control on a borderless form and, when constructed, cancels autoplay for each
 * CD drive unless the per-user "Disable Autoplay" value is not 1. Setting AutoplayDisabled routes
 * to DisableCdAutoPlay or EnableCdAutoPlay, and both do nothing while that value is off.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	public partial class AutoplayDisabler : System.Windows.Forms.Form
	{
		private bool m_fDebugging = Utils.Debugging;
		private bool m_fAutoplayDisabled = false;
		/// <summary>
		/// Read once per instance; a missing value defaults to 1, so autoplay is disabled.
		/// </summary>
		private bool m_fDisableAutoplay = ( ( ( int )Utils.GetHkcuValue( "Disable Autoplay", 1 ) ) == 1 );


		public AutoplayDisabler()
		{
			try
			{
				InitializeComponent();
			}
			catch ( Exception e )
			{
				Trace( "InitializeComponent() failed: {0}", e );
			}

			// Runs after InitializeComponent so the control exists; if setup failed,
			// DisableCdAutoPlay catches the error.
			AutoplayDisabled = true;
			Trace( "The thread apartment state is {0}.", Thread.CurrentThread.ApartmentState );
		}


		private string Trace( string msg, params object[] things )
		{
			return Utils.Trace( this, msg, things );
		}

		public bool AutoplayDisabled
		{
			get { return m_fAutoplayDisabled; }
			set
			{
				m_fAutoplayDisabled = value;
				if ( m_fAutoplayDisabled )
					DisableCdAutoPlay();
				else
					EnableCdAutoPlay();
			}
		}

		/// <summary>
		/// This method disables autoplay for all CD drives.
		/// </summary>
		private void DisableCdAutoPlay()
		{
			try
			{
				if ( m_fDisableAutoplay )
				{
					if ( DriveInfo.CDDrives.Length > 0 )
					{
						// If the drives are d: and e:, paths becomes "D:\;E:\".
						string paths = DriveInfo.CDDrives[0].ToUpper() + "\\";
						for ( int i = 1; i < DriveInfo.CDDrives.Length; ++i )
							paths += ";" + DriveInfo.CDDrives[i].ToUpper() + "\\";
						AutoplayController.QCAPath = paths;
						AutoplayController.CancelAutoplay();
					}
					Trace( "Disabled Autoplay." );
				}
				else
					Trace( "Not Disabling Autoplay." );
			}
			catch ( Exception e )
			{
				Trace( "{0}", e );
			}
		}

		/// <summary>
		/// Unlike DisableCdAutoPlay, errors here propagate to the caller.
		/// </summary>
		private void EnableCdAutoPlay() { if ( m_fDisableAutoplay )AutoplayController.ReleaseAutoplay(); }

        private void AutoplayController_AutoPlayEvent( object sender, AxQCALib._DQCAEvents_AutoPlayEventEvent e )
        {
            if ( m_fDebugging )
                Trace( "Label is '{0}', path is '{1}'", e.qCAEventLabel, e.qCAEventPath );
        }
    }
}
