/*
 * Wraps a COM disc server object that is created on demand. The first read of Disc runs Init,
 * which creates the server, sets a job ticket that turns off the DVD slideshow unless addVcd is
 * set, and then calls the server's own Init. A COMException in Init is stored in memDiscException
 * rather than thrown. Assigning null to Disc, as Dispose does, releases the COM reference.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Resources;
using IXVEVO.CUE.TALSALIA.Utilities;

using SystemFileInfo = System.IO.FileInfo;
using HPODServerClass = IXVEVO.CUE.hpodserv.interop.HPODServerClass;
using SystemCultureInfo = System.Globalization.CultureInfo;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	public class MemDiscWrapper : IDisposable
	{
		#region Data and Definitions

		/// <summary>
		/// Set by Init when the server raises a COMException; Init stores it here and does not
		/// rethrow it.
		/// </summary>
		Exception	memDiscException	= null;
		HPODServerClass memDisc = null;

		bool verbose = Utils.Verbose;
		bool debugging = Utils.Debugging;

		bool addVcd = false;

		#endregion // Data and Definitions

		#region Methods

		public MemDiscWrapper()
		{
		}

		#region Properties

		public HPODServerClass Disc
		{
			get
			{
                // If construction failed, memDisc is still null, so the next read tries Init
                // again.
                if ( memDisc == null )
                    Init();
				return memDisc;
			}
			set
			{
                if ( value == null ) {
                    // Here we are going to release all of the references to the
                    // memDisc
                    if ( memDisc != null ) {
                        // ReleaseComObject returns the wrapper's remaining reference count; a
                        // non-COM object is just dropped and reports 0.
                        int refCount = System.Runtime.InteropServices.Marshal.IsComObject( memDisc ) ? System.Runtime.InteropServices.Marshal.ReleaseComObject( memDisc ) : 0;
                        if ( verbose ) 
                            Trace( "*** Marshal.ReleaseComObject(memDisc) returned a {0} ref count ***", refCount );
                        memDisc = null;
                    }
                } else {
                    Trace( "Caution!!!  Setting a new memDisc from an external source." );
                    memDisc = value;
                }
			}
		}

		#endregion // Properties

		void Init()
		{
            try {
                if ( memDisc == null )
                    memDisc = new HPODServerClass();

				SystemCultureInfo ci = Thread.CurrentThread.CurrentCulture;
				string vendor	= "IXVEVO";
				string product	= "MellaDor_0002";
				// The three-letter Windows code of the current thread's culture, for example "ENU"
				// for en-US.
				string lang		= ci.ThreeLetterWindowsLanguageName;
				string xPath	= "";
				bool debug		= true;
				uint flags		= 0x0;

				SystemFileInfo f = null;
                if ( addVcd ) {
                    Trace( "Not removing slideshow stuff." );
                } else {
                    try {
                        f = new SystemFileInfo( Utils.PathJoin( Utils.CueDir, "res\\JobTicket_NoDVDSlideshow.xml" ) );
                        if ( f.Exists ) {
                            Trace( "Disabling the slideshow portion of the Memories Disc via {0}.", f.Name );
                            // memDisc was assigned above, so this Disc read returns it directly
                            // and does not call Init again.
                            Disc.SetJobTicketPath( f.FullName );
                        } else {
                            Trace( "Disabling the slideshow portion of the Memories Disc the string (didn't find {0}).", f.Name );
                            // Used when the ticket file is absent; it sets dvd_slideshow to false.
                            Disc.SetJobTicketString( "<?xml version=\"1.0\" encoding=\"utf-8\" ?>     <root>                                          <data name=\"dvd_slideshow\">                   <value>false</value>                      </data>                                   </root>                                   " );
                        }
                    } catch ( Exception e ) {
                        // A job-ticket failure is only traced; the server's Init still runs.
                        Trace( "SetJobTicketPath() failed!", e );
                    }
                }

				Trace( " -----> memDisc.Init( \"{0}\", \"{1}\", \"{2}\", {3}, \"{4}\", {5} ) <----- ", vendor, product, lang, flags, xPath, debug );
				// Runs after the job ticket has been applied.
				memDisc.Init( vendor, product, lang, flags, xPath, debug );
			}
			catch ( COMException e )
			{
                Trace( e.Message + e.StackTrace );
				memDiscException = e;
			}
		}
		string Trace( string msg, params object[] things ) 	{
			return Utils.Trace( this, msg, things);
		}

		#endregion // Methods


		#region IDisposable Members

		public void Dispose()
		{
            // Goes through the setter to release the COM object; a second call finds memDisc null
            // and does nothing.
            Disc = null;
		}

		#endregion
	}
}
