using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace GUIControls.Tests
{
    public class DrawingTests
    {
        static int[] HighIn(int from, int to)
        {
            int[] values = new int[256];
            for (int i = 0; i < 256; i++) values[i] = (i >= from && i < to) ? 1000 : 10;
            return values;
        }

        static bool BarAt(Bitmap bitmap, int fromBin, int toBin, int y)
        {
            for (int x = 5 + fromBin * 334 / 256; x < 5 + toBin * 334 / 256; x++)
                if (bitmap.GetPixel(x, y).ToArgb() == Color.DimGray.ToArgb()) return true;
            return false;
        }

        [Fact]
        public void HistogramDrawsHighBarsWhereEachChannelIsHigh()
        {
            HistValues values = new HistValues();
            values.redHhistogramValues = HighIn(0, 64);
            values.greenHhistogramValues = HighIn(96, 160);
            values.blueHhistogramValues = HighIn(192, 256);
            HistogramCtl histogram = new HistogramCtl();
            histogram.HistogramValue = values;
            Bitmap bitmap = new Bitmap(344, 195);
            histogram.DrawToBitmap(bitmap, new Rectangle(0, 0, 344, 195));

            // Graphs 45 px tall with baselines at 48, 111 and 174; look 20 px above each.
            int[][] high = { new[] { 0, 64 }, new[] { 96, 160 }, new[] { 192, 256 } };
            int[] rows = { 28, 91, 154 };
            for (int graph = 0; graph < 3; graph++)
                for (int part = 0; part < 3; part++)
                    Assert.Equal(part == graph, BarAt(bitmap, high[part][0], high[part][1], rows[graph]));

            values.redHhistogramValues = new int[256];
            bitmap = new Bitmap(344, 195);
            histogram.DrawToBitmap(bitmap, new Rectangle(0, 0, 344, 195));
            Assert.False(BarAt(bitmap, 0, 256, 28));
            Assert.True(BarAt(bitmap, 96, 160, 91));
        }

        [Fact]
        public void ShownControlsRepaintWhenTheRangeOrTheHistogramChanges()
        {
            VerticalSliderCtl slider = new VerticalSliderCtl();
            HistogramCtl histogram = new HistogramCtl();
            Form form = new Form();
            form.Controls.Add(slider);
            form.Controls.Add(histogram);
            form.Show();
            int invalidated = 0;
            slider.Invalidated += delegate { invalidated++; };
            histogram.Invalidated += delegate { invalidated++; };

            slider.Minimum = 20;
            Assert.Equal(1, invalidated);
            slider.Minimum = 0;
            slider.Maximum = 10;
            Assert.Equal(3, invalidated);
            histogram.HistogramValue = new HistValues();
            Assert.Equal(4, invalidated);
            form.Close();
        }

        [Fact]
        public void VerticalTicksDrawForAWideRangeAndForOneNarrowerThanTheirFrequency()
        {
            VerticalSliderCtl slider = new VerticalSliderCtl();
            slider.Maximum = 1000;
            slider.TickFrequency = 1;
            Bitmap bitmap = new Bitmap(40, 224);
            Assert.True(Task.Run(() => slider.DrawToBitmap(bitmap, new Rectangle(0, 0, 40, 224))).Wait(5000));

            slider.Maximum = 5;
            slider.TickFrequency = 10;
            bitmap = new Bitmap(40, 224);
            slider.DrawToBitmap(bitmap, new Rectangle(0, 0, 40, 224));
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(34, 216).ToArgb());
        }

        [Fact]
        public void HistValuesWrittenAreReadBackAndAMissingFileReadsAsNull()
        {
            string file = Path.Combine(Path.GetTempPath(), "test.xml");
            File.Delete(file);
            Assert.Null(HistValues.Deserialize());

            HistValues values = new HistValues();
            values.redHhistogramValues = HighIn(0, 64);
            values.greenHhistogramValues = HighIn(96, 160);
            values.blueHhistogramValues = new int[] { 3, 2, 1 };
            // Run from a folder that cannot be written.
            string folder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory("/proc");
            values.WriteIt();
            HistValues back = HistValues.Deserialize();
            Directory.SetCurrentDirectory(folder);
            File.Delete(file);

            Assert.Equal(values.redHhistogramValues, back.redHhistogramValues);
            Assert.Equal(values.greenHhistogramValues, back.greenHhistogramValues);
            Assert.Equal(values.blueHhistogramValues, back.blueHhistogramValues);
            Assert.Null(back.combinedHhistogramValues);
        }

        [Fact]
        public void ToolTipWinShowsItsTextAcrossItsWidth()
        {
            ToolTipWin tip = new ToolTipWin(55, 16);
            tip.Show();
            tip.SetText("123");
            Control label = tip.Controls[0];
            Assert.Equal(55, label.Width);
            Assert.Equal("123", label.Text);

            tip.GradientColor = Color.FromArgb(100, 100, 100);
            Bitmap bitmap = new Bitmap(55, 16);
            tip.DrawToBitmap(bitmap, new Rectangle(0, 0, 55, 16));
            Assert.NotEqual(bitmap.GetPixel(10, 8), bitmap.GetPixel(45, 8));
            tip.Close();
        }

        [Fact]
        public void RoundedShapesCutTheirCornersAndRadiusZeroKeepsThem()
        {
            GraphicsPath rounded = new ExtendedGraphics(null).GetRoundedRect(new RectangleF(0, 0, 55, 16), 7);
            Assert.Equal(new Rectangle(0, 0, 55, 16), Rectangle.Round(rounded.GetBounds()));
            Assert.False(rounded.IsVisible(1, 1));
            Assert.True(rounded.IsVisible(27, 1));

            Bitmap bitmap = new Bitmap(20, 10);
            Graphics graphics = Graphics.FromImage(bitmap);
            new ExtendedGraphics(graphics).FillRoundRectangle(Brushes.Black, 0, 0, 10, 10, 0);
            new ExtendedGraphics(graphics).DrawRoundRectangle(Pens.Black, 10, 0, 9, 9, 0);
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(10, 0).ToArgb());
            Assert.Equal(0, bitmap.GetPixel(15, 5).A);
        }
    }
}
