using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.Utilities;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
	/// <summary>
	/// Summary description for AboutProtectTab.
	/// </summary>
	public class AboutProtectTab : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelRandCopyright;
		private System.Windows.Forms.Label labelHPCopyright;
		private System.Windows.Forms.Label labelAuthors;
		private System.Windows.Forms.Label labelByKeyword;
		private System.Windows.Forms.Label labelByPlace;
		private System.Windows.Forms.Label labelPackage;
		private System.Windows.Forms.PictureBox pictureBoxAbout;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Timer timer1;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The generator is static, so every instance shares it; it feeds both RandomStatus and the
		/// random length check in the text box handler.
		/// </summary>
		private static Random random = new Random();
		private static string[] msgs = {
										   "Initializing flux status stabilizers...",
										   "Synchorizing bilateral configuration parameters...",
										   "Verifying functional synchronized flexibility...",
										   "Checking executable articulated data sources...",
										   "Reestablishing responsive internalized flexibility...",
										   "Removing ownership incremental synergy...",
										   "Executing communication compiled schedule...",
										   "Resetting parallel internalized application...",
										   "Organizing responsive articulated closure...",
										   "Instituting synchronous cross functional subsystem...",
										   "Instantiating functional transparent compression techinique...",
										   "Adding scheduled negotiated functionality...",
										   "Establishing specification independent incremental mobility...",
										   "Excising transparent execution respositories...",
										   "Articulating bi-lateral transparent feedback-loop...",
										   "Deleting internal standard buffers...",
										   "Cleaning synchronized monitored transition framework...",
										   "Removing special protocol selector...",
										   "Checking summarized compiled orientation...",
										   "Tracking total synchronized sub-units...",
										   "Starting automatic interface display...",
										   "Creating compatible articulated schema...",
										   "Deleting unreciprocated transmogrification facilitation elements...",
										   "Removing unreferenced image data..."
									   };

		public static string RandomStatus { get { return msgs[random.Next(msgs.Length)]; } }

		private string[] lines = {
									 "Go placidly amid the noise and the haste and remember what peace there may be in silence.",
									 "As far as possible without surrender be on good terms with all persons.",
									 "Speak your truth quietly and clearly",
									 "and listen to others, even the dull and ignorant",
									 "they too have their story.",
									 "Avoid loud and aggressive persons",
									 "they are vexatious to the spirit.",
									 "If you compare yourself with others, you may become vain or bitter",
									 "for always there will be greater and lesser persons than yourself.",
									 "Enjoy your achievements as well as your plans.",
									 "Keep interested in your own career, however humble",
									 "it is a real possession in the changing of fortunes of time.",
									 "Exercise caution in your business affairs",
									 "for the world is full of trickery.",
									 "But let this not blind you to what virtue there is",
									 "many persons strive for high ideals; and everywhere life is full of heroism.",
									 "Be yourself.",  
									 "Especially, do not feign affection.",
									 "Neither be cynical about love",
									 "for in the face of all aridity and disenchantment",
									 "it is as perennial as the grass.",
									 "Take kindly the counsel of the years",
									 "gracefully surrendering the things of youth.",
									 "Nurture strength of spirit to shield you in sudden misfortune.",
									 "But do not distress yourself with dark imaginings.",
									 "Many fears are born of fatigue and loneliness.",
									 "Beyond a wholesome discipline, be gentle with yourself.",
									 "You are a child of the universe",
									 "no less then the trees and the stars",
									 "you have a right to be here.",
									 "And whether not it is clear to you",
									 "no doubt the universe is unfolding as it should.",
									 "Therefore be at peace with God, whatever you conceive God to be.",
									 "And whatever your labors and aspirations in the noisy confusion of life",
									 "keep peace in your soul.",
									 "With all it's shame, drudgery, and broken dreams",
									 "it is still a beautiful world.",
									 "Be careful.",
									 "Strive to be happy."
								 };
		/// <summary>
		/// Index of the next entry of lines to show; the text box handler and the timer advance it,
		/// and the timer wraps it back to zero.
		/// </summary>
		private int position = 0;

		public AboutProtectTab()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-created components, including the timer, are released only here; when
			// disposing is false, only the base cleanup runs.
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutProtectTab));
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelRandCopyright = new System.Windows.Forms.Label();
			this.labelByKeyword = new System.Windows.Forms.Label();
			this.labelByPlace = new System.Windows.Forms.Label();
			this.labelHPCopyright = new System.Windows.Forms.Label();
			this.labelAuthors = new System.Windows.Forms.Label();
			this.labelPackage = new System.Windows.Forms.Label();
			this.pictureBoxAbout = new System.Windows.Forms.PictureBox();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// labelVersion
			// 
			this.labelVersion.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelVersion.Location = new System.Drawing.Point(96, 48);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(80, 16);
			this.labelVersion.TabIndex = 2;
			this.labelVersion.Text = "Version 0.0";
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.labelVersion.Visible = false;
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(144, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(136, 16);
			this.labelTitle.TabIndex = 4;
			this.labelTitle.Text = "Backup and Restore";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.labelTitle.Click += new System.EventHandler(this.labelTitle_Click);
			// 
			// labelRandCopyright
			// 
			this.labelRandCopyright.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelRandCopyright.Location = new System.Drawing.Point(0, 96);
			this.labelRandCopyright.Name = "labelRandCopyright";
			this.labelRandCopyright.Size = new System.Drawing.Size(280, 29);
			this.labelRandCopyright.TabIndex = 6;
			this.labelRandCopyright.Text = "Map images (c) Rand McNally && Company.  Rand McNally is a registered trademark o" +
				"f Rand McNally";
			this.labelRandCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelByKeyword
			// 
			this.labelByKeyword.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelByKeyword.Location = new System.Drawing.Point(144, 16);
			this.labelByKeyword.Name = "labelByKeyword";
			this.labelByKeyword.Size = new System.Drawing.Size(136, 16);
			this.labelByKeyword.TabIndex = 8;
			this.labelByKeyword.Text = "By Keyword";
			this.labelByKeyword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.labelByKeyword.Click += new System.EventHandler(this.labelByKeyword_Click);
			// 
			// labelByPlace
			// 
			this.labelByPlace.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelByPlace.Location = new System.Drawing.Point(144, 32);
			this.labelByPlace.Name = "labelByPlace";
			this.labelByPlace.Size = new System.Drawing.Size(136, 16);
			this.labelByPlace.TabIndex = 9;
			this.labelByPlace.Text = "By Place";
			this.labelByPlace.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.labelByPlace.Click += new System.EventHandler(this.labelByPlace_Click);
			// 
			// labelHPCopyright
			// 
			this.labelHPCopyright.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelHPCopyright.Location = new System.Drawing.Point(0, 78);
			this.labelHPCopyright.Name = "labelHPCopyright";
			this.labelHPCopyright.Size = new System.Drawing.Size(280, 14);
			this.labelHPCopyright.TabIndex = 11;
			this.labelHPCopyright.Text = "Copyright 2003. MellaDor Company";
			this.labelHPCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelAuthors
			// 
			this.labelAuthors.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelAuthors.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelAuthors.ForeColor = System.Drawing.Color.Blue;
			this.labelAuthors.Location = new System.Drawing.Point(0, 78);
			this.labelAuthors.Name = "labelAuthors";
			this.labelAuthors.Size = new System.Drawing.Size(280, 53);
			this.labelAuthors.TabIndex = 12;
			this.labelAuthors.Text = "Brought to you by the heroic SEI Level 1 efforts of Alex Vance, Robin Tate, Jordan " +
				"Pell, Casey Moor and Drew Hale.";
			this.labelAuthors.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.labelAuthors.Visible = false;
			// 
			// labelPackage
			// 
			this.labelPackage.Location = new System.Drawing.Point(0, 64);
			this.labelPackage.Name = "labelPackage";
			this.labelPackage.Size = new System.Drawing.Size(280, 14);
			this.labelPackage.TabIndex = 13;
			this.labelPackage.Text = "Package";
			this.labelPackage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.labelPackage.Visible = false;
			// 
			// pictureBoxAbout
			// 
			this.pictureBoxAbout.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxAbout.Image")));
			this.pictureBoxAbout.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxAbout.Name = "pictureBoxAbout";
			this.pictureBoxAbout.Size = new System.Drawing.Size(96, 64);
			this.pictureBoxAbout.TabIndex = 14;
			this.pictureBoxAbout.TabStop = false;
			this.pictureBoxAbout.Click += new System.EventHandler(this.pictureBox1_Click);
			this.pictureBoxAbout.MouseEnter += new System.EventHandler(this.pictureBoxAbout_MouseEnter);
			this.pictureBoxAbout.MouseLeave += new System.EventHandler(this.pictureBoxAbout_MouseLeave);
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(138, 50);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.Size = new System.Drawing.Size(136, 20);
			this.textBoxPassword.TabIndex = 15;
			this.textBoxPassword.Text = "Hmm?";
			this.textBoxPassword.Visible = false;
			this.textBoxPassword.TextChanged += new System.EventHandler(this.textBoxPassword_TextChanged);
			// 
			// timer1
			// 
			this.timer1.Interval = 5000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// AboutProtectTab
			// 
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.pictureBoxAbout);
			this.Controls.Add(this.labelPackage);
			this.Controls.Add(this.labelHPCopyright);
			this.Controls.Add(this.labelByPlace);
			this.Controls.Add(this.labelByKeyword);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelRandCopyright);
			this.Controls.Add(this.labelAuthors);
			this.Name = "AboutProtectTab";
			this.Size = new System.Drawing.Size(280, 136);
			this.Load += new System.EventHandler(this.AboutProtectTab_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Reads the install package string from the machine-wide key and falls back to a per-user
		/// subkey. If a key is missing, OpenSubKey returns null and the next call throws; the empty
		/// catch absorbs that and leaves the earlier value in place.
		/// </summary>
		private string InstallPackage
		{
			get
			{

				string keyname = @"Software\MellaDor\DigitalImaging\Plus";
				string key     = "Install Package";
				Microsoft.Win32.RegistryKey regkey = null;
				string package = "";

				try
				{
					regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyname);
					package = regkey.GetValue(key, "") as string;
					regkey.Close();
				}					
				catch {}

				try
				{
					// Only an empty result triggers the per-user lookup, so a machine-wide value
					// wins.
					if (package == "")
					{
						regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyname + @"\Protect Tab");
						package = regkey.GetValue(key, "") as string;
						regkey.Close();
					}
				}					
				catch {}

				return package;
			}
		}
	
		private void AboutProtectTab_Load(object sender, System.EventArgs e)
		{
			// The label stays hidden, as set in the designer, unless some package text was found.
			labelPackage.Text = InstallPackage;
			if (labelPackage.Text.Length > 0)
				labelPackage.Show();
		}

		/// <summary>
		/// Replaces each {i} placeholder with things[i].ToString() and writes the result prefixed
		/// by the type name, so Trace("size {0}", 5) on this class writes "AboutProtectTab: size
		/// 5".
		/// </summary>
		private void Trace(string msg, params object[] things)
		{
			for(int i = 0; i < things.Length; i++)
				msg = msg.Replace("{" + i + "}", things[i].ToString());
			System.Diagnostics.Trace.WriteLine(GetType().Name + ": " + msg);
		}

		private void labelAuthor_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{

		}

		/// <summary>
		/// Progress through the hidden click sequence: 0 is none, 1 is after the title, 2 is after
		/// By Place and 3 is after By Keyword.
		/// </summary>
		private int sequence = 0;

		private bool HappyEaster 
		{ 
			get 
			{ 
				// Once the sequence reaches 3 it stays there, so every later hover or click keeps
				// revealing the text box.
				if (sequence == 3) return true;
				// Any read before the sequence is complete resets the progress, so hovering over
				// the picture partway through the clicks starts the sequence over.
				sequence = 0;
				return Environment.GetEnvironmentVariable("ImageZoneEaster") == "1";
			} 
		}

		private void ShowEasterPanel(string text)
		{
			labelAuthors.Text = text;
			labelAuthors.Show();
			labelAuthors.BringToFront();
			labelHPCopyright.Hide();
			labelRandCopyright.Hide();
		}

		private void ShowPassBox()
		{ 
			textBoxPassword.Show();
			labelPackage.Hide();
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			if (HappyEaster)
				ShowPassBox();
		}

		private void pictureBoxAbout_MouseEnter(object sender, System.EventArgs e)
		{
			if (HappyEaster)
				ShowPassBox();
		}

		private void pictureBoxAbout_MouseLeave(object sender, System.EventArgs e)
		{
			// Leaving the picture acts like a click, so when armed the text box also appears on
			// mouse exit.
			pictureBox1_Click(sender, e);
		}

		private void labelTitle_Click(object sender, System.EventArgs e)
		{
			// A title click starts the sequence only from 0; clicking it again at step 1 or later
			// resets to 0.
			sequence = (sequence == 0) ? 1 : 0 ;
		}

		private void labelByPlace_Click(object sender, System.EventArgs e)
		{
			// Each step advances only from the step just before it; a click out of order drops
			// back to 0.
			sequence = (sequence == 1) ? 2 : 0 ;
		}

		private void labelByKeyword_Click(object sender, System.EventArgs e)
		{
			sequence = (sequence == 2) ? 3 : 0 ;
		}

		private void textBoxPassword_TextChanged(object sender, System.EventArgs e)
		{

			// Secret stuff
			switch (textBoxPassword.Text.ToLower()) 
			{
				// Matching ignores case through ToLower and runs on every keystroke, so a word
				// takes effect as soon as the box holds exactly that word.
				case "testing":
					ShowEasterPanel("1, 2, 3...");
					  break;

				case "meet the team":
					ShowEasterPanel("Brought to you by the heroic SEI Level 1 efforts of Alex Vance, Robin Tate, Jordan Pell, Casey Moor and Drew Hale.");
					 break;

				case "picture":
					ShowEasterPanel("This is a picture of Burst Rock from Jordan's last hike into the Immigrant Wilderness.");
					break;

				case "cornholio":
					ShowEasterPanel("Is that the best you can come up with?");
					break;

				case "chupacabra":
					ShowEasterPanel("Quit fooling around trying to find easter eggs and get back to work!");
					break;

				case "secret":
					ShowEasterPanel("Oooh!   Real clever.   Sheesh.");
					break;

				case "philosophy":
					ShowEasterPanel("The preternatural eventuality is an amaranthine potentiality.");
					break;

				case "advice":
					// Restarting at 0 shows the first line now and lets the timer go on from the
					// second.
					position = 0;
					ShowEasterPanel(lines[position++]);
					timer1.Enabled = true;
					break;

				default:
					// random.Next(20) returns 0 to 19, so text of up to 19 characters has a
					// one-in-twenty chance per keystroke of showing a random status; longer text
					// never matches.
					if (textBoxPassword.Text.Length == random.Next(20))
						ShowEasterPanel(RandomStatus);
					break;
			}
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// The lines keep cycling only while the box still reads the trigger word; editing it
			// away stops the timer on the next tick, and ticks come every 5000 ms.
			if (textBoxPassword.Text.ToLower() == "advice")
			{
				// Wraps back to the first line after the last, so the list repeats for as long as
				// the timer runs.
				if (position >= lines.Length )
					position = 0;
				ShowEasterPanel(lines[position++]);
			}
			else
				timer1.Enabled = false;
		}
	}
}
