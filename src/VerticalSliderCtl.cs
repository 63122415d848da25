/*
 * A vertical slider control in which a draggable handle image (picSlider) moves over a painted
 * track, and its vertical position maps linearly onto an integer between Minimum and Maximum, with
 * Maximum at the top. Two paths keep position and value in step: setting Value, Minimum or
 * Maximum, or resizing, calls MoveSlider() to place the handle from the value, while a drag calls
 * MoveSlider(delta), which moves the handle and then lets CalculateSliderValue derive the value
 * from its Top. OnPaint draws the background, border, track image, ticks and min/max labels.
 * During a drag, ValueChanging is raised on each effective mouse move and a ToolTipWin shows the
 * value. ValueChanged is raised on mouse up.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.Drawing.Imaging;

namespace GUIControls
{
   public partial class VerticalSliderCtl : System.Windows.Forms.UserControl
   {
      /// <summary>
      /// Created fresh on each MouseDown when TooltipVisible is set, then closed and set back to
      /// null on MouseUp, so it is null whenever no drag is in progress.
      /// </summary>
      private ToolTipWin tipWin = null;
      /// <summary>
      /// The press position in picSlider's own coordinates. Because the handle moves with the
      /// cursor, later MouseMove positions measured against it give the movement since the previous
      /// event.
      /// </summary>
      private Point _startDragPoint;
      /// <summary>
      /// True only between MouseDown and MouseUp on the handle. MouseMove ignores motion while it
      /// is false, and MouseEnter/MouseLeave leave the cursor alone while it is true.
      /// </summary>
      private bool isDragModeEnabled = false;   

      private int _minValue = 0;
      /// <summary>
      /// Added to each RGB channel of GradientColor to form the lighter start colour of the
      /// background gradient. Both setters clamp it so no channel sum passes 255.
      /// </summary>
      private int _gradColorDiff = 64;
      private int _maxValue = 100;
      /// <summary>
      /// Angle in degrees, passed straight to LinearGradientBrush in OnPaint.
      /// </summary>
      private int _angle = 135;
      /// <summary>
      /// OnPaint draws no border when this is zero or less.
      /// </summary>
      private int _borderWidth = 1;
      private int _borderRadius = 6;
      /// <summary>
      /// The Value setter keeps this within Minimum..Maximum. CalculateSliderValue writes it
      /// directly from the handle position.
      /// </summary>
      private int _value = 0;
      private bool _transparentBackground = false;
      private int _tickFrequency = 10;
      private int _smallChange = 1;
      /// <summary>
      /// Stays null until SliderImage or SliderImageTransparentColor is set. Painting uses
      /// picSlider.Image, not this field.
      /// </summary>
      private Bitmap _sliderImage = null;
      private Font textFont = new Font("Arial Narrow", 7f);

      // ToolTip settings
      private bool _TtipWinVisible = true;
      /// <summary>
      /// The tooltip settings only take effect when MouseDown builds a ToolTipWin, so changes made
      /// during a drag apply from the next drag. The exception is height and offsets, which
      /// MouseMove also rereads for positioning.
      /// </summary>
      private int _TtipWinHeight = 16;
      private int _TtipWinWidth = 55;
      private int _TtipWinOffsetX = 50;
      private int _TtipWinOffsetY = 0;
      private float _TtipWinOpacity = 0.75f;
      private int _TGradColorDiff = 32;
      private int _TAngle = 135;
      private int _TRadius = 7;
      private int _TBorderWidth = 1;
      private Color _TBorderColor = Color.DarkGray;
      private Color _TGradientColor = Color.LightYellow;
      private Color _TTextColor = Color.DarkGray;

      // Slider Colors
      private Color _ColorBorder = Color.DarkGray;
      private Color _ColorGradient = Color.DarkGray;
      /// <summary>
      /// The colour that MakeTransparent removes from the handle bitmap, applied only by the
      /// SliderImage and SliderImageTransparentColor setters. The constructor uses pure white
      /// directly.
      /// </summary>
      private Color _ColorSliderTransparent = Color.White;
      private Color _ColorTick = Color.Black;

      /// <summary>
      /// Backing delegates for the two public events. Each raise site checks for null first, so
      /// raising with no subscribers does nothing.
      /// </summary>
      private EventHandler ChangingValue;
      private EventHandler ChangedValue;


      #region Slider Events
      /// <summary>
      /// Occurs when a value is moved
      /// </summary>
      [Description("Occurs when the slider is moved")]
      [Category("Action")]
      public event EventHandler ValueChanging
      {
         add { ChangingValue += value; }
         remove { ChangingValue -= value; }
      }

      /// <summary>
      /// Occurs when the user stops sliding
      /// </summary>
      [Description("Occurs when the user stops sliding")]
      [Category("Action")]
      public event EventHandler ValueChanged
      {
         add { ChangedValue += value; }
         remove { ChangedValue -= value; }
      }
      #endregion
      /// <summary>
      /// InitializeComponent must run first because it creates both picture boxes. The handle is
      /// then centred horizontally: with the designer sizes that is 40 / 2 - 18 / 2 = 11.
      /// </summary>
      public VerticalSliderCtl()
      {
         InitializeComponent();
         this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
         picSlider.Left = (this.Width / 2) - (picSlider.Width / 2);

         Bitmap sliderBitmap = (Bitmap)picSlider.Image;
         // Pure white pixels in both designer bitmaps become transparent. The line image's own box
         // is hidden, and OnPaint draws its image directly.
         sliderBitmap.MakeTransparent(Color.FromArgb(255, 255, 255));
         picSlider.Image = sliderBitmap;

         Bitmap lineBitmap = (Bitmap)lineImage.Image;
         lineBitmap.MakeTransparent(Color.FromArgb(255, 255, 255));
         lineImage.Image = lineBitmap;
         // Places the handle for the initial value. With Value 0 in 0..100 and height 224, Top
         // becomes 224 - 16 - 0 = 208, the bottom.
         MoveSlider();                                          
      }

      #region Slider Properties - Bindable
      [Category("Behavior")]
      [DefaultValue(0)]
      [Bindable(true)]
      [Description("The minimum value of the slider")]
      public int Minimum
      {
         get { return _minValue; }
         set
         {
            // The new minimum is stored before the Value setter runs, so that setter's bounds
            // check already sees it. If the value is still in range, the handle is re-placed
            // because its ratio within the span changed. Invalidate redraws the minimum label.
            _minValue = value;
            if (_value < _minValue)
               this.Value = _minValue;
            else
            {
               this.MoveSlider();
            }
            this.Invalidate();
         }
      }

      [Category("Behavior")]
      [DefaultValue(100)]
      [Bindable(true)]
      [Description("The maximum value of the slider")]
      public int Maximum
      {
         get { return _maxValue; }
         set
         {
            // Mirrors Minimum: a value above the new maximum is pulled down through the Value
            // setter, otherwise the handle is re-placed for the new span.
            _maxValue = value;
            if (_value > _maxValue)
               this.Value = _maxValue;
            else
            {
               this.MoveSlider();
            }
            this.Invalidate();
         }
      }
      [Category("Behavior")]
      [DefaultValue(0)]
      [Bindable(true)]
      [Description("The value of the slider")]
      public int Value
      {
         get { return _value; }
         set
         {
            // An out-of-range value shows a message box and is discarded. An equal value returns
            // early. A new value only moves the handle: neither event is raised and no repaint is
            // requested.
            if (value < _minValue || value > _maxValue)
            {
               MessageBox.Show("Value out of bounds");
               return;
            }
            if (value == _value) return;
            _value = value;

            this.MoveSlider();
         }
      }
      [Category("Appearance")]
      [DefaultValue(typeof(Font), "Arial Narrow, 7pt")]
      [Bindable(true)]
      [Description("The slider's font")]
      public Font SliderFont
      {
         get { return this.textFont; }
         set
         {
            this.textFont = value;
            this.Invalidate();
         }
      }
      [DefaultValue(9868950)]
      [Bindable(true)]
      [Category("Appearance")]
      [Description("The background gradient color")]
      public Color GradientColor
      {
         get { return _ColorGradient; }
         set
         {
            _ColorGradient = value;
            // Lowers _gradColorDiff so that base color plus difference never passes 255, which
            // Color.FromArgb in OnPaint would reject. Example: R = 220 clamps 64 down to 35. The
            // clamp only ever lowers the difference; a darker color later does not raise it back.
            if (_ColorGradient.R + _gradColorDiff > 255) _gradColorDiff = 255 - _ColorGradient.R;
            if (_ColorGradient.G + _gradColorDiff > 255) _gradColorDiff = 255 - _ColorGradient.G;
            if (_ColorGradient.B + _gradColorDiff > 255) _gradColorDiff = 255 - _ColorGradient.B;
            this.Invalidate();
         }
      }
      [DefaultValue(64)]
      [Bindable(true)]
      [Category("Appearance")]
      [Description("The background gradient color difference")]
      public int GradColorDiff
      {
         get { return _gradColorDiff; }
         set
         {
            // Applies the same clamp as GradientColor against the current colour. Example: with
            // DarkGray (169, 169, 169), asking for 100 stores 255 - 169 = 86.
            _gradColorDiff = value;
            if (this.GradientColor.R + _gradColorDiff > 255) _gradColorDiff = 255 - this.GradientColor.R;
            if (this.GradientColor.G + _gradColorDiff > 255) _gradColorDiff = 255 - this.GradientColor.G;
            if (this.GradientColor.B + _gradColorDiff > 255) _gradColorDiff = 255 - this.GradientColor.B;
            this.Invalidate();
         }
      }
      [DefaultValue(135)]
      [Bindable(true)]
      [Category("Appearance")]
      [Description("The background gradient angle")]
      public int GradientAngle
      {
         get { return _angle; }
         set
         {
            _angle = value;
            this.Invalidate();
         }
      }
      [Bindable(true)]
      [Category("Appearance")]
      [Description("The slider image")]
      public Bitmap SliderImage
      {
         get { return _sliderImage; }
         set
         {
            // Null falls back to the bitmap the handle already shows and reapplies the transparent
            // colour to it. A supplied bitmap has the colour removed by MakeTransparent, which
            // changes that bitmap object itself, before it is shown.
            _sliderImage = value;
            if (_sliderImage == null)
            {
               _sliderImage = picSlider.Image as Bitmap;
               if (_sliderImage != null)
               {
                  _sliderImage.MakeTransparent(_ColorSliderTransparent);
                  picSlider.Image = _sliderImage;
                  this.Invalidate();
               }
            }
            else
            {
               _sliderImage.MakeTransparent(_ColorSliderTransparent);
               picSlider.Image = _sliderImage;
            }
            this.Invalidate();
         }
      }
      [DefaultValue(typeof(Color), "System.Drawing.Color.White")]
      [Bindable(true)]
      [Category("Appearance")]
      [Description("The slider image's transparent color")]
      public Color SliderImageTransparentColor
      {
         get { return _ColorSliderTransparent ; }
         set
         {
            _ColorSliderTransparent = value;
            
            // Works on whatever bitmap the handle currently shows. Pixels made transparent earlier
            // for a previous colour stay transparent, because MakeTransparent only clears pixels
            // of the given colour.
            Bitmap bmp = picSlider.Image as Bitmap;
            if (bmp != null)
            {
               bmp.MakeTransparent(this._ColorSliderTransparent);
               _sliderImage = bmp;
               picSlider.Image = _sliderImage;
               this.Invalidate();
            }
         }
         
      }
      [Bindable(true)]
      [Category("Appearance")]
      [Description("Control's background transparency")]
      [DefaultValue(false)]
      public bool IsTransparent
      {
         get { return _transparentBackground; }
         set
         {
            // Read in OnPaint, which then sets BackColor to Transparent and skips the gradient
            // fill. The border, track, ticks and labels are still drawn.
            _transparentBackground = value;
            this.Invalidate();
         }
      }
      [DefaultValue(6)]
      [Bindable(true)]
      [Category("Appearance")]
      [Description("The border's edge rounded radius")]
      public int RoundRadius
      {
         get { return _borderRadius; }
         set
         {
            _borderRadius = value;
            this.Invalidate();
         }
      }
      [DefaultValue(1)]
      [Bindable(true)]
      [Category("Appearance")]
      [Description("Slider's border width")]
      public int BorderWidth
      {
         get { return _borderWidth; }
         set
         {
            _borderWidth = value;
            this.Invalidate();
         }
      }
      [DefaultValue(8421504)]
      [Bindable(true)]
      [Category("Appearance")]
      [Description("Slider's border color")]
      public Color BorderColor
      {
         get { return _ColorBorder; }
         set
         {
            _ColorBorder = value;
            this.Invalidate();
         }
      }
      [DefaultValue(10)]
      [Bindable(true)]
      [Category("Appearance")]
      [Description("The number of positions between tick marks")]
      public int TickFrequency
      {
         get { return _tickFrequency; }
         set
         {
            // Value units per tick gap. OnPaint divides the value range by it to get the number of
            // gaps along the track.
            _tickFrequency = value;
            this.Invalidate();
         }
      }
      [DefaultValue(1)]
      [Bindable(true)]
      [Category("Appearance")]
      [Description("The number of positions the slider moves in response to keyboard input")]
      public int SmallChange
      {
         get { return _smallChange; }
         set
         {
            _smallChange = value;
            this.Invalidate();
         }
      }
      [DefaultValue(typeof(Color), "System.Drawing.Color.Black")]
      [Bindable(true)]
      [Category("Appearance")]
      [Description("The of the tick marks")]
      public Color TickColor
      {
         get { return _ColorTick; }
         set
         {
            _ColorTick = value;
            this.Invalidate();
         }
      }

      #endregion // bindable props
      #region Tooltip Properties - Bindable

      [DefaultValue(true)]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("Is the tooltip visible")]
      public bool TooltipVisible
      {
         // Read by MouseDown to decide whether to build a tooltip, and by MouseMove and MouseUp to
         // decide whether to move or close it.
         get { return _TtipWinVisible; }
         set
         {
            _TtipWinVisible = value;
         }
      }

      [DefaultValue(135)]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("The background gradient angle")]
      public int ToolTipGradientAngle
      {
         get { return _TAngle; }
         set
         {
            _TAngle = value;
         }
      }

      [DefaultValue(32)]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("The background gradient color difference")]
      public int ToolTipGradColorDiff
      {
         get { return _TGradColorDiff; }
         set
         {
            // Keeps each channel of the tooltip gradient colour plus this difference at or below
            // 255. Example: with LightYellow (R = 255), asking for 32 clamps to 0.
            _TGradColorDiff = value;
            if (_TGradientColor.R + _TGradColorDiff > 255) _TGradColorDiff = 255 - _TGradientColor.R;
            if (_TGradientColor.G + _TGradColorDiff > 255) _TGradColorDiff = 255 - _TGradientColor.G;
            if (_TGradientColor.B + _TGradColorDiff > 255) _TGradColorDiff = 255 - _TGradientColor.B;
         }
      }

      [DefaultValue(typeof(Color), "System.Drawing.Color.LightYellow")]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("The background gradient color")]
      public Color ToolTipGradientColor
      {
         get { return _TGradientColor; }
         set
         {
            _TGradientColor = value;
            // Re-clamps the existing difference against the new colour. The difference can only be
            // lowered here, never raised.
            if (_TGradientColor.R + _TGradColorDiff > 255) _TGradColorDiff = 255 - _TGradientColor.R;
            if (_TGradientColor.G + _TGradColorDiff > 255) _TGradColorDiff = 255 - _TGradientColor.G;
            if (_TGradientColor.B + _TGradColorDiff > 255) _TGradColorDiff = 255 - _TGradientColor.B;
         }
      }

      [DefaultValue(7)]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("The border's edge rounded radius")]
      public int ToolTipRoundRadius
      {
         get { return _TRadius; }
         set
         {
            _TRadius = value;
         }
      }

      [DefaultValue(1)]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("Border width")]
      public int ToolTipBorderWidth
      {
         get { return _TBorderWidth; }
         set
         {
            _TBorderWidth = value;
         }
      }

      [DefaultValue(typeof(Color), "System.Drawing.Color.DarkGray")]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("Border color")]
      public Color ToolTipBorderColor
      {
         get { return _TBorderColor; }
         set
         {
            _TBorderColor = value;
         }
      }

      [DefaultValue(typeof(Color), "System.Drawing.Color.DarkGray")]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("Text color color")]
      public Color ToolTipTextColor
      {
         get { return _TTextColor; }
         set
         {
            _TTextColor = value;
         }
      }

      [DefaultValue(55)]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("Tooltip Width")]
      public int ToolTipWidth
      {
         get { return _TtipWinWidth; }
         set
         {
            _TtipWinWidth = value;
         }
      }

      [DefaultValue(16)]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("Tooltip Height")]
      public int ToolTipHeight
      {
         get { return _TtipWinHeight; }
         set
         {
            _TtipWinHeight = value;
         }
      }

      [DefaultValue(50)]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("Tooltip Offset X")]
      public int ToolTipOffsetX
      {
         get { return _TtipWinOffsetX; }
         set
         {
            _TtipWinOffsetX = value;
         }
      }

      [DefaultValue(0)]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("Tooltip Offset Y")]
      public int ToolTipOffsetY
      {
         get { return _TtipWinOffsetY; }
         set
         {
            _TtipWinOffsetY = value;
         }
      }

      [DefaultValue(0.75f)]
      [Bindable(true)]
      [Category("ToolTip")]
      [Description("Tooltip window opacity [0 .. 1.0]")]
      public float ToolTipOpacity
      {
         get { return _TtipWinOpacity; }
         set
         {
            // Copied to the tooltip's WinOpacity at MouseDown. No range check is made here.
            _TtipWinOpacity = value;
         }
      }
      #endregion //tooltip props

      protected override void OnResize(EventArgs e)
      {
         base.OnResize(e);
         // Keeps the handle centred when the control's width changes, and places it from Value
         // for the new height.
         picSlider.Left = (this.Width / 2) - (picSlider.Width / 2);
         MoveSlider();
         // Tick spacing and label positions depend on Height, so the whole control is repainted.
         this.Invalidate();
      }

      #region Drawing
      protected override void OnPaint(PaintEventArgs e)
      {
         var g = e.Graphics;
         g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

         // Transparency works through the SupportsTransparentBackColor style enabled in the
         // constructor.
         if (_transparentBackground)
            this.BackColor = Color.Transparent;

         base.OnPaint(e);
         // Supplies the rounded-rectangle fill and outline calls used for the background and
         // border.
         ExtendedGraphics xg = new ExtendedGraphics(g);

         if (_transparentBackground == false)
         {
            //gradient background
            float startX = Convert.ToSingle(this.ClientRectangle.Width );
            RectangleF tmpRect = new RectangleF(new PointF(0, 0), new SizeF(this.ClientRectangle.Width, this.ClientRectangle.Height));

            // The gradient runs from GradientColor lightened by GradColorDiff per channel to
            // GradientColor itself. With the defaults, DarkGray 169 + 64 gives 233 per channel.
            // The setters' clamps keep these sums valid.
            Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(tmpRect,
               Color.FromArgb(GradientColor.R + GradColorDiff, GradientColor.G + GradColorDiff, GradientColor.B + GradColorDiff), GradientColor, _angle, false);

            // One pixel is taken off the width and height so the rounded shape lies inside the
            // client area.
            xg.FillRoundRectangle(b, 0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1, RoundRadius);

            tmpRect.Offset(startX, 0);
            b.Dispose();
         }

         if (_borderWidth > 0)
         {
            //border
            Pen p = new Pen(BorderColor, BorderWidth);
            xg.DrawRoundRectangle(p, 0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1, RoundRadius);
            p.Dispose();
         }
         // The pens and brushes are created for each paint and disposed at its end.
         Pen tickPen = new Pen(TickColor, 1.0f);
         Pen longTickPen = new Pen(TickColor, 2.0f);

         Pen loweredTick = new Pen(Color.LightGray, 1.0f);
         Pen loweredLongTick = new Pen(Color.LightGray, 2.0f);

         // The track image is stretched along the path of the handle's centre. With the default
         // sizes it is drawn at x = 40 / 2 - 6 = 14, seven pixels wide, and from y 8 for 224 - 16
         // = 208 pixels.
         e.Graphics.DrawImage(lineImage.Image, this.Width / 2 - 6, picSlider.Height / 2, 7, this.Height - picSlider.Height);

         // Integer division throughout. Example: (224 - 16) / ((100 - 0) / 10) = 208 / 10 = 20
         // pixels between ticks. A range narrower than the frequency counts as one step, and the
         // gap is at least one pixel, so the loops below always end.
         int tickGap = Math.Max(1, (this.Height - picSlider.Height) / Math.Max(1, (_maxValue - _minValue) / _tickFrequency));
         // The first tick sits at the handle's centre when Top is 0, and maxBottom at its centre
         // when Top is at the bottom. With the defaults these are 8 and 216.
         int top = picSlider.Height / 2;
         int maxBottom = this.Height - top;

         int tickCnt = 0;
         int center = 0;

         // Ticks start 12 pixels right of the control's horizontal centre, which is 32 with the
         // default width.
         int loc = this.Width / 2 + 12;
         int topLine = top;

         //Count tick lines to find center
         while (topLine <= maxBottom)
         {
            tickCnt++;
            topLine = topLine + tickGap;
         }
         // The first pass only counts ticks, so the last and middle indices are known before any
         // drawing. With a gap of 20 from 8 to 216, ticks fall at 8, 28, …, 208, giving 11 ticks,
         // a last index of 10 and a centre of 5. Integer spacing can leave the last tick short of
         // maxBottom.
         int maxtickcount = tickCnt - 1;
         center = tickCnt / 2;

         //Draw ticks
         //
         tickCnt = 0;
         topLine = top;

         while (topLine <= maxBottom)
         {
            //ticks == lowered versions of the normal ticks
            //to sugget 3d, sunk into the bar...
            //
            if (tickCnt == 0 || tickCnt == maxtickcount || tickCnt == center)         //draw long ticks
            {
               // The grey line is drawn first, one pixel lower and one pixel further left, so the
               // dark tick drawn over it leaves a light edge showing.
               e.Graphics.DrawLine(loweredLongTick, loc - 1, topLine + 1, loc + 6, topLine + 1);
               e.Graphics.DrawLine(longTickPen, loc - 0, topLine, loc + 6, topLine);
            }
            else  //draw short ticks
            {
               e.Graphics.DrawLine(loweredTick, loc - 1, topLine + 1, loc + 6, topLine + 1);
               e.Graphics.DrawLine(tickPen, loc, topLine, loc + 4, topLine);
            }
            tickCnt++;
            topLine = topLine + tickGap;
         }

         //Draw min/max text
         //
         e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
         SolidBrush drawBrush = new SolidBrush(Color.Black);
         SolidBrush lowerBrush = new SolidBrush(Color.LightGray);

         // Each label is drawn twice, first in light grey and then in black one pixel up and to
         // the right, giving a shadow. The maximum is drawn near the top (y = 4 by default) and
         // the minimum near the bottom (y = 202).
         e.Graphics.DrawString(this.Maximum.ToString(), this.textFont, lowerBrush , 4, top - 4);
         e.Graphics.DrawString(this.Minimum.ToString(), this.textFont, lowerBrush , 4, maxBottom - 14);

         e.Graphics.DrawString(this.Maximum.ToString(), this.textFont, drawBrush, 4 + 1, top - 4 - 1);
         e.Graphics.DrawString(this.Minimum.ToString(), this.textFont, drawBrush, 4 + 1, maxBottom - 14 - 1);

         tickPen.Dispose();
         longTickPen.Dispose();
         loweredTick.Dispose();
         loweredLongTick.Dispose();
         drawBrush.Dispose();
         lowerBrush.Dispose();
      }
      #endregion

      #region Mouse Events

      private void picSlider_MouseDown(object sender, MouseEventArgs e)
      {
         // Starts a drag: MouseMove acts only while this flag is set, and MouseEnter/MouseLeave
         // stop changing the cursor.
         isDragModeEnabled = true;
         Cursor = Cursors.Hand;

         if (this.TooltipVisible)
         {
            // Each press builds a new tooltip from the current ToolTip properties and shows the
            // value as it stands before any movement.
            tipWin = new ToolTipWin(ToolTipWidth, ToolTipHeight);

            tipWin.GradientColor = ToolTipGradientColor;
            tipWin.BorderColor = ToolTipBorderColor;
            tipWin.TextColor = ToolTipTextColor;
            tipWin.BorderWidth = ToolTipBorderWidth;
            tipWin.RoundRadius = ToolTipRoundRadius;
            tipWin.Angle = ToolTipGradientAngle;
            tipWin.GradColorDiff = ToolTipGradColorDiff;
            tipWin.WinOpacity = ToolTipOpacity;
            tipWin.SetText(_value.ToString());
            tipWin.Show();
            // X is this control's Location on the screen; Y follows the cursor's screen position,
            // centred on the tooltip height.
            tipWin.Location = new Point(Parent.PointToScreen(Location).X + ToolTipOffsetX, Cursor.Position.Y - ToolTipHeight / 2 + ToolTipOffsetY);
         }

         // Stored last, in handle coordinates, as the reference for every later MouseMove in this
         // drag.
         _startDragPoint = new Point(e.X, e.Y);
      }

      private void picSlider_MouseMove(object sender, MouseEventArgs e)
      {
         if (!isDragModeEnabled) return;
         // e.Y is relative to the handle, which has already moved by earlier deltas, so this is
         // the new movement. Example: grab at y 5, next event at y 9, delta 4, handle moves down
         // 4.
         int delta = e.Y - _startDragPoint.Y;
         // Movement that is only sideways changes nothing and raises no ValueChanging.
         if (delta == 0) return;

         MoveSlider(delta);

         if (this.TooltipVisible && tipWin != null)
         {
            tipWin.Location = new Point(Parent.PointToScreen(Location).X + ToolTipOffsetX, Cursor.Position.Y - ToolTipHeight / 2 + ToolTipOffsetY);
            // Shows the value that CalculateSliderValue has just derived from the new handle
            // position.
            tipWin.SetText(_value.ToString());
         }
      }

      private void picSlider_MouseUp(object sender, MouseEventArgs e)
      {
         isDragModeEnabled = false;
         Cursor = Cursors.Default;

         if (this.TooltipVisible && tipWin != null)
         {
            tipWin.Close();
            tipWin = null;
         }
         // Raised on every release of the handle, whether or not the value changed during the
         // drag.
         if (ChangedValue != null) this.ChangedValue(this, new EventArgs());
      }
      private void picSlider_MouseEnter(object sender, EventArgs e)
      {
         // Hand cursor on hover. During a drag the cursor is left as MouseDown set it.
         if (isDragModeEnabled == false) Cursor = Cursors.Hand;
      }
      private void picSlider_MouseLeave(object sender, EventArgs e)
      {
         if (isDragModeEnabled == false) Cursor = Cursors.Default;
      }
      #endregion

      #region Internal functions

      /// <summary>
      /// Clamps Top to 0..Height - handle height. Example with height 224 and handle height 16: Top
      /// 205 with delta +5 gives 210 + 16 ≥ 224, so Top becomes 208. The value is then derived from
      /// the new Top.
      /// </summary>
      private void MoveSlider(int delta)
      {
         //moving up then again up
         if (delta < 0 && picSlider.Top + delta <= 0)
            picSlider.Top = 0;
         else
         {
            //moving down then again down
            if (delta > 0 && picSlider.Top + picSlider.Height + delta >= this.Height)
               picSlider.Top = this.Height - picSlider.Height;
            else
               picSlider.Top = picSlider.Top + delta;
         }
         CalculateSliderValue();
      }

      /// <summary>
      /// Maps the value to a Top position, with Maximum at the top. Example: value 25 in 0..100
      /// gives ratio 0.25, so Top = 208 - Convert.ToInt32(52) = 156. Convert.ToInt32 rounds to the
      /// nearest whole number, with halves going to the even one.
      /// </summary>
      private void MoveSlider()
      {
         int span = _maxValue - _minValue;
         float ratio = (float)(_value - _minValue) / span;
         picSlider.Top = this.Height - picSlider.Height - Convert.ToInt32(ratio * (this.Height - picSlider.Height));
      }


      /// <summary>
      /// The inverse of MoveSlider(). Top 156 gives 156 / 208 = 0.75, 75 steps, so the value is 100
      /// - 75 = 25. Top 0 gives Maximum and 208 gives Minimum. The result is written to _value
      /// directly, skipping the Value setter's checks and repositioning, and then ValueChanging is
      /// raised.
      /// </summary>
      private void CalculateSliderValue()
      {
         int tmpMaxHeight = this.Height - picSlider.Height;

         float ratio = (float)(picSlider.Top) / tmpMaxHeight;
         int steps = Convert.ToInt32(ratio * (_maxValue - _minValue));

         _value = _maxValue - steps;

         if (ChangingValue != null) this.ChangingValue(this, new EventArgs());
      }        

      #endregion

   }
}
