/*
 * Draws three stacked histogram panels, one per colour channel, from the int arrays held in a
 * HistValues object. Each panel gets a frame of light and dark lines, then one vertical line per
 * bin, scaled so the largest bin of that channel fills the panel height. Pen colours, margins and
 * the gap between panels are designer properties, and each setter triggers a repaint. HistValues
 * carries the per-channel arrays and can write itself to, and read itself back from, one fixed XML
 * file in the temp folder; any I/O or serializer error is swallowed.
 */
#region Using Directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Drawing.Drawing2D;
#endregion

namespace GUIControls
{
    public class HistogramCtl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Colours backing the designer properties. The pens below are built from them, so a colour
        /// change only shows once its pen is rebuilt, which the setters do.
        /// </summary>
        private System.Drawing.Color darkPen = Color.Black;
        private System.Drawing.Color lightPen = Color.WhiteSmoke;
        private System.Drawing.Color graphPen = Color.DimGray;
        private System.Drawing.Pen linePenDark = new Pen(Color.Black, 0.5f);
        private System.Drawing.Pen linePenLight = new Pen(Color.WhiteSmoke, 0.5f);
        private System.Drawing.Pen linePenGraph = new Pen(Color.DimGray, 0.5f);

        /// <summary>
        /// Margins in pixels. xOffset is used on both the left and the right, and yOffset only
        /// above the first panel.
        /// </summary>
        private int xOffset = 5;
        private int yOffset = 5;
        /// <summary>
        /// Vertical space left below each panel; OnPaint draws nothing in it.
        /// </summary>
        private int yGradBarHeight = 18;

        /// <summary>
        /// Starts as a HistValues whose arrays are all null, so only the frames are painted until
        /// HistogramValue is set.
        /// </summary>
        HistValues HISTOGRAM = null;
        private System.ComponentModel.Container components = null;

        public HistogramCtl()
        {
            InitializeComponent();
            // SupportsTransparentBackColor must be on before OnPaint sets BackColor to
            // Transparent, or the BackColor setter throws an ArgumentException.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            HISTOGRAM = new HistValues();
        }
        /// <summary>
        /// Write-only property. It calls Invalidate, so the new values show at once.
        /// </summary>
        public HistValues HistogramValue
        {
            set { HISTOGRAM = value; Invalidate(); }
        }

