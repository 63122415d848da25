using System;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace GUIControls
{
   partial class VerticalSliderCtl
   {
      private System.ComponentModel.IContainer components = null;
      private PictureBox picSlider;
      private PictureBox lineImage;

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      private void InitializeComponent()
      {
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VerticalSliderCtl));
         this.picSlider = new System.Windows.Forms.PictureBox();
         this.lineImage = new System.Windows.Forms.PictureBox();
         this.SuspendLayout();
         // 
         // picSlider
         // 
         this.picSlider.Anchor = System.Windows.Forms.AnchorStyles.Left;
         this.picSlider.BackColor = System.Drawing.Color.Transparent;
         this.picSlider.Image = ((System.Drawing.Image)(resources.GetObject("picSlider.Image")));
         this.picSlider.Location = new System.Drawing.Point(10, 124);
         this.picSlider.Name = "picSlider";
         this.picSlider.Size = new System.Drawing.Size(18, 16);
         this.picSlider.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
         this.picSlider.TabIndex = 0;
         this.picSlider.TabStop = false;
         this.picSlider.MouseEnter += new System.EventHandler(this.picSlider_MouseEnter);
         this.picSlider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseUp);
         this.picSlider.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseMove);
         this.picSlider.MouseLeave += new System.EventHandler(this.picSlider_MouseLeave);
         this.picSlider.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSlider_MouseDown);
         // 
         // lineImage
         // 
         this.lineImage.Anchor = System.Windows.Forms.AnchorStyles.Left;
         this.lineImage.BackColor = System.Drawing.Color.Transparent;
         this.lineImage.Image = ((System.Drawing.Image)(resources.GetObject("lineImage.Image")));
         this.lineImage.Location = new System.Drawing.Point(16, 16);
         this.lineImage.Name = "lineImage";
         this.lineImage.Size = new System.Drawing.Size(8, 192);
         this.lineImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
         this.lineImage.TabIndex = 1;
         this.lineImage.TabStop = false;
         this.lineImage.Visible = false;
         // 
         // VerticalSliderCtl
         // 
         this.Controls.Add(this.picSlider);
         this.Controls.Add(this.lineImage);
         this.Name = "VerticalSliderCtl";
         this.Size = new System.Drawing.Size(40, 224);
         this.ResumeLayout(false);

      }
   }
}
