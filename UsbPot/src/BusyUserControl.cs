/*
 * Builds a fixed 600 by 340 white panel with an 88 by 88 image above a "Please wait..." label in
 * Consolas. The constructor lays out these child controls, and Dispose releases the designer
 * component container before the base control.
 */
namespace UsbPot
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
	
    public class BusyUserControl : UserControl
    {
        public BusyUserControl()
        {
            InitializeComponent();
        }

        private Label label1;
        private PictureBox pictureBox1;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Consolas", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(240, 257);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please wait...";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::UsbPot.Properties.Resources.eclectric_88;
            this.pictureBox1.Location = new System.Drawing.Point(256, 126);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(88, 88);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // BusyUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Name = "BusyUserControl";
            this.Size = new System.Drawing.Size(600, 340);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
