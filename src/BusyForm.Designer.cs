namespace DradaLor
{
    partial class BusyForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BusyForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel = new System.Windows.Forms.Panel();
            this.busyPictureBox = new System.Windows.Forms.PictureBox();
            this.busyLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.busyPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.BackColor = System.Drawing.Color.White;
            this.panel.Controls.Add(this.busyPictureBox);
            this.panel.Controls.Add(this.busyLabel);
            this.panel.Name = "panel";
            // 
            // busyPictureBox
            // 
            resources.ApplyResources(this.busyPictureBox, "busyPictureBox");
            this.busyPictureBox.BackColor = System.Drawing.Color.White;
            this.busyPictureBox.Image = global::DradaLor.Properties.Resources.preloader_stripes;
            this.busyPictureBox.Name = "busyPictureBox";
            this.busyPictureBox.TabStop = false;
            // 
            // busyLabel
            // 
            resources.ApplyResources(this.busyLabel, "busyLabel");
            this.busyLabel.BackColor = System.Drawing.Color.White;
            this.busyLabel.Name = "busyLabel";
            // 
            // BusyForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "BusyForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.busyPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.PictureBox busyPictureBox;
        private System.Windows.Forms.Label busyLabel;
    }
}
