// Stands in for the map ActiveX control MAP_WRAP (its aximp wrapper AxMAP_WRAPLib.AxMAP_WRAP): a plain grid of
// degrees around a GPS location at a zoom, with spots, a search area and the control's update events.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxMAP_WRAPLib
{
	public class AxMAP_WRAP : Control, ISupportInitialize
	{
		// Locations travel as one ulong: latitude in the high 32 bits, longitude in the low 32, both
		// signed milliseconds of arc.
		const double MsPerDegree = 3600000.0;
		static Hashtable savedStates = new Hashtable();
		double lat, lon, zoom;
		int style;
		uint panArea;
		ArrayList spots = new ArrayList();
		Timer panTimer = new Timer();

		public event EventHandler Locator_Updated;
		public event EventHandler Main_Updated;

		public AxMAP_WRAP()
		{
			BackColor = Color.FromArgb(200, 220, 240);
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			panTimer.Interval = 150;
			panTimer.Tick += delegate { Step(panArea); };
		}

		public AxHost.State OcxState { get; set; }
		public ContainerControl ContainingControl { get; set; }
		public int Mousing { get; set; }
		public uint SearchMin { get; set; }
		public uint SearchMax { get; set; }

		public uint SearchHalfWidth
		{
			get { return searchHalfWidth; }
			set { searchHalfWidth = value; Invalidate(); }
		}
		uint searchHalfWidth;

		/// <summary>
		/// A map of this style starts where the last one of the style was saved.
		/// </summary>
		public int Style
		{
			get { return style; }
			set
			{
				style = value;
				double[] saved = savedStates[value] as double[];
				if (saved != null)
					GoTo(saved[0], saved[1], saved[2]);
			}
		}

		public void SaveState()
		{
			savedStates[style] = new double[] { lat, lon, zoom };
		}

		/// <summary>
		/// 0 shows the whole world, 1 the closest view.
		/// </summary>
		public double Zoom
		{
			get { return zoom; }
			set { GoTo(lat, lon, value); }
		}

		double HalfWidth { get { return 180.0 * Math.Pow(0.02, zoom); } }
		double HalfHeight { get { return HalfWidth * Math.Max(Height, 1) / Math.Max(Width, 1); } }

		// The search area's share of the view: the whole view without a search range.
		double SearchShare { get { return SearchMax > SearchMin ? (SearchHalfWidth - SearchMin + 1.0) / (SearchMax - SearchMin + 1.0) : 1.0; } }

		public double LatMin { get { return lat - HalfHeight * SearchShare; } }
		public double LatMax { get { return lat + HalfHeight * SearchShare; } }
		public double LonWest { get { return lon - HalfWidth * SearchShare; } }
		public double LonEast { get { return lon + HalfWidth * SearchShare; } }

		public void SetGPSLocation(ulong location)
		{
			GoTo(Lat(location), Lon(location), zoom);
		}

		public ulong GetGPSLocation()
		{
			return Pack(lat, lon);
		}

		static double Lat(ulong location) { return (int)(uint)(location >> 32) / MsPerDegree; }
		static double Lon(ulong location) { return (int)(uint)(location & 0xFFFFFFFF) / MsPerDegree; }

		static ulong Pack(double lat, double lon)
		{
			return ((ulong)(uint)(int)Math.Round(lat * MsPerDegree) << 32) | (uint)(int)Math.Round(lon * MsPerDegree);
		}

		public void AddSpot(uint spotType, ulong location)
		{
			spots.Add(location);
			Invalidate();
		}

		/// <summary>
		/// Starts (action 1) or stops (0) moving towards an area: 3 zoom in, 4 zoom out, 5 west, 6 east,
		/// 7 north, 8 south, 9 north-west, 10 north-east, 11 south-west, 12 south-east.
		/// </summary>
		public void PanZoom(uint action, uint area)
		{
			panTimer.Stop();
			if (action != 1)
				return;
			panArea = area;
			Step(area);
			panTimer.Start();
		}

		void Step(uint area)
		{
			if (area == 3 || area == 4)
				GoTo(lat, lon, zoom + (area == 3 ? 0.05 : -0.05));
			else if (area >= 5 && area <= 12)
				GoTo(lat + new int[] { 0, 0, 1, -1, 1, 1, -1, -1 }[area - 5] * HalfHeight / 10,
					lon + new int[] { -1, 1, 0, 0, -1, 1, -1, 1 }[area - 5] * HalfWidth / 10, zoom);
		}

		void GoTo(double newLat, double newLon, double newZoom)
		{
			newLat = Math.Max(-90, Math.Min(90, newLat));
			newLon = Math.Max(-180, Math.Min(180, newLon));
			newZoom = Math.Max(0, Math.Min(1, newZoom));
			if (Pack(newLat, newLon) == GetGPSLocation() && newZoom == zoom)
				return;
			lat = newLat;
			lon = newLon;
			zoom = newZoom;
			Invalidate();
			if (Main_Updated != null)
				Main_Updated(this, EventArgs.Empty);
			if (Locator_Updated != null)
				Locator_Updated(this, EventArgs.Empty);
		}

		PointF ToPoint(double pLat, double pLon)
		{
			return new PointF((float)(Width / 2.0 * (1 + (pLon - lon) / HalfWidth)), (float)(Height / 2.0 * (1 - (pLat - lat) / HalfHeight)));
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			GoTo(lat - (e.Y * 2.0 / Height - 1) * HalfHeight, lon + (e.X * 2.0 / Width - 1) * HalfWidth, zoom);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int step = HalfWidth > 60 ? 30 : HalfWidth > 15 ? 10 : 1;
			for (int d = -180; d <= 180; d += step)
			{
				PointF a = ToPoint(d, -180), b = ToPoint(d, 180), c = ToPoint(-90, d), f = ToPoint(90, d);
				if (d >= -90 && d <= 90)
					g.DrawLine(d == 0 ? Pens.SteelBlue : Pens.LightSteelBlue, a, b);
				g.DrawLine(d == 0 ? Pens.SteelBlue : Pens.LightSteelBlue, c, f);
			}
			if (SearchMax > SearchMin)
			{
				PointF nw = ToPoint(LatMax, LonWest), se = ToPoint(LatMin, LonEast);
				g.DrawRectangle(Pens.DarkOrange, nw.X, nw.Y, se.X - nw.X, se.Y - nw.Y);
			}
			foreach (ulong spot in spots)
			{
				PointF p = ToPoint(Lat(spot), Lon(spot));
				g.FillEllipse(Brushes.Red, p.X - 3, p.Y - 3, 7, 7);
			}
			g.DrawLine(Pens.Black, Width / 2 - 6, Height / 2, Width / 2 + 6, Height / 2);
			g.DrawLine(Pens.Black, Width / 2, Height / 2 - 6, Width / 2, Height / 2 + 6);
			base.OnPaint(e);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
