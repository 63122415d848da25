/*
 * Shows a small borderless, topmost form, with no taskbar entry, that holds one line of text on a
 * rounded, semi-transparent gradient background. On Load it is resized to the size given to the
 * constructor, takes its opacity and is clipped to a rounded-rectangle region, so WinOpacity and
 * RoundRadius affect the window shape only if set before the first load. OnPaint fills the same
 * rounded shape with a linear gradient from a lightened copy of GradientColor to GradientColor,
 * and outlines it when BorderWidth is positive. Both gradient setters cap the lightening amount so
 * that no channel exceeds 255.
 */
#region Using Directives
using System;
using System.Resources;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
#endregion

namespace GUIControls
{
	public class ToolTipWin : System.Windows.Forms.Form
	{
		/// <summary>
		/// Added to each RGB component to get the lighter end of the gradient. The setters cap
		/// the diff last set (_gradColorDiffSet) so that no component goes past 255.
		/// </summary>
		private int		_gradColorDiff	=	32;
		/// <summary>
		/// Keeps the value last requested through GradColorDiff, so GradientColor recomputes the
		/// cap from it rather than from an already reduced value.
		/// </summary>
		private int		_gradColorDiffSet	=	32;
		/// <summary>
		/// Angle in degrees, passed as is to LinearGradientBrush.
		/// </summary>
		private int		_angle			=	135;
		private int		_roundRadius	=	7;
		private int		_borderWidth	=	1;
		private float	_opacity		=   .75f;
		private Color	_borderColor	=	Color.DarkGray;
		private Color	_gradientColor	=	Color.LightYellow;
		private Color	_textColor		=	Color.DarkGray;

		private int W = 55;
		private int H = 16;

		private System.Windows.Forms.Label labelSliderCtl;
		private System.ComponentModel.Container components = null;

		public ToolTipWin(int w,int h)
		{
			W = w;
			H = h;
			InitializeComponent();

            // Going through the property applies the cap. LightYellow has R = 255, so the diff
            // becomes 0 and the default gradient is flat.
            GradientColor = Color.LightYellow;

			// Must be on before OnPaint sets BackColor to Transparent, or that assignment throws.
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
		}

		public void SetText(string text)
		{
			labelSliderCtl.Text=text;
			// Update repaints the label at once instead of waiting for the next paint message.
			labelSliderCtl.Update();
		}

		public Color GradientColor
		{
			set 
			{
				_gradientColor = value;
				// Shrinks the diff last set to fit the brightest channel. For example, with R at 250
				// and diff 32, the diff becomes 5. Color.FromArgb in OnPaint would throw above 255.
				_gradColorDiff = _gradColorDiffSet;
				if((_gradientColor.R + _gradColorDiff) > 255 )
					_gradColorDiff = 255 - _gradientColor.R;
				if((_gradientColor.G + _gradColorDiff) > 255 )
					_gradColorDiff = 255 - _gradientColor.G;
				if((_gradientColor.B + _gradColorDiff) > 255 )
					_gradColorDiff = 255 - _gradientColor.B;
			}
		}
		public int GradColorDiff
		{
			set 
			{
				// For example, 40 against a colour with R = 250 is capped to 5, while
				// _gradColorDiffSet keeps 40.
				_gradColorDiff = _gradColorDiffSet = value;
				if((_gradientColor.R + _gradColorDiff) > 255 )
					_gradColorDiff = 255 - _gradientColor.R;
				if((_gradientColor.G + _gradColorDiff) > 255 )
					_gradColorDiff = 255 - _gradientColor.G;
				if((_gradientColor.B + _gradColorDiff) > 255 )
					_gradColorDiff = 255 - _gradientColor.B;
			}
		}
		public Color BorderColor
		{
			set {_borderColor = value;}
		}
		/// <summary>
		/// Read only in the Load handler, so setting it later has no effect.
		/// </summary>
		public float WinOpacity
		{
			set {_opacity    = value;}
		}
		/// <summary>
		/// Applied to the label at once, unlike the other setters, which only store a value for
		/// painting or loading.
		/// </summary>
		public Color TextColor
		{
			set 
			{
				_textColor		 = value;
				labelSliderCtl.ForeColor = _textColor;
			}
		}
		/// <summary>
		/// A value of zero or below skips the outline in OnPaint.
		/// </summary>
		public int BorderWidth
		{
			set {_borderWidth = value;}
		}
		public int RoundRadius
		{
			set {_roundRadius = value;}
		}
		public int Angle
		{
			set	{_angle = value;}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			this.BackColor = Color.Transparent;

            base.OnPaint(e);

            ExtendedGraphics graph = new ExtendedGraphics(e.Graphics);

            float width = Convert.ToSingle(this.ClientRectangle.Width);
            Brush backgroundBrush = null;

            // The gradient covers W by H from the origin, not the client rectangle.
            RectangleF rect = new RectangleF(new PointF(0, 0), new SizeF(W, H));

            // The start colour adds the diff to each channel. The setters' cap keeps every sum
            // within 0 to 255, as Color.FromArgb requires.
            backgroundBrush = new LinearGradientBrush(rect, Color.FromArgb( _gradientColor.R + _gradColorDiff , _gradientColor.G + _gradColorDiff, _gradientColor.B + _gradColorDiff),_gradientColor,_angle,false);
            graph.FillRoundRectangle(backgroundBrush, 0, 0, W, H, _roundRadius);
            rect.Offset(width, 0);
            backgroundBrush.Dispose();
            if(_borderWidth>0)
            {
                Pen borderpen=new Pen(_borderColor,_borderWidth);
                graph.DrawRoundRectangle(borderpen, 0, 0, W, H, _roundRadius);
                borderpen.Dispose();
            }
        }
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ToolTipWin));
            this.labelSliderCtl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelSliderCtl
            // 
            this.labelSliderCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.labelSliderCtl.BackColor = System.Drawing.Color.Transparent;
            this.labelSliderCtl.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelSliderCtl.Location = new System.Drawing.Point(0, 0);
            this.labelSliderCtl.Name = "labelSliderCtl";
            // width 58 and height 17, 
            // because in this way the text value is displayed correctly
            this.labelSliderCtl.Size = new System.Drawing.Size(58, 17);
            this.labelSliderCtl.TabIndex = 5;
            this.labelSliderCtl.Text = "0";
            this.labelSliderCtl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // ToolTipWin
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ClientSize = new System.Drawing.Size(58, 17);
            this.ControlBox = false;
            this.Controls.Add(this.labelSliderCtl);
            this.Name = "ToolTipWin";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ToolTipWin_Load);
            this.ResumeLayout(false);

		}
		/// <summary>
		/// The region built from the rounded path clips the window itself, so the corners outside
		/// the rounded shape are not shown.
		/// </summary>
		private void ToolTipWin_Load(object sender, System.EventArgs e)
		{
			this.Size		 =	new Size(W,H);
			this.Opacity	 =	_opacity;
			RectangleF RECTF = new RectangleF(0,0,W,H);
			// Built with no Graphics, and used here only to build the path.
			ExtendedGraphics g = new ExtendedGraphics(null);
			GraphicsPath path = g.GetRoundedRect(RECTF,_roundRadius);
			this.Region		 = new System.Drawing.Region(path);
			path.Dispose();
		}
	}
}
