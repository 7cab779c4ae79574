/*
 * A user-painted image button. InitializeControl stores the left, centre and right bitmaps and the
 * text, then Position sizes the control to fit them. OnPaint stretches the three images to the
 * full height and centres the text over the middle strip. Click, mouse enter and mouse leave raise
 * the button's own events after the base handlers run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVEVO.CUE.TALSALIA.UIControl
{
	/// <summary>
	/// Image button: the left (state) image, the centre image stretched under the text, then the
	/// right image. Position sizes it to its text; ButtonWidth widens it.
	/// </summary>
	public class CustomButton : System.Windows.Forms.UserControl
	{
		public event ButtonClickedHandler ButtonClicked;
		public event ButtonMouseEnterHandler ButtonMouseEnter;
		public event ButtonMouseLeaveHandler ButtonMouseLeave;
		private Image _LeftImage, _CenterImage, _RightImage;
		private string _strText = "";
		private ToolTip _ToolTip = new ToolTip();

		public CustomButton()
		{
			// UserPaint with AllPaintingInWmPaint skips the background erase, and DoubleBuffer
			// keeps repaints from flickering.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			this.Cursor = Cursors.Hand;
		}

		public void InitializeControl(Bitmap leftImage, Bitmap centerImage, Bitmap rightImage, string text)
		{
			_LeftImage = leftImage;
			_CenterImage = centerImage;
			_RightImage = rightImage;
			_strText = text;
			Position();
		}

		/// <summary>
		/// Fits the button to its images and text; before InitializeControl there is nothing to fit.
		/// </summary>
		public void Position()
		{
			// Without images there is nothing to measure.
			if (_LeftImage == null)
				return;
			using (Graphics g = this.CreateGraphics())
			{
				int textWidth = (int)Math.Ceiling(g.MeasureString(_strText, this.Font).Width);
				// The width is left image + text + 8 px padding + right image, and the height is
				// the taller of the left and centre images. For example, 10 + 43 + 8 + 10 gives
				// 71.
				this.Size = new Size(_LeftImage.Width + textWidth + 8 + _RightImage.Width, Math.Max(_LeftImage.Height, _CenterImage.Height));
			}
		}

		public int ButtonWidth
		{
			get { return this.Width; }
			// Invalidate repaints the button so the centre strip fills the new width.
			set { this.Width = value; Invalidate(); }
		}

		public Image ButtonLeftImage
		{
			set { _LeftImage = value; Invalidate(); }
		}

		public string ButtonTooltip
		{
			set { _ToolTip.SetToolTip(this, value); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_LeftImage == null)
				return;
			int right = this.Width - _RightImage.Width;
			// The centre strip runs from the left image's right edge to where the right image
			// starts, so only the centre stretches when ButtonWidth widens the button.
			Rectangle center = new Rectangle(_LeftImage.Width, 0, right - _LeftImage.Width, this.Height);
			e.Graphics.DrawImage(_CenterImage, center);
			e.Graphics.DrawImage(_LeftImage, 0, 0, _LeftImage.Width, this.Height);
			e.Graphics.DrawImage(_RightImage, right, 0, _RightImage.Width, this.Height);
			using (StringFormat format = new StringFormat())
			using (Brush brush = new SolidBrush(this.ForeColor))
			{
				format.Alignment = format.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(_strText, this.Font, brush, center, format);
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (ButtonClicked != null)
				ButtonClicked(this, e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			if (ButtonMouseEnter != null)
				ButtonMouseEnter(this, e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (ButtonMouseLeave != null)
				ButtonMouseLeave(this, e);
		}
	}

	public delegate void ButtonClickedHandler(object sender, EventArgs e);
	public delegate void ButtonMouseEnterHandler(object sender, EventArgs e);
	public delegate void ButtonMouseLeaveHandler(object sender, EventArgs e);
}
