/*
 * A Windows Forms panel that lets the user choose a top, bottom or both-label layout for a backup
 * disc and then print or preview it. The Print and Preview buttons check that a backup disc is
 * present, turn the checked radio button into "top", "bottom" or "full", and pass that name to the
 * static OpenPrintItem. OpenPrintItem gets recovery sources from RecoverSourceChooser. When
 * ImapiRecover is false it opens a PDF from the first backup disc; otherwise it fills a PrintLabel
 * with backup names, image and video counts and thumbnail paths read from each source folder. Any
 * exception in OpenPrintItem is traced and not rethrown.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;
using IXVEVO.CUE.TALSALIA.Localization;
using IXVEVO.CUE.TALSALIA.Utilities;
using DriveInfo = IXVEVO.CUE.TALSALIA.Utilities.DriveInfo;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Panel for printing labels for backup CDs.
	/// </summary>
	public class PrintLabelsPanel : ProtectTabBaseWorkAreaPanel
	{
		/// <summary>
		/// Localized string lookup; the constructor uses it to replace the designer's default
		/// texts.
		/// </summary>
		private IXVEVO.CUE.TALSALIA.Localization.GString gstr = IXVEVO.CUE.TALSALIA.Localization.GString.Instance;
		
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.RadioButton radioTop;
		private System.Windows.Forms.RadioButton radioBottom;
		private System.Windows.Forms.RadioButton radioBoth;
		private System.Windows.Forms.Button buttonPrint;
		private System.Windows.Forms.PictureBox pictureBoxTop;
		private System.Windows.Forms.PictureBox pictureBoxBottom;
		private System.Windows.Forms.PictureBox pictureBoxBoth;
		private Label labelFor;
		private Label labelSelect;
		private Button buttonPreview;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PrintLabelsPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// These must run after InitializeComponent, because that method creates the controls
			// whose Text is set here.
			titleLabel.Text = gstr["pt.print labels title"];
			labelFor.Text = gstr["pt.print backup cd labels"];
			labelSelect.Text = gstr["pt.select layout"];
			buttonPrint.Text = gstr["printLabel.Print"];
			buttonPreview.Text = gstr["printLabel.Preview"];
			radioTop.Text = gstr["pt.top label only"];
			radioBottom.Text = gstr["pt.bottom label only"];
			radioBoth.Text = gstr["pt.both labels"];
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PrintLabelsPanel));
			this.pictureBoxTop = new System.Windows.Forms.PictureBox();
			this.pictureBoxBottom = new System.Windows.Forms.PictureBox();
			this.pictureBoxBoth = new System.Windows.Forms.PictureBox();
			this.radioTop = new System.Windows.Forms.RadioButton();
			this.radioBottom = new System.Windows.Forms.RadioButton();
			this.radioBoth = new System.Windows.Forms.RadioButton();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.labelFor = new System.Windows.Forms.Label();
			this.labelSelect = new System.Windows.Forms.Label();
			this.buttonPrint = new System.Windows.Forms.Button();
			this.buttonPreview = new System.Windows.Forms.Button();
			this.menuPanel.SuspendLayout();
			this.workPanel.SuspendLayout();
			// 
			// titlePanel
			// 
			this.titlePanel.Name = "titlePanel";
			this.titlePanel.Size = new System.Drawing.Size(536, 48);
			// 
			// menuPanel
			// 
			this.menuPanel.Controls.Add(this.buttonPreview);
			this.menuPanel.Controls.Add(this.labelSelect);
			this.menuPanel.Controls.Add(this.labelFor);
			this.menuPanel.Controls.Add(this.pictureBox5);
			this.menuPanel.Controls.Add(this.pictureBox4);
			this.menuPanel.Controls.Add(this.buttonPrint);
			this.menuPanel.Location = new System.Drawing.Point(8, 60);
			this.menuPanel.Name = "menuPanel";
			this.menuPanel.Size = new System.Drawing.Size(228, 656);
			this.menuPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.menuPanel_Paint);
			// 
			// workPanel
			// 
			this.workPanel.Controls.Add(this.radioBoth);
			this.workPanel.Controls.Add(this.radioBottom);
			this.workPanel.Controls.Add(this.radioTop);
			this.workPanel.Controls.Add(this.pictureBoxBoth);
			this.workPanel.Controls.Add(this.pictureBoxBottom);
			this.workPanel.Controls.Add(this.pictureBoxTop);
			this.workPanel.Location = new System.Drawing.Point(232, 60);
			this.workPanel.Name = "workPanel";
			this.workPanel.Size = new System.Drawing.Size(312, 656);
			// 
			// titleLabel
			// 
			this.titleLabel.Location = new System.Drawing.Point(8, 13);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Text = "Print CD labels";
			// 
			// pictureBoxTop
			// 
			this.pictureBoxTop.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTop.Image")));
			this.pictureBoxTop.Location = new System.Drawing.Point(17, 5);
			this.pictureBoxTop.Name = "pictureBoxTop";
			this.pictureBoxTop.Size = new System.Drawing.Size(114, 142);
			this.pictureBoxTop.TabIndex = 0;
			this.pictureBoxTop.TabStop = false;
			this.pictureBoxTop.Click += new System.EventHandler(this.pictureBoxTop_Click);
			// 
			// pictureBoxBottom
			// 
			this.pictureBoxBottom.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBottom.Image")));
			this.pictureBoxBottom.Location = new System.Drawing.Point(150, 5);
			this.pictureBoxBottom.Name = "pictureBoxBottom";
			this.pictureBoxBottom.Size = new System.Drawing.Size(111, 141);
			this.pictureBoxBottom.TabIndex = 1;
			this.pictureBoxBottom.TabStop = false;
			this.pictureBoxBottom.Click += new System.EventHandler(this.pictureBoxBottom_Click);
			// 
			// pictureBoxBoth
			// 
			this.pictureBoxBoth.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBoth.Image")));
			this.pictureBoxBoth.Location = new System.Drawing.Point(86, 170);
			this.pictureBoxBoth.Name = "pictureBoxBoth";
			this.pictureBoxBoth.Size = new System.Drawing.Size(115, 139);
			this.pictureBoxBoth.TabIndex = 2;
			this.pictureBoxBoth.TabStop = false;
			this.pictureBoxBoth.Click += new System.EventHandler(this.pictureBoxBoth_Click);
			// 
			// radioTop
			// 
			this.radioTop.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioTop.Location = new System.Drawing.Point(12, 145);
			this.radioTop.Name = "radioTop";
			this.radioTop.Size = new System.Drawing.Size(133, 17);
			this.radioTop.TabIndex = 3;
			this.radioTop.Text = "Print top label";
			// 
			// radioBottom
			// 
			this.radioBottom.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioBottom.Location = new System.Drawing.Point(154, 147);
			this.radioBottom.Name = "radioBottom";
			this.radioBottom.Size = new System.Drawing.Size(138, 19);
			this.radioBottom.TabIndex = 4;
			this.radioBottom.Text = "Print bottom label";
			// 
			// radioBoth
			// 
			this.radioBoth.Checked = true;
			this.radioBoth.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioBoth.Location = new System.Drawing.Point(90, 311);
			this.radioBoth.Name = "radioBoth";
			this.radioBoth.Size = new System.Drawing.Size(134, 18);
			this.radioBoth.TabIndex = 5;
			this.radioBoth.TabStop = true;
			this.radioBoth.Text = "Print both labels";
			// 
			// pictureBox4
			// 
			this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
			this.pictureBox4.Location = new System.Drawing.Point(9, 27);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(10, 10);
			this.pictureBox4.TabIndex = 0;
			this.pictureBox4.TabStop = false;
			// 
			// pictureBox5
			// 
			this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
			this.pictureBox5.Location = new System.Drawing.Point(9, 75);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new System.Drawing.Size(10, 10);
			this.pictureBox5.TabIndex = 1;
			this.pictureBox5.TabStop = false;
			// 
			// labelFor
			// 
			this.labelFor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.labelFor.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelFor.Location = new System.Drawing.Point(22, 10);
			this.labelFor.Name = "labelFor";
			this.labelFor.Size = new System.Drawing.Size(198, 42);
			this.labelFor.TabIndex = 3;
			this.labelFor.Text = "CD labels for:";
			this.labelFor.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// labelSelect
			// 
			this.labelSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.labelSelect.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSelect.Location = new System.Drawing.Point(21, 59);
			this.labelSelect.Name = "labelSelect";
			this.labelSelect.Size = new System.Drawing.Size(198, 42);
			this.labelSelect.TabIndex = 5;
			this.labelSelect.Text = "Select a layout on the right";
			this.labelSelect.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// buttonPrint
			// 
			this.buttonPrint.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonPrint.Location = new System.Drawing.Point(55, 123);
			this.buttonPrint.Name = "buttonPrint";
			this.buttonPrint.Size = new System.Drawing.Size(124, 29);
			this.buttonPrint.TabIndex = 6;
			this.buttonPrint.Text = "Print";
			this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
			// 
			// buttonPreview
			// 
			this.buttonPreview.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonPreview.Location = new System.Drawing.Point(55, 161);
			this.buttonPreview.Name = "buttonPreview";
			this.buttonPreview.Size = new System.Drawing.Size(124, 29);
			this.buttonPreview.TabIndex = 8;
			this.buttonPreview.Text = "Preview";
			this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
			// 
			// PrintLabelsPanel
			// 
			this.Name = "PrintLabelsPanel";
			this.Size = new System.Drawing.Size(552, 416);
			this.VisibleChanged += new System.EventHandler(this.PrintLabelsPanel_VisibleChanged);
			this.menuPanel.ResumeLayout(false);
			this.workPanel.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Members are numbered in order from 0, so SLIMLINETEMPLATE is 4.
		/// </summary>
		public enum Template
		{
			CDTEMPLATE	= 0,
			DVDTEMPLATE,
			MEDIATEMPLATE,
			INDEXTEMPLATE,
			SLIMLINETEMPLATE
		};

		/// <summary>
		/// itemName selects the layout, and bPreview chooses preview over printing. Exceptions are
		/// caught at the end and only traced.
		/// </summary>
		public static void OpenPrintItem(string itemName, bool bPreview)
		{
			try
			{
				// This shows a message but does not return, so the method still goes on.
				if (DriveInfo.BackupCDs.Length < 1)
					MsgDlg.ShowDlg(IXVEVO.CUE.TALSALIA.Localization.GString.Instance["pt.insert cd"]);

				RecoverSourceChooser rsc = new RecoverSourceChooser();
				string[] recoverSourcePaths = null;

				// Only "contact", in any letter case, lets the user pick sources. Every other name
				// takes all sources.
				if (string.Compare("contact", itemName, true) == 0)
					recoverSourcePaths = rsc.SelectRecoverSourcePaths();
				else
					recoverSourcePaths = rsc.GetAllRecoverSourcePaths();

				// Without ImapiRecover, the label comes from a ready PDF. For example, "top" opens
				// PRINT\PDF\top.PDF on the first backup disc with its associated program.
				if (!rsc.ImapiRecover)
				{
					string manualFilePath = Utils.PathJoin(DriveInfo.BackupCDs[0], "\\MEMDISC\\ALBUM_A\\PRINT\\PDF");
					string filePath       = Utils.PathJoin(manualFilePath, itemName + ".PDF");

					Utils.Trace(null, "Print item: {0}", filePath);
					if (File.Exists(filePath)) Process.Start(filePath);
					else MsgDlg.ShowDlg(IXVEVO.CUE.TALSALIA.Localization.GString.Instance["pt.insert cd"]);
				}
				else
				{
					PrintLabel printLabel = new PrintLabel();
					int NumberOfImages = 0;
					int NumberOfVideos = 0;

					// Unlike the compare above, this switch is case-sensitive. A name that matches
					// no case leaves PrintLabel's own default template. The media layouts differ
					// only by Section: 0 for top, 1 for bottom and 3 for full.
					switch (itemName)
					{
						case "insert":
							printLabel.TemplateStyle = PrintLabel.Template.CDTEMPLATE;
							break;
						case "slimline":
							printLabel.TemplateStyle = PrintLabel.Template.SLIMLINETEMPLATE;
							break;
						case "dvd":
							printLabel.TemplateStyle = PrintLabel.Template.DVDTEMPLATE;
							break;
						case "top":
							printLabel.TemplateStyle = PrintLabel.Template.MEDIATEMPLATE;
							printLabel.Section = 0;
							break;
						case "bottom":
							printLabel.TemplateStyle = PrintLabel.Template.MEDIATEMPLATE;
							printLabel.Section = 1;
							break;
						case "full":
							printLabel.TemplateStyle = PrintLabel.Template.MEDIATEMPLATE;
							printLabel.Section = 3;
							break;
						case "contact":
							printLabel.TemplateStyle = PrintLabel.Template.INDEXTEMPLATE;
							break;
					}

					ArrayList ImageFileList = new ArrayList();

					// If there are no sources or the chooser was cancelled, nothing is printed or
					// previewed.
					if ((recoverSourcePaths != null) && (!rsc.WasCancelled))
					{
						// Image and video counts come from the folders next to the first source
						// only, not from each source.
						string dirPath = GetParentFolder(recoverSourcePaths[0]);
						if (dirPath != null)
							GetTotalImagesVideos(out NumberOfImages,  out NumberOfVideos, dirPath);
						string[] BackupList = new string[recoverSourcePaths.Length];

						int index = 0;
						foreach(string recoverSourcePath in recoverSourcePaths)
						{
							IniFile manifestIni = new IniFile (Path.Combine(recoverSourcePath, "Manifest.ini"));
							string backupName = manifestIni.GetString ("Backup", "Name", "");
							string backupType = manifestIni.GetString ("Backup", "Backup Type", "");
							// Each entry is name and type joined by "|", for example
							// "Photos|Full". A missing key yields an empty part.
							BackupList[index] = backupName + "|" + backupType;
							index++;
						}

						printLabel.BackupList = BackupList;
						printLabel.NumberOfImages = NumberOfImages;
						printLabel.NumberOfVideos = NumberOfVideos;
						int i = 0;
						bool thumbnailsFound = false;
						
						// In "contact" mode ImageFileList is cleared for each source, and the label
						// prints once per source that has a thumbs folder, with that source's
						// thumbnails; thumbnailsFound stays true once it is set. Other layouts
						// gather the thumbnails of every source.
						foreach(string dataPath in recoverSourcePaths)
						{
							if (string.Compare("contact", itemName, true) == 0)
							{
								ImageFileList.Clear();
								string manifestFile = Path.Combine (recoverSourcePaths[i++],"Manifest.ini");
								if (File.Exists (manifestFile))
								{
									IniFile manifestIni = new IniFile (manifestFile);
									string backupName = manifestIni.GetString ("Backup", "Name", "");
									string backupTime = manifestIni.GetString ("Backup", "Time", "");
									// This drops the last backupTime.Length characters without
									// checking that they match the time. For example,
									// "AlbumX12:00" with time "12:00" becomes "AlbumX".
									if (backupTime.Length < backupName.Length)
										printLabel.Heading1 = backupName.Remove (backupName.Length - backupTime.Length, 
											backupTime.Length);
									else
										printLabel.Heading1 = backupName;
									printLabel.Heading2 = backupTime;
									printLabel.Heading3 = "";
									printLabel.CreatedDate = backupTime;
									thumbnailsFound = true;
								}
							}
							
							// Outside contact mode the list keeps growing across sources, and
							// ImageFileList is reassigned each time. Printing then waits for the
							// single call below.
							string thumbnailPath = Path.Combine (dataPath, "thumbs");
							if (Directory.Exists (thumbnailPath))
							{
								foreach (string thumbnailFilename in Directory.GetFiles (thumbnailPath))
									ImageFileList.Add (thumbnailFilename);

								string[] thumbnailPaths = new string[ImageFileList.Count];
								ImageFileList.CopyTo (thumbnailPaths);            // put the strings in the array

								printLabel.ImageFileList = thumbnailPaths;
								if (thumbnailsFound)
								{
									if (bPreview)
										printLabel.DocumentPrintPreview();
									else
										printLabel.DocumentPrint();
								}
							}
						}

						// Runs when no contact source had a Manifest.ini, which covers every
						// non-contact layout. It prints once with the thumbnails gathered so far.
						if (!thumbnailsFound)
						{
							if (bPreview)
								printLabel.DocumentPrintPreview();
							else
								printLabel.DocumentPrint();
						}
					}
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("Failed to print" + e.ToString());
				Utils.Trace(null, "Failed to print: {0}", e);
			}
		}

		/// <summary>
		/// For a root path Parent is null, so reading FullName throws. OpenPrintItem's catch then
		/// traces that exception.
		/// </summary>
		private static string GetParentFolder(string strFullPath)
		{
			DirectoryInfo dirInfo = new DirectoryInfo(strFullPath);
			DirectoryInfo parent = dirInfo.Parent;
			return parent.FullName;
		}


		/// <summary>
		/// Counts the lines of AssetList.txt in each immediate subfolder of strCurDir. Only lines
		/// with exactly two '|'-separated fields count: "x|y" is checked, while "x|y|z" is skipped.
		/// The second field is tested as an image first, then as a video.
		/// </summary>
		private static void GetTotalImagesVideos(out int numImages, out int numVideos, string strCurDir)
		{
			numImages = 0;
			numVideos = 0;

			if (strCurDir != null)
			{
				string[] Dirs = Directory.GetDirectories(strCurDir);
				if (Dirs != null)
				{
					for (int i = 0; i < Dirs.Length; i++)
					{
						string fileName = Path.Combine(Dirs[i], "AssetList.txt");
						if (File.Exists(fileName))
						{
							using(StreamReader sr = new StreamReader(fileName))
							{
								// Peek returns -1 at end of stream, so the loop reads every line.
								while (sr.Peek() >= 0)
								{
									string Line = sr.ReadLine();
									string [] tokens = Line.Split('|');
									if (tokens.Length == 2)
									{
										if(FileType.IsImage(tokens[1]))
											numImages++;
										else if(FileType.IsVideo(tokens[1]))
											numVideos++;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Routes trace output through Utils.Trace, passing this panel as the source.
		/// </summary>
		private string Trace(string msg, params object[] things)
		{
			return Utils.Trace(this, msg, things);
		}

		private void buttonPrint_Click(object sender, EventArgs e)
		{
			if (DriveInfo.BackupCDs.Length > 0)
			{
				string[] backupCDs =  DriveInfo.BackupCDs;
				// Builds a space-separated list for the trace, for example "D:\ E:\ " with a
				// trailing space.
				string CDsStr = "";

				foreach (string backupCD in backupCDs)
					CDsStr += backupCD + " ";

				Trace("CDs Found: {0}", CDsStr);

				// If neither top nor bottom is checked, including radioBoth, the "full" layout is
				// printed.
				if (radioTop.Checked)
					OpenPrintItem("top", false);
				else if (radioBottom.Checked)
					OpenPrintItem("bottom", false);
				else
					OpenPrintItem("full", false);
			}
			else
			{
				MsgDlg.ShowDlg(gstr["pt.print labels instruct"]);
			}			
	
		}

		/// <summary>
		/// The three radio buttons share workPanel, so checking one clears the others
		/// automatically.
		/// </summary>
		private void pictureBoxTop_Click(object sender, System.EventArgs e)
		{
			radioTop.Checked = true;
		}

		private void pictureBoxBottom_Click(object sender, System.EventArgs e)
		{
			radioBottom.Checked = true;
		}

		private void pictureBoxBoth_Click(object sender, System.EventArgs e)
		{
			radioBoth.Checked = true;
		}

		/// <summary>
		/// Mirrors buttonPrint_Click but passes true for preview and writes no trace of the found
		/// discs.
		/// </summary>
		private void buttonPreview_Click(object sender, System.EventArgs e)
		{
			if (DriveInfo.BackupCDs.Length > 0)
			{
				if (radioTop.Checked)
					OpenPrintItem("top", true);
				else if (radioBottom.Checked)
					OpenPrintItem("bottom", true);
				else
					OpenPrintItem("full", true);
			}
			else
			{
				MsgDlg.ShowDlg(gstr["pt.print labels instruct"]);
			}			
		}

		private void menuPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		/// <summary>
		/// Fires on both showing and hiding, and reapplies the title bar colours each time.
		/// </summary>
		private void PrintLabelsPanel_VisibleChanged(object sender, System.EventArgs e)
		{
			Color titlebarColor = Color.FromArgb(148, 162, 181);
			titlePanel.BackColor = titlebarColor;
			titleLabel.BackColor = titlebarColor;
			titleLabel.ForeColor = Color.White;

		}
	}
}
