using System;
using System.Drawing;
using System.Windows.Forms;
using GUIControls;

namespace Example
{
    /// <summary>
    /// One form with the three controls. The sliders print their values when a drag ends; the
    /// histogram shows the file that HistValues.WriteIt wrote, when there is one.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            ColorSliderCtl colorSlider = new ColorSliderCtl();
            colorSlider.Location = new Point(10, 10);
            colorSlider.Minimum = 10;
            colorSlider.Maximum = 110;
            colorSlider.Value = 60;
            colorSlider.ValueB = 35;
            colorSlider.ValueC = 85;
            colorSlider.TooltipSuffix = "%";
            colorSlider.ValueChanged += delegate
            {
                Console.WriteLine("A " + colorSlider.Value + " B " + colorSlider.ValueB + " C " + colorSlider.ValueC);
            };

            VerticalSliderCtl verticalSlider = new VerticalSliderCtl();
            verticalSlider.Location = new Point(370, 10);
            verticalSlider.Size = new Size(40, 260);
            verticalSlider.Value = 50;
            verticalSlider.ValueChanged += delegate
            {
                Console.WriteLine("Vertical " + verticalSlider.Value);
            };

            HistogramCtl histogram = new HistogramCtl();
            histogram.Location = new Point(10, 60);
            HistValues values = HistValues.Deserialize();
            if (values != null) histogram.HistogramValue = values;

            Form form = new Form();
            form.Text = "GUIControls";
            form.ClientSize = new Size(420, 280);
            form.Controls.Add(colorSlider);
            form.Controls.Add(verticalSlider);
            form.Controls.Add(histogram);
            Application.Run(form);
        }
    }
}
