namespace BRIVIRIO.EDIDView
{
    partial class BitRatePanel
    {
        private System.ComponentModel.IContainer components = null;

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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chk24bit = new System.Windows.Forms.CheckBox();
            this.chk20bit = new System.Windows.Forms.CheckBox();
            this.chk16bit = new System.Windows.Forms.CheckBox();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chk24bit);
            this.groupBox2.Controls.Add(this.chk20bit);
            this.groupBox2.Controls.Add(this.chk16bit);
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(0);
            this.groupBox2.Size = new System.Drawing.Size(189, 63);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Bit Rates";
            // 
            // chk24bit
            // 
            this.chk24bit.AutoSize = true;
            this.chk24bit.Location = new System.Drawing.Point(124, 29);
            this.chk24bit.Margin = new System.Windows.Forms.Padding(4);
            this.chk24bit.Name = "chk24bit";
            this.chk24bit.Size = new System.Drawing.Size(52, 19);
            this.chk24bit.TabIndex = 2;
            this.chk24bit.Text = "24bit";
            this.chk24bit.UseVisualStyleBackColor = true;
            // 
            // chk20bit
            // 
            this.chk20bit.AutoSize = true;
            this.chk20bit.Location = new System.Drawing.Point(64, 29);
            this.chk20bit.Margin = new System.Windows.Forms.Padding(4);
            this.chk20bit.Name = "chk20bit";
            this.chk20bit.Size = new System.Drawing.Size(52, 19);
            this.chk20bit.TabIndex = 1;
            this.chk20bit.Text = "20bit";
            this.chk20bit.UseVisualStyleBackColor = true;
            // 
            // chk16bit
            // 
            this.chk16bit.AutoSize = true;
            this.chk16bit.Location = new System.Drawing.Point(4, 29);
            this.chk16bit.Margin = new System.Windows.Forms.Padding(4);
            this.chk16bit.Name = "chk16bit";
            this.chk16bit.Size = new System.Drawing.Size(52, 19);
            this.chk16bit.TabIndex = 0;
            this.chk16bit.Text = "16bit";
            this.chk16bit.UseVisualStyleBackColor = true;
            // 
            // BitRatePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "BitRatePanel";
            this.Size = new System.Drawing.Size(572, 188);
            this.Load += new System.EventHandler(this.BitRatePanel_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chk24bit;
        private System.Windows.Forms.CheckBox chk20bit;
        private System.Windows.Forms.CheckBox chk16bit;
    }
}
