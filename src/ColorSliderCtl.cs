/*
 * Implements a horizontal color-range control that draws a gradient bar and lets the user drag up
 * to three marker picture boxes along it, with marker positions mapping to Minimum..Maximum.
 * Values and pixel positions are kept in step in both directions. The parameterless Move methods
 * place a marker from its value, while a drag moves a marker by the mouse delta and the Calculate
 * methods derive the value back from its Left edge. Both directions depend on the shared
 * gradWidth, which is set in the constructor and refreshed on every paint. During a drag,
 * ValueChanging fires on each step and an optional ToolTipWin follows the cursor, then
 * ValueChanged fires on release; setting a value in code only repositions the marker.
 */
using System;
using System.ComponentModel;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GUIControls
{
	/// <summary>
	/// A trackbar like control with sliders that can be used to change color space paramters interactively 
	/// </summary>
	public class ColorSliderCtl : System.Windows.Forms.UserControl
	{
		#region Constants and Private Fields

		/// <summary>
		/// Zero defaults for the three marker values. They seed the fields and feed the
		/// DefaultValue attributes, and they are the one out-of-range value that the setters reject
		/// without showing a message box.
		/// </summary>
		private const int DEFAULT_VALUEA = 0;
		private const int DEFAULT_VALUEB = 0;
		private const int DEFAULT_VALUEC = 0;

		private System.ComponentModel.Container components = null;
		private PictureBox picSlider;
		/// <summary>
		/// Horizontal travel of a marker in pixels: Width minus the marker width, so 260 - 10 = 250
		/// at designer size. MoveSlider* multiplies by it and CalculateSlider*Value divides by it,
		/// so both directions only agree while they use the same width.
		/// </summary>
		private int gradWidth = 0;
		/// <summary>
		/// Mouse position at press time, in the pressed marker's own coordinates. It stays fixed
		/// for the whole drag because the marker moves along under the cursor.
		/// </summary>
		private Point _startDragPoint;
		private bool fTransparent = true;
		/// <summary>
		/// True between MouseDown and MouseUp on any marker, with one flag serving all three. While
		/// it is set, OnPaint skips re-placing the markers, so a paint does not snap a marker back
		/// under the mouse.
		/// </summary>
		private bool _dragModeEnabled = false;
		private int _minValue = DEFAULT_VALUEA;
		private int _maxValue = 255;
		private int _value = DEFAULT_VALUEA;
		private int _valueB = DEFAULT_VALUEB;
		private int _valueC = DEFAULT_VALUEC;
		private int yGradBarHeight = 10;
		/// <summary>
		/// Created on each press when TooltipVisible is true, and closed and cleared on release.
		/// </summary>
		private ToolTipWin tipWin = null;

		// slider
		private Bitmap _sliderImage = null;
		private Font _textFont = new Font("Arial Narrow", 7);
		private Color _sliderTransparentColor = Color.White;

		// graphics
		private Pen linePenGraph = new Pen(Color.DimGray, 0.5f);
		private Color graphPen = Color.DimGray;
		private Color gradientColor = Color.Red;
		private Color gradientColorTo = Color.Black;
		private Bitmap _sliderImageB = null;
		private bool sliderAVisible = true;
		private bool sliderBVisible = true;
		private bool sliderCVisible = true;
		private PictureBox picSliderB;
		private PictureBox picSliderC;
		/// <summary>
		/// Top edge in pixels shared by all three markers. Every repositioning path re-applies it
		/// before moving the markers horizontally.
		/// </summary>
		private int sliderOffsetFromTop = 6;
		private Bitmap _sliderImageC = null;
		/// <summary>
		/// Tooltip appearance settings. They are only copied into a new ToolTipWin on each press,
		/// so a change made during a drag shows from the next press on.
		/// </summary>
		private int _TgradColorDiff = 32;
		private int _Tangle = 135;
		private int _TroundRadius = 7;
		private int _TborderWidth = 1;
		private Color _TborderColor = Color.DarkGray;
		private Color _TgradientColor = Color.LightYellow;
		private Color _TtextColor = Color.DarkGray;
		private bool _Tvisible = true;
		private int _THeight = 14;
		private int _TWidth = 55;
		private int _TOffsetX = 20;
		private int _TOffsetY = 0;
		private float _TOpacity = 0.75f;
		private string _ttipSufix = "";
		private Color _toolTipColor = Color.LightYellow;
		/// <summary>
		/// Screen Y of the cursor at press time. Marker A's tooltip keeps this row for the whole
		/// drag.
		/// </summary>
		private int touchDownYPosition = 0;

		#endregion

		#region Control Designer Public Interface
		public ColorSliderCtl()
		{
			// Must run first, because it creates the three picture boxes and loads the images that
			// the following lines change.
			InitializeComponent();
			
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		
			// get the image
			Bitmap bmp = (Bitmap)this.picSlider.Image;
			// MakeTransparent alters each resource bitmap in place, so its white pixels let the
			// gradient bar show through.
			bmp.MakeTransparent(Color.FromArgb(255, 255, 255));
			this.picSlider.Image = bmp;
			bmp = (Bitmap)this.picSliderB.Image;
			bmp.MakeTransparent(Color.FromArgb(255, 255, 255));
			this.picSliderB.Image = bmp;
			bmp = (Bitmap)this.picSliderC.Image;
			bmp.MakeTransparent(Color.FromArgb(255, 255, 255));
			this.picSliderC.Image = bmp;

			// Seeds gradWidth from the designer size, so the first MoveSlider calls have a span to
			// work with before any paint.
			gradWidth = this.Width - this.picSlider.Width;

			this.picSlider.Top = sliderOffsetFromTop;
			this.picSliderB.Top = sliderOffsetFromTop;
			this.picSliderC.Top = sliderOffsetFromTop;
			// With the default values, all three markers start at Left 0, the Minimum end.
			MoveSlider();
			MoveSliderB();
			MoveSliderC();

			// Subscribed after InitializeComponent, so the designer's own Size assignment does not
			// trigger repositioning.
			this.Resize += new EventHandler(ColorSliderCtl_Resize);
			this.HandleCreated += new System.EventHandler(this.ColorSliderCtl_HandleCreated);
		}
		#endregion

		#region Custom Properties
		/// <summary>
		/// Occurs when Slider value is changing
		/// </summary>
		[
		Category("Action"),
		Description("Occurs when the slider is moved")
		]
		public event System.EventHandler ValueChanging;

		/// <summary>
		/// Occurs when the changing value is actual
		/// </summary>
		[
		Category("Action"),
		Description("Occurs when the user stops sliding")
		]
		public event System.EventHandler ValueChanged;

		/// <summary>
		/// Slider Value
		/// </summary>
		[
		Bindable(true),
		Category("Behavior"),
		DefaultValue(DEFAULT_VALUEA),
		Description("The value of the slider A")
		]
		public int Value
		{
			get 
			{
				return _value;
			}
			set
			{
				// Accepts only Minimum..Maximum inclusive. An out-of-range value leaves _value and
				// the marker unchanged.
				if (!(value < _minValue) && !(value > _maxValue)) 
				{
					// Returning on an unchanged value skips a redundant reposition. Neither this
					// setter nor MoveSlider raises ValueChanging or ValueChanged, so changes made
					// in code are silent.
					if (value == _value) return;
					_value = value;
					MoveSlider();
					if (_value == DEFAULT_VALUEA) System.Console.WriteLine(">> " + _value);
				}
				else
				{
					// Out-of-range input is not clamped. The message box is suppressed only for 0,
					// for example assigning 0 while Minimum is 10.
					if (value != DEFAULT_VALUEA) System.Windows.Forms.MessageBox.Show("Value out of bounds (A-"+value.ToString()+")");
				}
			}
		}

		/// <summary>
		/// Slider B Value
		/// </summary>
		[
		Bindable(true),
		Category("Behavior"),
		DefaultValue(DEFAULT_VALUEB),
		Description("The value of the slider B")
		]
		public int ValueB
		{
			get 
			{
				return _valueB;
			}
			set
			{
				// Same range rule and silent update as Value, applied to marker B.
				if (!(value < _minValue) && !(value > _maxValue)) 
				{
					if (value == _valueB) return;
					_valueB = value;
					MoveSliderB();
				}
				else
				{
					if (value != DEFAULT_VALUEB) System.Windows.Forms.MessageBox.Show("Value out of bounds (B-"+value.ToString()+")");
				}
			}
		}

		/// <summary>
		/// Slider C Value
		/// </summary>
		[
		Bindable(true),
		Category("Behavior"),
		DefaultValue(DEFAULT_VALUEC),
		Description("The value of the slider C")
		]
		public int ValueC
		{
			get 
			{
				return _valueC;
			}
			set
			{
				// Same range rule and silent update as Value, applied to marker C.
				if (!(value < _minValue) && !(value > _maxValue)) 
				{
					if (value == _valueC) return;
					_valueC = value;
					MoveSliderC();
				}
				else
				{
					if (value != DEFAULT_VALUEC) System.Windows.Forms.MessageBox.Show("Value out of bounds (C-"+value.ToString()+")");
				}
			}
		}

		/// <summary>
		/// Minimum Value
		/// </summary>
		[
		Bindable(true),
		Category("Behavior"),
		DefaultValue(DEFAULT_VALUEA),
		Description("The minimum value of the slider")
		]
		public int Minimum
		{
			get
			{
				return _minValue;
			}
			set
			{
				_minValue = value;
				// If A now falls below the new minimum, it is raised through the Value setter,
				// which moves marker A. Otherwise all markers are re-placed because the same
				// values now map to new pixels: with gradWidth 250, value 150 sits at Left 147 for
				// range 0..255 and at Left 81 for range 100..255.
				if (_value < _minValue) Value = _minValue;
				else 
				{
					MoveSlider();
					MoveSliderB();
					MoveSliderC();
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Maximum Value
		/// </summary>
		[
		Bindable(true),
		Category("Behavior"),
		DefaultValue(255),
		Description("The maximum value of the slider")
		]
		public int Maximum
		{
			get
			{
				return _maxValue;
			}
			set
			{
				_maxValue = value;
				// Mirrors Minimum: A is lowered through the Value setter when it exceeds the new
				// maximum, otherwise all markers are re-placed.
				if (_value > _maxValue) Value = _maxValue;
				else 
				{
					MoveSlider();
					MoveSliderB();
					MoveSliderC();
					Invalidate();
				}
			}
		}


		/// <summary>
		/// Transparent control's background
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(true),
		Description("Control's background transparency")
		]
		public bool IsTransparent
		{
			get
			{
				return fTransparent;
			}
			set
			{
				// Acted on during OnPaint, which sets BackColor to Transparent while this is true.
				fTransparent = value;
				Invalidate();
			}
		}


		/// <summary>
		/// Slider A visible
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(true),
		Description("Is slider A visible")
		]
		public bool SliderAVisible
		{
			get
			{
				return sliderAVisible;
			}
			set
			{
				// Hides only the marker's picture box. Its value is kept and the gradient bar is
				// still drawn.
				sliderAVisible = value;
				this.picSlider.Visible = sliderAVisible;
				Invalidate();
			}
		}

		/// <summary>
		/// Slider B visible
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(true),
		Description("Is slider B visible")
		]
		public bool SliderBVisible
		{
			get
			{
				return sliderBVisible;
			}
			set
			{
				sliderBVisible = value;
				this.picSliderB.Visible = sliderBVisible;
				Invalidate();
			}
		}

		/// <summary>
		/// Slider C visible
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(true),
		Description("Is slider C visible")
		]
		public bool SliderCVisible
		{
			get
			{
				return sliderCVisible;
			}
			set
			{
				sliderCVisible = value;
				this.picSliderC.Visible = sliderCVisible;
				Invalidate();
			}
		}

		/// <summary>
		/// The slider image A
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("The slider image A")
		]
		public Bitmap SliderImageA
		{
			get
			{
				return this._sliderImage;
			}
			set
			{
				// A null assignment falls back to the image already in the box and re-applies
				// transparency to it, so the getter then returns that image rather than null.
				_sliderImage = value;
				if (_sliderImage == null ) 
				{
					_sliderImage = this.picSlider.Image as Bitmap;
					if (_sliderImage != null) 
					{
						_sliderImage.MakeTransparent(this._sliderTransparentColor);
						this.picSlider.Image = _sliderImage;
						Invalidate();
					}
				}
				else 
				{
					// MakeTransparent edits the caller's bitmap in place, since it is stored
					// without a copy.
					_sliderImage.MakeTransparent(this._sliderTransparentColor);
					this.picSlider.Image = _sliderImage;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// The slider image B
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("The slider image B")
		]
		public Bitmap SliderImageB
		{
			get
			{
				return this._sliderImageB;
			}
			set
			{
				_sliderImageB = value;
				if (_sliderImageB == null ) 
				{
					_sliderImageB = this.picSliderB.Image as Bitmap;
					if (_sliderImageB != null) 
					{
						_sliderImageB.MakeTransparent(this._sliderTransparentColor);
						this.picSliderB.Image = _sliderImageB;
						Invalidate();
					}
				}
				else 
				{
					_sliderImageB.MakeTransparent(this._sliderTransparentColor);
					this.picSliderB.Image = _sliderImageB;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// The slider image C
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("The slider image C")
		]
		public Bitmap SliderImageC
		{
			get
			{
				return this._sliderImageC;
			}
			set
			{
				_sliderImageC = value;
				if (_sliderImageC == null ) 
				{
					_sliderImageC = this.picSliderC.Image as Bitmap;
					if (_sliderImageC != null) 
					{
						_sliderImageC.MakeTransparent(this._sliderTransparentColor);
						this.picSliderC.Image = _sliderImageC;
						Invalidate();
					}
				}
				else 
				{
					_sliderImageC.MakeTransparent(this._sliderTransparentColor);
					this.picSliderC.Image = _sliderImageC;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// Slider Image Transparent Color
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(typeof(Color), "System.Drawing.Color.White"),
		Description("The slider image's transparent color")
		]
		public Color SliderImageTransparentColor
		{
			get
			{
				return _sliderTransparentColor;
			}
			set
			{
				// Applies the new color to the images currently shown by all three markers. Only
				// A's bitmap is written back into _sliderImage; B and C are edited in place and
				// their boxes invalidated so they redraw.
				_sliderTransparentColor = value;
				Bitmap bmp = this.picSlider.Image as Bitmap;
				if (bmp != null) 
				{
					bmp.MakeTransparent(_sliderTransparentColor);
					_sliderImage = bmp;
					this.picSlider.Image = _sliderImage;
					Invalidate();
				}
				bmp = this.picSliderB.Image as Bitmap;
				if (bmp != null) bmp.MakeTransparent(_sliderTransparentColor);
				this.picSliderB.Invalidate();
				bmp = this.picSliderC.Image as Bitmap;
				if (bmp != null) bmp.MakeTransparent(_sliderTransparentColor);
				this.picSliderC.Invalidate();
			}
		}

		/// <summary>
		/// The slider gradient color
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(typeof(Color), "System.Drawing.Color.Red"),
		Description("The slider gradient color")
		]
		public Color GradientColor
		{
			get
			{
				return gradientColor;
			}
			set
			{
				gradientColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The slider additional gradient color
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(typeof(Color), "System.Drawing.Color.Black"),
		Description("The slider destination gradient color")
		]
		public Color GradientColorTo
		{
			get
			{
				return gradientColorTo;
			}
			set
			{
				gradientColorTo = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The slider gradient bar height
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(10),
		Description("Gradient bar height")
		]
		public int GradientBarHeight
		{
			get
			{
				return yGradBarHeight;
			}
			set
			{
				yGradBarHeight = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Color of the gradient bar's outline
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(typeof(Color), "System.Drawing.Color.DimGray"),
		Description("Graph pen")
		]
		public Color GraphPen
		{
			get
			{
				return this.graphPen;
			}
			set
			{
				this.graphPen = value;
				// The old Pen is disposed before it is replaced because it holds a GDI+ resource.
				// OnPaint uses linePenGraph for the bar outline.
				this.linePenGraph.Dispose();
				this.linePenGraph = new Pen(this.graphPen, 0.5f);
				Invalidate();
			}
		}

		/// <summary>
		/// The offset from top of the slider
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(6),
		Description("Slider's offset from top")
		]
		public int SliderOffsetFromTop
		{
			get
			{
				return sliderOffsetFromTop;
			}
			set
			{
				sliderOffsetFromTop = value;
				// Re-tops and re-places all markers, so a new offset takes effect at once rather
				// than at the next paint.
				this.picSlider.Top = sliderOffsetFromTop;
				this.picSliderB.Top = sliderOffsetFromTop;
				this.picSliderC.Top = sliderOffsetFromTop;
				MoveSlider();
				MoveSliderB();
				MoveSliderC();
			}
		}


		/// <summary>
		/// Is tooltip win visible
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(true),
		Description("Is the tooltip visible")
		]
		public bool TooltipVisible
		{
			get
			{
				return _Tvisible;
			}
			set
			{
				// Checked on press, on each drag step and on release.
				_Tvisible = value;
			}
		}

		/// <summary>
		/// The ToolTip suffix
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(""),
		Description("The tooltip suffix string")
		]
		public string TooltipSuffix
		{
			get
			{
				return _ttipSufix;
			}
			set
			{
				_ttipSufix = value;
			}
		}

		/// <summary>
		/// The ToolTip background gradient angle [0 - 360]
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(135),
		Description("The background gradient angle")
		]
		public int ToolTipGradientAngle
		{
			get
			{
				return _Tangle;
			}
			set
			{
				_Tangle = value;
			}
		}

		/// <summary>
		/// The ToolTip gradient color difference
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(32),
		Description("The background gradient color difference")
		]
		public int ToolTipGradColorDiff
		{
			get
			{
				return _TgradColorDiff;
			}
			set
			{
				_TgradColorDiff = value;
				// Clamps the difference so that adding it to each channel of ToolTipGradientColor
				// stays within 255. Each check sees the already reduced value, so the smallest
				// limit wins: for color (200, 100, 240) and 32, R and G pass and B cuts it to 15,
				// while LightYellow (255, 255, 224) turns any positive difference into 0.
				if (_TgradientColor.R + _TgradColorDiff > 255) _TgradColorDiff = 255-_TgradientColor.R;
				if (_TgradientColor.G + _TgradColorDiff > 255) _TgradColorDiff = 255-_TgradientColor.G;
				if (_TgradientColor.B + _TgradColorDiff > 255) _TgradColorDiff = 255-_TgradientColor.B;
			}
		}

		/// <summary>
		/// The ToolTip background gradient color
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(typeof(Color), "System.Drawing.Color.LightYellow"),
		Description("The background gradient color")
		]
		public Color ToolTipGradientColor
		{
			get
			{
				return _TgradientColor;
			}
			set
			{
				_TgradientColor = value;
				// Re-applies the same clamp to the existing difference, so choosing a brighter
				// color can shrink a difference set earlier.
				if (_TgradientColor.R+_TgradColorDiff > 255) _TgradColorDiff =  255-_TgradientColor.R;
				if (_TgradientColor.G+_TgradColorDiff > 255) _TgradColorDiff =  255-_TgradientColor.G;
				if (_TgradientColor.B+_TgradColorDiff > 255) _TgradColorDiff =  255-_TgradientColor.B;
			}
		}

		/// <summary>
		/// The ToolTip border's edge rounded radius
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(7),
		Description("The border's edge rounded radius")
		]	
		public int ToolTipRoundRadius
		{
			get
			{
				return _TroundRadius;
			}
			set
			{
				_TroundRadius = value;
			}
		}

		/// <summary>
		/// The ToolTip border width
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(1),
		Description("Border width")
		]	
		public int ToolTipBorderWidth
		{
			get
			{
				return _TborderWidth;
			}
			set
			{
				_TborderWidth = value;
			}
		}

		/// <summary>
		/// The ToolTip border color
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(typeof(Color), "System.Drawing.Color.DarkGray"),
		Description("Border color")
		]	
		public Color ToolTipBorderColor
		{
			get
			{
				return _TborderColor;
			}
			set
			{
				_TborderColor = value;
			}
		}

		/// <summary>
		/// The ToolTip text color
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(typeof(Color), "System.Drawing.Color.DarkGray"),
		Description("Text color color")
		]	
		public Color ToolTipTextColor
		{
			get
			{
				return _TtextColor;
			}
			set
			{
				_TtextColor = value;
			}
		}

		/// <summary>
		/// The ToolTip width
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(55),
		Description("Tooltip Width")
		]	
		public int ToolTipWidth
		{
			get
			{
				return _TWidth;
			}
			set
			{
				_TWidth = value;
			}
		}

		/// <summary>
		/// The ToolTip Height 
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(14),
		Description("Tooltip Height")
		]	
		public int ToolTipHeight
		{
			get
			{
				return _THeight;
			}
			set
			{
				_THeight = value;
			}
		}

		/// <summary>
		/// The ToolTip Offset from cursor in x direction
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(20),
		Description("Tooltip Offset X")
		]	
		public int ToolTipOffsetX
		{
			get
			{
				return _TOffsetX;
			}
			set
			{
				_TOffsetX = value;
			}
		}

		/// <summary>
		/// The ToolTip Offset from cursor in y direction
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(0),
		Description("Tooltip Offset Y")
		]	
		public int ToolTipOffsetY
		{
			get
			{
				return _TOffsetY;
			}
			set
			{
				_TOffsetY = value;
			}
		}

		/// <summary>
		/// The ToolTip Window Opacity
		/// </summary>
		[
		Bindable(true),
		Category("ToolTip"),
		DefaultValue(0.75f),
		Description("Tooltip window opacity [0 .. 1.0]")
		]	
		public float ToolTipOpacity
		{
			get
			{
				return _TOpacity;
			}
			set
			{
				_TOpacity = value;
			}
		}
		#endregion Custom Properties

		#region Control Events
		protected override void OnPaint(PaintEventArgs e)
		{
			// Antialiasing applies to the rounded-rectangle drawing of the bar below.
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			if (fTransparent) this.BackColor = Color.Transparent;
			// Wraps e.Graphics to supply the FillRoundRectangle and DrawRoundRectangle calls used
			// for the bar.
			ExtendedGraphics gx = new ExtendedGraphics(e.Graphics); 
			base.OnPaint (e);
			
			// draw the slider
			float width = System.Convert.ToSingle(this.ClientRectangle.Width);
			// The bar starts half a marker width in and spans gradWidth, so marker centres line up
			// with its ends. At width 260 with 10-pixel markers, it runs from x 5 to 255, the
			// centres of a marker at Left 0 and at Left 250.
			int xStart = this.picSlider.Width/2;
			int yStart = 1;
			int xWidth = this.Width - this.picSlider.Width;
			// Refreshing gradWidth here keeps the value mapping in step with the current control
			// width. Resize and HandleCreated reuse the last painted width until this runs.
			this.gradWidth = xWidth;
			int yHeight = this.yGradBarHeight;
			RectangleF rectA = new RectangleF(new PointF(xStart, yStart), new SizeF(xWidth, yHeight));
			// At 180 degrees the blend runs right to left, so GradientColor lies at the Maximum
			// end and GradientColorTo at the Minimum end.
			System.Drawing.Brush linearBrushA = new LinearGradientBrush(rectA, this.gradientColor, this.gradientColorTo, 180f, false);

			gx.FillRoundRectangle(linearBrushA, xStart, yStart, xWidth, yHeight, 0);
			rectA.Offset(width, 0f);

			gx.DrawRoundRectangle(linePenGraph, xStart, yStart, xWidth, yHeight, 0 );
			// A new brush is built for the current size on each paint, so each one is disposed
			// here.
			linearBrushA.Dispose();

			// Outside a drag, each paint snaps the markers to the pixel of their stored values, so
			// after a release a marker lands exactly on the position of its rounded value.
			if (!_dragModeEnabled) 
			{
				this.picSlider.Top = this.sliderOffsetFromTop;
				this.picSliderB.Top = this.sliderOffsetFromTop;
				this.picSliderC.Top = this.sliderOffsetFromTop;
				MoveSlider();
				MoveSliderB();
				MoveSliderC();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
				// Releases the pen and font owned by this control along with the designer
				// components.
				linePenGraph.Dispose();
				_textFont.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Private helper methods
		private void MoveSlider(int delta) 
		{
			// Clamps the marker to 0..Width minus marker width, the same span gradWidth covers.
			// For example, with width 260, Left 245 and delta +8, the right-edge test (245 + 10 +
			// 8 >= 260) pins Left at 250, which maps to Maximum.
			if (delta < 0 && (this.picSlider.Left + delta <= 0)) picSlider.Left = 0;
			else if (delta > 0 && (picSlider.Left + picSlider.Width + delta >= this.Width) ) picSlider.Left = this.Width - picSlider.Width;
			else picSlider.Left += delta;
			// Update repaints the marker at once, so it tracks the mouse before the value is
			// recomputed from its new Left.
			picSlider.Update();
			// ValueChanging is raised from here on every drag step, including steps pinned at an
			// edge.
			CalculateSliderValue();
		}

		private void MoveSliderB(int delta) 
		{
			// Same clamp, repaint and recalculation as MoveSlider(int), for marker B.
			if (delta < 0 && (picSliderB.Left + delta <= 0)) this.picSliderB.Left = 0;
			else if (delta > 0 && (picSliderB.Left + picSliderB.Width + delta >= this.Width) ) picSliderB.Left = this.Width - picSliderB.Width;
			else this.picSliderB.Left += delta;
			picSliderB.Update();
			CalculateSliderBValue();
		}

		private void MoveSliderC(int delta) 
		{
			// Same clamp, repaint and recalculation as MoveSlider(int), for marker C.
			if (delta < 0 && (this.picSliderC.Left + delta <= 0)) picSliderC.Left = 0;
			else if (delta > 0 && (picSliderC.Left + picSliderC.Width + delta >= this.Width) ) picSliderC.Left = this.Width - picSliderC.Width;
			else picSliderC.Left += delta;
			picSliderC.Update();
			CalculateSliderCValue();
		}

		private void MoveSlider() 
		{
			// Maps the value to a pixel offset as (value - Minimum) / (Maximum - Minimum) *
			// gradWidth. With range 10..110, value 60 and gradWidth 250, that gives 0.5 * 250, so
			// Left = 125.
			int dif = this._maxValue-this._minValue;
			// When Maximum equals Minimum, dif is 0 and the division yields NaN or infinity, which
			// Convert.ToInt32 rejects with an OverflowException.
			float ratio = ((float)(this._value-this._minValue))/dif;
			this.picSlider.Left = System.Convert.ToInt32(ratio*(this.gradWidth));
		}
		private void MoveSliderB() 
		{
			int dif = this._maxValue-this._minValue;
			// Same formula as MoveSlider using _valueB, so equal values put every marker at the
			// same pixel.
			float ratio = ((float)(this._valueB-this._minValue))/dif;
			this.picSliderB.Left = System.Convert.ToInt32(ratio*(this.gradWidth));
		}

		private void MoveSliderC() 
		{
			int dif = this._maxValue-this._minValue;
			float ratio = ((float)(this._valueC-this._minValue))/dif;
			this.picSliderC.Left = System.Convert.ToInt32(ratio*(this.gradWidth));
		}

		private void CalculateSliderValue() 
		{
			// This is the inverse of MoveSlider: value = Minimum + round(Left / gradWidth *
			// (Maximum - Minimum)). With Left 125, gradWidth 250 and range 255, that is 0.5 *
			// 255 = 127.5, and Convert.ToInt32 rounds half to even, giving 128.
			float ratio = ((float)this.picSlider.Left)/this.gradWidth;
			// Not clamped here. The result stays within range while Left is confined to
			// 0..gradWidth, which MoveSlider(int) ensures as long as gradWidth matches the current
			// width.
			int val = System.Convert.ToInt32(ratio*(_maxValue-_minValue));
			_value = _minValue+val;
			// The event does not say which marker moved; handlers read Value, ValueB and ValueC.
			if (ValueChanging != null) ValueChanging(this, new System.EventArgs());
		}

		private void CalculateSliderBValue() 
		{
			float ratio = ((float)this.picSliderB.Left)/this.gradWidth;
			int val = System.Convert.ToInt32(ratio*(_maxValue-_minValue));
			// Same inverse mapping as CalculateSliderValue, for marker B.
			this._valueB = _minValue+val;
			if (ValueChanging != null) ValueChanging(this, new System.EventArgs());
		}

		private void CalculateSliderCValue() 
		{
			float ratio = ((float)this.picSliderC.Left)/this.gradWidth;
			int val = System.Convert.ToInt32(ratio*(_maxValue-_minValue));
			// Same inverse mapping as CalculateSliderValue, for marker C.
			_valueC = _minValue+val;
			if (ValueChanging != null) ValueChanging(this, new System.EventArgs());
		}
		#endregion
	
		#region Slider Event Handling
		private void picSlider_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Shared by all three markers, and sender tells which was pressed. The following moves
			// go to the MouseMove handler wired to that same marker.
			_dragModeEnabled = true;
			this.Cursor = System.Windows.Forms.Cursors.Hand;

			if (TooltipVisible) 
			{
				// the tooltip window
				tipWin = new ToolTipWin(ToolTipWidth, ToolTipHeight);
				tipWin.GradientColor = ToolTipGradientColor;
				tipWin.BorderColor = ToolTipBorderColor;
				tipWin.TextColor = ToolTipTextColor;
				tipWin.BorderWidth = ToolTipBorderWidth;
				tipWin.RoundRadius = ToolTipRoundRadius;
				tipWin.Angle = ToolTipGradientAngle;
				tipWin.GradColorDiff = ToolTipGradColorDiff;
				tipWin.WinOpacity = ToolTipOpacity;

				if (sender == picSlider) tipWin.SetText(this._value.ToString()+this._ttipSufix);
				else if (sender == picSliderB) tipWin.SetText(this._valueB.ToString()+this._ttipSufix);
				else if (sender == picSliderC) tipWin.SetText(this._valueC.ToString()+this._ttipSufix);
				
				tipWin.Show();
				touchDownYPosition = System.Windows.Forms.Cursor.Position.Y;
				// X follows the cursor, shifted by ToolTipOffsetX less half of ToolTipHeight. Y is
				// the press row plus ToolTipOffsetY.
				tipWin.Location = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X - (ToolTipHeight/2) + ToolTipOffsetX, touchDownYPosition+ToolTipOffsetY);
			}
			// e.X and e.Y are relative to the pressed marker.
			_startDragPoint = new Point(e.X, e.Y);
		}

		private void picSlider_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!_dragModeEnabled) return;

			// e.X is relative to the marker, and the marker then moves by the same delta, so the
			// press point stays under the cursor and _startDragPoint never needs updating.
			// Pressing at x 4 and moving to x 9 gives delta 5; after the shift, the cursor is back
			// at x 4 in marker coordinates.
			int deltaX = e.X-_startDragPoint.X;
			// A zero delta returns early, so purely vertical movement moves nothing and raises no
			// ValueChanging.
			if (deltaX == 0) return;

			MoveSlider(deltaX);
			if (TooltipVisible && tipWin != null) 
			{
				tipWin.Location = new System.Drawing.Point( System.Windows.Forms.Cursor.Position.X-(ToolTipHeight/2)+ToolTipOffsetX, touchDownYPosition+ToolTipOffsetY);
				// The text uses the value just recomputed by MoveSlider(int), so the tooltip and
				// ValueChanging report the same number.
				tipWin.SetText(this._value.ToString()+this._ttipSufix);
			}
		}

		private void picSliderB_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!_dragModeEnabled) return;

			int deltaX = e.X-_startDragPoint.X;
			if (deltaX == 0) return;

			// Same drag step as marker A, moving marker B and recomputing _valueB.
			MoveSliderB(deltaX);
			if (TooltipVisible && tipWin != null)  {
				// For B and C the tooltip's vertical position is this control's top on the screen,
				// not the stored press Y. This requires Parent to be non-null during a drag.
				tipWin.Location = new System.Drawing.Point( System.Windows.Forms.Cursor.Position.X-(ToolTipHeight/2)+ToolTipOffsetX, this.Parent.PointToScreen(this.Location).Y + ToolTipOffsetY);
				tipWin.SetText(this._valueB.ToString()+this._ttipSufix);
			}
		}

		private void picSliderC_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!_dragModeEnabled) return;

			int deltaX = e.X-_startDragPoint.X;
			if (deltaX == 0) return;

			// Same drag step as marker A, moving marker C and recomputing _valueC.
			MoveSliderC(deltaX);

			if (TooltipVisible && tipWin != null) 
			{
				tipWin.Location = new System.Drawing.Point( System.Windows.Forms.Cursor.Position.X-(ToolTipHeight/2)+ToolTipOffsetX, this.Parent.PointToScreen(this.Location).Y + ToolTipOffsetY);
				tipWin.SetText(this._valueC.ToString()+this._ttipSufix);
			}
		}

		private void picSlider_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Shared by all three markers; it ends drag mode for whichever marker was pressed.
			_dragModeEnabled = false;
			this.Cursor = System.Windows.Forms.Cursors.Default;
			if (TooltipVisible && tipWin != null)  
			{
				tipWin.Close();
				tipWin = null;
			}
			// ValueChanged is raised on every release, even when the marker did not move.
			if (ValueChanged != null) ValueChanged(this, new System.EventArgs()); 
		}

		private void picSlider_MouseEnter(object sender, System.EventArgs e)
		{
			// These two handlers are wired to all three markers.
			this.Cursor = System.Windows.Forms.Cursors.Hand;
		}

		private void picSlider_MouseLeave(object sender, System.EventArgs e)
		{
			// Leaving a marker during a drag resets the cursor, but drag mode stays on until
			// MouseUp.
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		#endregion
	
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColorSliderCtl));
			this.picSlider = new System.Windows.Forms.PictureBox();
			this.picSliderB = new System.Windows.Forms.PictureBox();
			this.picSliderC = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picSlider
			// 
			this.picSlider.BackColor = System.Drawing.Color.Transparent;
			this.picSlider.Image = ((System.Drawing.Image)(resources.GetObject("picSlider.Image")));
			this.picSlider.Location = new System.Drawing.Point(7, 6);
			this.picSlider.Name = "picSlider";
			this.picSlider.Size = new System.Drawing.Size(10, 16);
			this.picSlider.TabIndex = 1;
			this.picSlider.TabStop = false;
			this.picSlider.MouseEnter += new System.EventHandler(this.picSlider_MouseEnter);
			this.picSlider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseUp);
			this.picSlider.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseMove);
			this.picSlider.MouseLeave += new System.EventHandler(this.picSlider_MouseLeave);
			this.picSlider.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseDown);
			// 
			// picSliderB
			// 
			this.picSliderB.BackColor = System.Drawing.Color.Transparent;
			this.picSliderB.Image = ((System.Drawing.Image)(resources.GetObject("picSliderB.Image")));
			this.picSliderB.Location = new System.Drawing.Point(68, 6);
			this.picSliderB.Name = "picSliderB";
			this.picSliderB.Size = new System.Drawing.Size(10, 16);
			this.picSliderB.TabIndex = 2;
			this.picSliderB.TabStop = false;
			this.picSliderB.MouseEnter += new System.EventHandler(this.picSlider_MouseEnter);
			this.picSliderB.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseUp);
			this.picSliderB.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picSliderB_MouseMove);
			this.picSliderB.MouseLeave += new System.EventHandler(this.picSlider_MouseLeave);
			this.picSliderB.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseDown);
			// 
			// picSliderC
			// 
			this.picSliderC.BackColor = System.Drawing.Color.Transparent;
			this.picSliderC.Image = ((System.Drawing.Image)(resources.GetObject("picSliderC.Image")));
			this.picSliderC.Location = new System.Drawing.Point(125, 6);
			this.picSliderC.Name = "picSliderC";
			this.picSliderC.Size = new System.Drawing.Size(10, 16);
			this.picSliderC.TabIndex = 3;
			this.picSliderC.TabStop = false;
			this.picSliderC.MouseEnter += new System.EventHandler(this.picSlider_MouseEnter);
			this.picSliderC.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseUp);
			this.picSliderC.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picSliderC_MouseMove);
			this.picSliderC.MouseLeave += new System.EventHandler(this.picSlider_MouseLeave);
			this.picSliderC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseDown);
			// 
			// ColorSliderCtl
			// 
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add(this.picSliderC);
			this.Controls.Add(this.picSliderB);
			this.Controls.Add(this.picSlider);
			this.Name = "ColorSliderCtl";
			this.Size = new System.Drawing.Size(260, 39);
			this.ResumeLayout(false);

		}
		#endregion

		private void ColorSliderCtl_Resize(object sender, EventArgs e)
		{
			// gradWidth is not recomputed here, so these positions use the last painted width
			// until the next OnPaint re-places the markers.
			this.picSlider.Top = this.sliderOffsetFromTop;
			this.picSliderB.Top = this.sliderOffsetFromTop;
			this.picSliderC.Top = this.sliderOffsetFromTop;
			MoveSlider();
			MoveSliderB();
			MoveSliderC();
		}

		private void ColorSliderCtl_HandleCreated(object sender, System.EventArgs e)
		{
			// Repeats the placement once the window handle exists, using the current gradWidth.
			this.picSlider.Top = this.sliderOffsetFromTop;
			this.picSliderB.Top = this.sliderOffsetFromTop;
			this.picSliderC.Top = this.sliderOffsetFromTop;
			MoveSlider();
			MoveSliderB();
			MoveSliderC();
		}
	}
}
