/*
 * Hosts the disc writer ActiveX control on a small form kept out of the taskbar, and gives callers
 * the control through a property. It also defines the numeric codes used with that control: media
 * formats, status ids and IMAPI result codes.
 */
using System;
using System.Windows.Forms;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// The hidden form that hosts the IMAPI disc writer control for BackupForm.
	/// </summary>
	public class DskWriteHostForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays null until InitializeComponent runs, which is why the constructor calls it first.
		/// </summary>
		private AxDSK_WRITLib.AxDSK_WRIT axDSK_WRIT1;

		public DskWriteHostForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns the same control instance on every call; it is usable only after construction.
		/// </summary>
		public AxDSK_WRITLib.AxDSK_WRIT AxDSK_WRIT
		{
			get { return axDSK_WRIT1; }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// BeginInit and EndInit bracket the control's settings so the ActiveX control takes them
		/// together; the control stays invisible, because the form only gives it a parent window.
		/// </summary>
		private void InitializeComponent()
		{
			this.axDSK_WRIT1 = new AxDSK_WRITLib.AxDSK_WRIT();
			((System.ComponentModel.ISupportInitialize)(this.axDSK_WRIT1)).BeginInit();
			this.SuspendLayout();
			// 
			// axDSK_WRIT1
			// 
			this.axDSK_WRIT1.Enabled = true;
			this.axDSK_WRIT1.Name = "axDSK_WRIT1";
			this.axDSK_WRIT1.Visible = false;
			// 
			// DskWriteHostForm
			// 
			this.ClientSize = new System.Drawing.Size(120, 40);
			this.Controls.Add(this.axDSK_WRIT1);
			this.Name = "DskWriteHostForm";
			this.ShowInTaskbar = false;
			this.Text = "DskWriteHostForm";
			((System.ComponentModel.ISupportInitialize)(this.axDSK_WRIT1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}

	/// <summary>
	/// Media format of the writer control (AxDSK_WRIT.Format).
	/// </summary>
	public enum WriteType
	{
		/// <summary>
		/// The value given to the control's Format.
		/// </summary>
		WriterType_CDR = 0,
		WriterType_DVD = 1
	}

	/// <summary>
	/// Status ids of the writer control (AxDSK_WRIT.Status); None is also a burn result of success.
	/// </summary>
	public enum WriteStatusType
	{
		/// <summary>
		/// Zero means both no status and a successful burn, so a burn result is compared with this
		/// value.
		/// </summary>
		WriteStatusType_None = 0,
		WriteStatusType_Burn = 11
	}

	/// <summary>
	/// IMAPI result codes that the writer control reports.
	/// </summary>
	public enum HRESULT
	{
		/// <summary>
		/// Failure codes have the HRESULT severity bit set, so they are negative as int and need
		/// unchecked casts. All of them lie between 0x8004020B and 0x8004022E.
		/// </summary>
		IMAPI_E_ALREADYOPEN = unchecked((int)0x80040222),
		IMAPI_E_BADJOLIETNAME = unchecked((int)0x8004021D),
		IMAPI_E_BOOTIMAGE_AND_NONBLANK_DISC = unchecked((int)0x8004022E),
		IMAPI_E_CANNOT_WRITE_TO_MEDIA = unchecked((int)0x8004022C),
		IMAPI_E_COMPRESSEDSTASH = unchecked((int)0x80040228),
		IMAPI_E_DEVICE_INVALIDTYPE = unchecked((int)0x80040214),
		IMAPI_E_DEVICE_NOPROPERTIES = unchecked((int)0x80040211),
		IMAPI_E_DEVICE_NOTACCESSIBLE = unchecked((int)0x80040212),
		IMAPI_E_DEVICE_NOTPRESENT = unchecked((int)0x80040213),
		IMAPI_E_DEVICE_STILL_IN_USE = unchecked((int)0x80040226),
		IMAPI_E_DISCFULL = unchecked((int)0x8004021C),
		IMAPI_E_DISCINFO = unchecked((int)0x80040219),
		IMAPI_E_ENCRYPTEDSTASH = unchecked((int)0x80040229),
		IMAPI_E_FILEACCESS = unchecked((int)0x80040218),
		IMAPI_E_FILEEXISTS = unchecked((int)0x80040224),
		IMAPI_E_FILESYSTEM = unchecked((int)0x80040217),
		IMAPI_E_GENERIC = unchecked((int)0x8004020E),
		IMAPI_E_INITIALIZE_ENDWRITE = unchecked((int)0x80040216),
		IMAPI_E_INITIALIZE_WRITE = unchecked((int)0x80040215),
		IMAPI_E_INVALIDIMAGE = unchecked((int)0x8004021E),
		IMAPI_E_LOSS_OF_STREAMING = unchecked((int)0x80040227),
		IMAPI_E_MEDIUM_INVALIDTYPE = unchecked((int)0x80040210),
		IMAPI_E_MEDIUM_NOTPRESENT = unchecked((int)0x8004020F),
		IMAPI_E_NOACTIVEFORMAT = unchecked((int)0x8004021F),
		IMAPI_E_NOACTIVERECORDER = unchecked((int)0x80040220),
		IMAPI_E_NOTENOUGHDISKFORSTASH = unchecked((int)0x8004022A),
		IMAPI_E_NOTINITIALIZED = unchecked((int)0x8004020C),
		IMAPI_E_NOTOPENED = unchecked((int)0x8004020B),
		IMAPI_E_REMOVABLESTASH = unchecked((int)0x8004022B),
		IMAPI_E_STASHINUSE = unchecked((int)0x80040225),
		IMAPI_E_TRACKNOTOPEN = unchecked((int)0x8004021A),
		IMAPI_E_TRACKOPEN = unchecked((int)0x8004021B),
		IMAPI_E_TRACK_NOT_BIG_ENOUGH = unchecked((int)0x8004022D),
		IMAPI_E_USERABORT = unchecked((int)0x8004020D),
		IMAPI_E_WRONGDISC = unchecked((int)0x80040223),
		IMAPI_E_WRONGFORMAT = unchecked((int)0x80040221),
		/// <summary>
		/// The two S_ codes lack the severity bit, so they are positive and mean success with a
		/// note, not failure.
		/// </summary>
		IMAPI_S_BUFFER_TO_SMALL = 0x00040201,
		IMAPI_S_PROPERTIESIGNORED = 0x00040200
	}
}
