using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace GUIControls.Tests
{
    public class SliderTests
    {
        static T Hosted<T>(T control) where T : Control
        {
            Form form = new Form();
            form.Controls.Add(control);
            return control;
        }

        static List<string> Events(ColorSliderCtl slider)
        {
            List<string> log = new List<string>();
            slider.ValueChanging += delegate { log.Add("changing " + slider.Value + " " + slider.ValueC); };
            slider.ValueChanged += delegate { log.Add("changed " + slider.Value + " " + slider.ValueC); };
            return log;
        }

        [Fact]
        public void DraggingColorMarkersChangesTheirValuesAndRaisesTheEvents()
        {
            ColorSliderCtl slider = Hosted(new ColorSliderCtl());
            List<string> log = Events(slider);

            Mouse.Drag(slider.Controls["picSlider"], 50, 0);
            Mouse.Drag(slider.Controls["picSliderC"], 100, 0);

            Assert.Equal(new[] { "changing 51 0", "changed 51 0", "changing 51 102", "changed 51 102" }, log);
        }

        [Fact]
        public void DraggingTheVerticalHandleChangesValueAndRaisesTheEvents()
        {
            VerticalSliderCtl slider = Hosted(new VerticalSliderCtl());
            List<string> log = new List<string>();
            slider.ValueChanging += delegate { log.Add("changing " + slider.Value); };
            slider.ValueChanged += delegate { log.Add("changed " + slider.Value); };

            Mouse.Drag(slider.Controls["picSlider"], 0, -104);

            Assert.Equal(new[] { "changing 50", "changed 50" }, log);
        }

        [Fact]
        public void ColorValuesPlaceMarkersWhereADragReadsThemBack()
        {
            ColorSliderCtl slider = Hosted(new ColorSliderCtl());
            slider.Minimum = 10;
            slider.Maximum = 110;
            slider.Value = 60;
            slider.ValueB = 35;

            Assert.Equal(125, slider.Controls["picSlider"].Left);
            Mouse.Drag(slider.Controls["picSlider"], 1, 0, -1, 0);
            Mouse.Drag(slider.Controls["picSliderB"], 1, 0, -1, 0);
            Assert.Equal(60, slider.Value);
            Assert.Equal(35, slider.ValueB);

            slider.Minimum = -50;
            slider.Maximum = 50;
            slider.Value = 0;
            Assert.Equal(125, slider.Controls["picSlider"].Left);
            Mouse.Drag(slider.Controls["picSlider"], 1, 0, -1, 0);
            Assert.Equal(0, slider.Value);
        }

        [Fact]
        public void VerticalValuePlacesTheHandleWhereADragReadsItBack()
        {
            VerticalSliderCtl slider = Hosted(new VerticalSliderCtl());
            slider.Top = 10;
            Control handle = slider.Controls["picSlider"];
            Assert.Equal(224 - 16, handle.Top);

            slider.Value = 50;
            Assert.Equal(104, handle.Top);
            Mouse.Drag(handle, 0, 1, 0, -1);
            Assert.Equal(50, slider.Value);

            slider.Minimum = 10;
            slider.Maximum = 110;
            slider.Value = 60;
            Assert.Equal(104, handle.Top);
            Mouse.Drag(handle, 0, 1, 0, -1);
            Assert.Equal(60, slider.Value);

            slider.Minimum = -100;
            slider.Maximum = -10;
            slider.Value = -55;
            Assert.Equal(104, handle.Top);
            Mouse.Drag(handle, 0, 1, 0, -1);
            Assert.Equal(-55, slider.Value);

            slider.Height = 324;
            Assert.Equal(154, handle.Top);
            Mouse.Drag(handle, 0, 1, 0, -1);
            Assert.Equal(-55, slider.Value);
        }

        [Fact]
        public void ADragPastEitherEndStopsAtMinimumOrMaximum()
        {
            ColorSliderCtl color = Hosted(new ColorSliderCtl());
            color.Minimum = -50;
            Mouse.Drag(color.Controls["picSlider"], 500, 0);
            Assert.Equal(255, color.Value);
            Mouse.Drag(color.Controls["picSlider"], -500, 0);
            Assert.Equal(-50, color.Value);

            VerticalSliderCtl vertical = Hosted(new VerticalSliderCtl());
            vertical.Minimum = 10;
            vertical.Maximum = 110;
            Mouse.Drag(vertical.Controls["picSlider"], 0, -500);
            Assert.Equal(110, vertical.Value);
            Mouse.Drag(vertical.Controls["picSlider"], 0, 500);
            Assert.Equal(10, vertical.Value);

            vertical.Minimum = -100;
            vertical.Maximum = -10;
            Mouse.Drag(vertical.Controls["picSlider"], 0, -500);
            Assert.Equal(-10, vertical.Value);
            Mouse.Drag(vertical.Controls["picSlider"], 0, 500);
            Assert.Equal(-100, vertical.Value);
        }

        [Fact]
        public void ValuesOutOfRangeAreRefusedWithAMessageExceptZeroForColor()
        {
            VerticalSliderCtl vertical = new VerticalSliderCtl();
            Assert.Equal(1, Mouse.ClosingMessageBoxes(() => vertical.Value = 150));
            Assert.Equal(0, vertical.Value);

            ColorSliderCtl color = new ColorSliderCtl();
            color.Minimum = 10;
            Assert.Equal(1, Mouse.ClosingMessageBoxes(() => color.ValueB = 300));
            Assert.Equal(0, Mouse.ClosingMessageBoxes(() => color.Value = 0));
            Assert.Equal(10, color.Value);
            Assert.Equal(0, color.ValueB);
        }

        [Fact]
        public void GradientDifferencesAreClampedSoNoChannelPasses255()
        {
            VerticalSliderCtl vertical = new VerticalSliderCtl();
            vertical.GradientColor = System.Drawing.Color.FromArgb(220, 10, 10);
            Assert.Equal(35, vertical.GradColorDiff);
            vertical.GradientColor = System.Drawing.Color.Black;
            Assert.Equal(35, vertical.GradColorDiff);
            vertical.GradientColor = System.Drawing.Color.FromArgb(250, 250, 250);
            vertical.DrawToBitmap(new System.Drawing.Bitmap(40, 224), new System.Drawing.Rectangle(0, 0, 40, 224));
            Assert.Equal(5, vertical.GradColorDiff);

            ColorSliderCtl color = new ColorSliderCtl();
            color.ToolTipGradColorDiff = 32;
            Assert.Equal(0, color.ToolTipGradColorDiff);
            vertical.ToolTipGradientColor = System.Drawing.Color.FromArgb(240, 0, 0);
            Assert.Equal(15, vertical.ToolTipGradColorDiff);
        }
    }
}