        #region Properties
        [Category("Appearance"), Bindable(true), DefaultValue(typeof(Color), "System.Drawing.Color.Black"), Description("Dark line pen")]
        public Color DarkPen
        {
            get { return darkPen;}
            set { darkPen = value;
                // The pen is rebuilt on each set, and the previous Pen is disposed.
                linePenDark.Dispose();
                linePenDark = new Pen(darkPen, 0.5f);
                Invalidate();
            }
        }
        [Category("Appearance"), Bindable(true), DefaultValue(typeof(Color), "System.Drawing.Color.WhiteSmoke"), Description("Light line pen")]
        public Color LightPen
        {
            get { return lightPen;}
            set { lightPen = value;
                linePenLight.Dispose();
                linePenLight = new Pen(lightPen, 0.5f);
                Invalidate();
            }
        }
        [Category("Appearance"), Bindable(true), DefaultValue(typeof(Color), "System.Drawing.Color.DimGray"), Description("Graph pen")]
        public Color GraphPen
        {
            get { return graphPen;}
            set { graphPen = value;
                linePenGraph.Dispose();
                linePenGraph = new Pen(graphPen, 0.5f);
                Invalidate();
            }
        }
        /// <summary>
        /// Not validated. Three bars are subtracted from the height before it is split into panels,
        /// so a larger value shrinks every panel.
        /// </summary>
        [Category("Appearance"), Bindable(true), DefaultValue(18), Description("Gradient bar height")]
        public int GradientBarHeight
        {
            get { return yGradBarHeight;}
            set { yGradBarHeight = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The drawable width of every panel is Width minus twice this value.
        /// </summary>
        [Category("Appearance"), Bindable(true), DefaultValue(5), Description("Histogram graps X offset")]
        public int XOffset
        {
            get { return xOffset;}
            set { xOffset = value;
                Invalidate();
            }
        }

        [Category("Appearance"), Bindable(true), DefaultValue(5), Description("Histogram graps Y offset")]
        public int YOffset
        {
            get { return yOffset;}
            set { yOffset = value;
                Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// The control owns the three pens and releases them here, together with the designer
        /// components.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
                linePenDark.Dispose();
                linePenLight.Dispose();
                linePenGraph.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// With the default size of 344 by 195, both offsets at 5 and a bar height of 18,
        /// actualWidth is 334, pixelWidthFactor is about 1.305, and pixelHeight is (195 - 5 - 54) /
        /// 3 = 45. The panels then start at y = 5, 68 and 131.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            ExtendedGraphics graph = new ExtendedGraphics(e.Graphics);

            // AntiAlias is used for the frame lines; the bars further down switch to HighSpeed.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            this.BackColor = Color.Transparent;
            base.OnPaint(e);
            int width = this.ClientRectangle.Width;
            int height = this.ClientRectangle.Height;
            int actualWidth = width - 2 * xOffset;
            float pixelWidthFactor = actualWidth / 256.0f;
            // Integer division, so leftover pixels are dropped: 136 / 3 gives 45, not 45.33.
            int pixelHeight = (height - yOffset - 3*yGradBarHeight)/3;
            float pixelHeightFactor = pixelHeight / 256.0f;
            
            // For each panel, a light line runs down the left edge and along the bottom, and a
            // dark line runs one pixel left of it and one pixel above it. starty then moves on by
            // one panel plus one gap.
            int starty = yOffset;
            for(int cc=0;cc<3;cc++)
            { 
                e.Graphics.DrawLine(linePenLight, xOffset, starty, xOffset, starty + pixelHeight);
                e.Graphics.DrawLine(linePenDark, xOffset-1, starty-1, xOffset-1, starty + pixelHeight-1);
                e.Graphics.DrawLine(linePenLight, xOffset, starty + pixelHeight, width- xOffset, starty + pixelHeight);
                e.Graphics.DrawLine(linePenDark, xOffset, starty + pixelHeight-1, width- xOffset, starty + pixelHeight-1);
                starty += pixelHeight + yGradBarHeight;
            }            

            // Paint values
            e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
            // Reset to the first panel so the bars line up with the frames drawn above.
            starty = yOffset;

            // RED
            if(HISTOGRAM.redHhistogramValues!=null)
            {
                // The maximum is a float, so the division below is floating point rather than
                // integer. It starts at 1, so a channel with no value above 0 draws no bars.
                float maximumValue=1;
                // Finds the channel's largest bin. The factor is computed once, after this loop
                // ends.
                foreach(int item in HISTOGRAM.redHhistogramValues)
                    if(item > maximumValue)
                        maximumValue=item;

                        // Scales the tallest bin to exactly pixelHeight. Each channel is
                        // normalised on its own, so heights cannot be compared across channels.
                        pixelHeightFactor = pixelHeight / maximumValue;
                        
                // The x position is kept as a float and truncated at each step, so rounding does
                // not build up over the bins. With a factor of 1.305, bars fall at x = 5, 6, 7, 8,
                // 10 and so on.
                float pixelWidthFloat = xOffset;
                int pixelWidthInt = xOffset;
                foreach(int item in HISTOGRAM.redHhistogramValues)
                {
                    // Truncated to whole pixels. For example, with a maximum of 1000 and
                    // pixelHeight 45 the factor is 0.045, so a bin of 500 draws 22 pixels.
                    int pixelHeightForValue = (int)( item * pixelHeightFactor );
                    // Bars start two pixels above the panel's bottom line, so they clear both
                    // frame lines. The tallest bar ends two pixels above the panel top.
                    e.Graphics.DrawLine(linePenGraph, pixelWidthInt, starty + pixelHeight -2, pixelWidthInt, starty + pixelHeight -2 - pixelHeightForValue);
                    pixelWidthFloat += pixelWidthFactor;
                    pixelWidthInt = (int)pixelWidthFloat;
                }
            }
            // Advances even when the red array is null, so green and blue stay in their own
            // panels.
            starty += pixelHeight + yGradBarHeight;
            // GREEN
            if(HISTOGRAM.greenHhistogramValues!=null)
            {
                // Same maximum search and bar drawing as red, one panel lower.
                float maximumValue=1;
                foreach(int item in HISTOGRAM.greenHhistogramValues)
                    if(item > maximumValue)
                        maximumValue=item;

                        // Same per-channel normalisation as red.
                        pixelHeightFactor = pixelHeight / maximumValue;

                float pixelWidthFloat = xOffset;
                int pixelWidthInt = xOffset;
                foreach(int item in HISTOGRAM.greenHhistogramValues)
                {
                    int pixelHeightForValue = (int)( item * pixelHeightFactor );
                    e.Graphics.DrawLine(linePenGraph, pixelWidthInt, starty + pixelHeight -2, pixelWidthInt, starty + pixelHeight -2 - pixelHeightForValue);
                    pixelWidthFloat += pixelWidthFactor;
                    pixelWidthInt = (int)pixelWidthFloat;
                }
            }
            starty += pixelHeight + yGradBarHeight;

            // BLUE
            if(HISTOGRAM.blueHhistogramValues!=null)
            {
                // Same maximum search and bar drawing as red, in the third panel.
                float maximumValue=1;
                foreach(int item in HISTOGRAM.blueHhistogramValues)
                    if(item > maximumValue)
                        maximumValue=item;

                        // Same per-channel normalisation as red.
                        pixelHeightFactor = pixelHeight / maximumValue;
                        
                float pixelWidthFloat = xOffset;
                int pixelWidthInt = xOffset;
                foreach(int item in HISTOGRAM.blueHhistogramValues)
                {
                    int pixelHeightForValue = (int)( item * pixelHeightFactor );
                    e.Graphics.DrawLine(linePenGraph, pixelWidthInt, starty + pixelHeight -2, pixelWidthInt, starty + pixelHeight -2 - pixelHeightForValue);
                    pixelWidthFloat += pixelWidthFactor;
                    pixelWidthInt = (int)pixelWidthFloat;
                }
            }
            starty += pixelHeight + yGradBarHeight;
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "HistogramCtl";
            this.Size = new System.Drawing.Size(344, 195);

        }
        #endregion
    }

    /// <summary>
    /// Public array fields are what XmlSerializer writes and reads. A channel that was never set
    /// stays null.
    /// </summary>
    [Serializable]
    public class HistValues
    {
        public int[] redHhistogramValues;
        public int[] blueHhistogramValues;
        public int[] greenHhistogramValues;
        public int[] combinedHhistogramValues;

        /// <summary>
        /// Any exception from opening the file or serializing is caught and ignored. The finally
        /// block still closes the writer whenever it was opened.
        /// </summary>
        public void WriteIt()
        {
            TextWriter writer = null;
            try
            {
                // A fixed file in the user's temp folder. Each call overwrites the previous file.
                writer = new StreamWriter(Path.Combine(Path.GetTempPath(), "test.xml"));
                XmlSerializer serializer = new XmlSerializer(typeof(HistValues));
                serializer.Serialize(writer, this);
            }
            catch
            {
            }
            finally
            {
                if(writer != null)
                    writer.Close();
            }
        }
        /// <summary>
        /// Reads the file that WriteIt writes. It returns null on any failure, including a missing
        /// file or malformed XML.
        /// </summary>
        public static HistValues Deserialize()
        {
           TextReader reader = null;
            try
            {
                reader = new StreamReader(Path.Combine(Path.GetTempPath(), "test.xml"));
                XmlSerializer serializer = new XmlSerializer(typeof(HistValues));
                return (HistValues)serializer.Deserialize(reader);
                
            }
            catch
            {
            }
            finally
            {
                if(reader != null)
                    reader.Close();
            }
            return null;
        }
    }
}
