using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.Utilities;
using DriveInfo = IXVEVO.CUE.TALSALIA.Utilities.DriveInfo;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Finds the backups on the discs in the drives and lets the user choose which to use. A disc server backup
	/// (MEMDISC\ALBUM_A\ALBUM.PVM) is given by the disc's metadata folder, an IMAPI backup by its folder under
	/// the IMAPI backups folder; the backups chosen are all of the kind of the first one.
	/// </summary>
	public class RecoverSourceChooser : System.Windows.Forms.Form
	{
		private ArrayList sources = new ArrayList();
		private ArrayList memDisc = new ArrayList();
		private bool memDiscRecover = false;
		private bool imapiRecover = false;
		private bool cancelled = false;
		private IWin32Window owner;
		private GString gstr = GString.Instance;

		private System.Windows.Forms.Label labelChoose;
		private System.Windows.Forms.CheckedListBox listBackups;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public RecoverSourceChooser() : this(null)
		{
		}

		public RecoverSourceChooser(Form owner)
		{
			this.owner = owner;
			InitializeComponent();
			// One disc can give both kinds: one disc server backup plus one IMAPI backup per
			// folder.
			foreach (string cd in DriveInfo.BackupCDs)
			{
				if (File.Exists(Utils.PathJoin(cd, "MEMDISC\\ALBUM_A\\ALBUM.PVM")))
					AddSource(Utils.PathJoin(cd, "metadata"), true);
				string imapiDir = Utils.PathJoin(cd, "IXVEVO Image Zone Backups");
				if (Directory.Exists(imapiDir))
					foreach (string dir in Directory.GetDirectories(imapiDir))
						AddSource(dir, false);
			}
		}

		private void AddSource(string path, bool isMemDisc)
		{
			// When there is no manifest or no label, the folder name is used instead.
			IniFile manifest = new IniFile(Path.Combine(path, "Manifest.ini"));
			string label = manifest.GetString("Backup", "Label", Path.GetFileName(path));
			listBackups.Items.Add(label + "  " + gstr[isMemDisc ? "pt.disc server backup" : "pt.imapi backup"], true);
			// Items in the list, sources and memDisc share one index, and ChosenPaths relies on
			// this.
			sources.Add(path);
			memDisc.Add(isMemDisc);
		}

		public bool MemDiscRecover
		{
			get { return memDiscRecover; }
		}

		public bool ImapiRecover
		{
			get { return imapiRecover; }
		}

		public bool WasCancelled
		{
			get { return cancelled; }
		}

		public string[] GetAllRecoverSourcePaths()
		{
			// This ignores the check marks but still keeps only the kind of the first backup.
			return ChosenPaths(true);
		}

		/// <returns>the backups chosen; null when the user cancelled</returns>
		public string[] SelectRecoverSourcePaths()
		{
			// Any result other than OK, closing the window included, counts as cancelled.
			cancelled = ShowDialog(owner) != DialogResult.OK;
			return cancelled ? null : ChosenPaths(false);
		}

		private string[] ChosenPaths(bool all)
		{
			ArrayList paths = new ArrayList();
			// When nothing is chosen, this returns an empty array and leaves both flags as they
			// were.
			for (int i = 0; i < sources.Count; i++)
				if (all || listBackups.GetItemChecked(i))
				{
					// The first backup chosen fixes the kind. For example, checking IMAPI, disc
					// server, IMAPI gives two IMAPI paths and sets ImapiRecover.
					if (paths.Count == 0)
					{
						memDiscRecover = (bool) memDisc[i];
						imapiRecover = !memDiscRecover;
					}
					if ((bool) memDisc[i] == memDiscRecover)
						paths.Add(sources[i]);
				}
			return (string[]) paths.ToArray(typeof(string));
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelChoose = new System.Windows.Forms.Label();
			this.listBackups = new System.Windows.Forms.CheckedListBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelChoose
			// 
			this.labelChoose.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelChoose.Location = new System.Drawing.Point(8, 8);
			this.labelChoose.Name = "labelChoose";
			this.labelChoose.Size = new System.Drawing.Size(416, 32);
			this.labelChoose.TabIndex = 0;
			this.labelChoose.Text = gstr["pt.choose backups"];
			// 
			// listBackups
			// 
			this.listBackups.CheckOnClick = true;
			this.listBackups.Location = new System.Drawing.Point(8, 44);
			this.listBackups.Name = "listBackups";
			this.listBackups.Size = new System.Drawing.Size(416, 124);
			this.listBackups.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(240, 180);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 26);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = gstr["ok"];
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(336, 180);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(88, 26);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = gstr["cancel"];
			// 
			// RecoverSourceChooser
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(432, 214);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.listBackups);
			this.Controls.Add(this.labelChoose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecoverSourceChooser";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = gstr["pt.choose backup title"];
			this.ResumeLayout(false);
		}
		#endregion
	}
}
