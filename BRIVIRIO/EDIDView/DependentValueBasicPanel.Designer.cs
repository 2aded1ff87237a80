namespace BRIVIRIO.EDIDView
{
    partial class DependentValueBasicPanel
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
            this.txtDependentValue = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblRange = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtDependentValue
            // 
            this.txtDependentValue.Location = new System.Drawing.Point(188, 7);
            this.txtDependentValue.Margin = new System.Windows.Forms.Padding(0);
            this.txtDependentValue.Name = "txtDependentValue";
            this.txtDependentValue.Size = new System.Drawing.Size(53, 23);
            this.txtDependentValue.TabIndex = 9;
            this.txtDependentValue.Text = "0";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 10);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(173, 15);
            this.label3.TabIndex = 8;
            this.label3.Text = "Audio Format dependent Value:";
            // 
            // lblRange
            // 
            this.lblRange.Location = new System.Drawing.Point(105, 44);
            this.lblRange.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(103, 12);
            this.lblRange.TabIndex = 10;
            this.lblRange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblRange.Click += new System.EventHandler(this.lblRange_Click);
            // 
            // DependentValueBasicPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblRange);
            this.Controls.Add(this.txtDependentValue);
            this.Controls.Add(this.label3);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "DependentValueBasicPanel";
            this.Size = new System.Drawing.Size(255, 41);
            this.Load += new System.EventHandler(this.DependentvalueBasicPanel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtDependentValue;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblRange;
    }
}
