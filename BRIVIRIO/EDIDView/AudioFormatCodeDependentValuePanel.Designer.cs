namespace BRIVIRIO.EDIDView
{
    partial class AudioFormatCodeDependentValuePanel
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
            this.bitRatePanel1 = new BRIVIRIO.EDIDView.BitRatePanel();
            this.dependentvalueBasicPanel1 = new BRIVIRIO.EDIDView.DependentValueBasicPanel();
            this.SuspendLayout();
            // 
            // bitRatePanel1
            // 
            this.bitRatePanel1.Location = new System.Drawing.Point(4, 4);
            this.bitRatePanel1.Margin = new System.Windows.Forms.Padding(5);
            this.bitRatePanel1.Name = "bitRatePanel1";
            this.bitRatePanel1.Size = new System.Drawing.Size(209, 74);
            this.bitRatePanel1.TabIndex = 0;
            // 
            // dependentvalueBasicPanel1
            // 
            this.dependentvalueBasicPanel1.Location = new System.Drawing.Point(4, 4);
            this.dependentvalueBasicPanel1.Margin = new System.Windows.Forms.Padding(5);
            this.dependentvalueBasicPanel1.Name = "dependentvalueBasicPanel1";
            this.dependentvalueBasicPanel1.Size = new System.Drawing.Size(262, 38);
            this.dependentvalueBasicPanel1.TabIndex = 1;
            // 
            // AudioFormatCodeDependentValuePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dependentvalueBasicPanel1);
            this.Controls.Add(this.bitRatePanel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "AudioFormatCodeDependentValuePanel";
            this.Size = new System.Drawing.Size(631, 310);
            this.Load += new System.EventHandler(this.AudioFormatCodeDependentValuePanel_Load);
            this.ResumeLayout(false);
        }

        private BitRatePanel bitRatePanel1;
        private DependentValueBasicPanel dependentvalueBasicPanel1;
    }
}
