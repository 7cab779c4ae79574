// Stands in for BalloonMsg.exe, the reminder balloon: it reads the ini file it is given (section "default": Icon,
// Title, Description, AppPath, Parameter, Time), shows the title and text in a small window at the corner of the
// screen for Time seconds, and starts "AppPath Parameter" when clicked.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BalloonMsg
{
	public class Balloon : Form
	{
		private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public Balloon(string iniFile)
		{
			bool inDefault = false;
			foreach (string raw in File.ReadAllLines(iniFile))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.StartsWith("["))
					inDefault = line.Equals("[default]", StringComparison.OrdinalIgnoreCase);
				else if (inDefault && eq > 0)
					values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			TopMost = true;
			StartPosition = FormStartPosition.Manual;
			BackColor = SystemColors.Info;
			Text = Value("Title");
			ClientSize = new Size(320, 96);
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			Location = new Point(area.Right - Width - 8, area.Bottom - Height - 8);
			Label title = new Label { Text = Text, Font = new Font(Font, FontStyle.Bold), Bounds = new Rectangle(44, 8, 268, 20) };
			Label text = new Label { Text = Value("Description"), Bounds = new Rectangle(44, 30, 268, 58) };
			PictureBox icon = new PictureBox { Image = SystemIcons.Information.ToBitmap(), Bounds = new Rectangle(6, 8, 32, 32) };
			Controls.AddRange(new Control[] { title, text, icon });
			foreach (Control c in Controls)
				c.Click += Balloon_Click;
			Click += Balloon_Click;
			int seconds;
			if (int.TryParse(Value("Time"), out seconds) && seconds > 0)
			{
				Timer timer = new Timer { Interval = (int)Math.Min(seconds * 1000L, int.MaxValue) };
				timer.Tick += delegate { Close(); };
				timer.Start();
			}
		}

		private string Value(string key)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : "";
		}

		private void Balloon_Click(object sender, EventArgs e)
		{
			Process.Start(Value("AppPath"), Value("Parameter"));
			Close();
		}

		[STAThread]
		static void Main(string[] args)
		{
			if (args.Length > 0 && File.Exists(args[0]))
				Application.Run(new Balloon(args[0]));
		}
	}
}
