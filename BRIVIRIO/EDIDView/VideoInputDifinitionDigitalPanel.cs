/*
 * Exposes one checkbox as the CompatibleDFP1_X boolean property and reports its changes through
 * ValueChanged. The handler is attached in the constructor after InitializeComponent, so every
 * change of the checked state raises ValueChanged with this control as sender, whether the user
 * clicks or code uses the setter. ReadOnly disables the checkbox instead of locking it.
 */
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDView
{
    public class VideoInputDifinitionDigitalPanel : System.Windows.Forms.UserControl, IReadOnly
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkCompatibleDFP1_x;

        public VideoInputDifinitionDigitalPanel()
        {
            InitializeComponent();
            this.chkCompatibleDFP1_x.CheckedChanged += new System.EventHandler(this.RaiseValueChanged);
        }

        private void VideoInputDifinitionDigitalPanel_Load(object sender, System.EventArgs e)
        {
        }

        private void ChangeEnableControlByIsReadOnly(bool isReadOnly)
        {
            // Disabling also blocks keyboard and mouse input, so no ValueChanged comes from the
            // user while ReadOnly is set.
            this.chkCompatibleDFP1_x.Enabled = !isReadOnly;
        }

        private void RaiseValueChanged(object sender, System.EventArgs e)
        {
            // The null-conditional call means raising with no subscribers does nothing.
            this.ValueChanged?.Invoke(this, e);
        }

        public bool CompatibleDFP1_X
        {
            get
            {
                return this.chkCompatibleDFP1_x.Checked;
            }
            set
            {
                // Assigning the same value does not fire CheckedChanged, so ValueChanged is raised
                // only when the state actually flips.
                this.chkCompatibleDFP1_x.Checked = value;
            }
        }

        private bool _ReadOnly { get; set; }
        public bool ReadOnly
        {
            get
            {
                return this._ReadOnly;
            }
            set
            {
                this.ChangeEnableControlByIsReadOnly(value);
                this._ReadOnly = value;
            }
        }

        public event System.EventHandler ValueChanged;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.chkCompatibleDFP1_x = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkCompatibleDFP1_x
            // 
            this.chkCompatibleDFP1_x.AutoSize = true;
            this.chkCompatibleDFP1_x.Location = new System.Drawing.Point(0, 0);
            this.chkCompatibleDFP1_x.Margin = new System.Windows.Forms.Padding(4);
            this.chkCompatibleDFP1_x.Name = "chkCompatibleDFP1_x";
            this.chkCompatibleDFP1_x.Size = new System.Drawing.Size(130, 19);
            this.chkCompatibleDFP1_x.TabIndex = 0;
            this.chkCompatibleDFP1_x.Text = "compatible DFP 1.x ";
            this.chkCompatibleDFP1_x.UseVisualStyleBackColor = true;
            // 
            // VideoInputDifinitionDigitalPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkCompatibleDFP1_x);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "VideoInputDifinitionDigitalPanel";
            this.Size = new System.Drawing.Size(442, 310);
            this.Load += new System.EventHandler(this.VideoInputDifinitionDigitalPanel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
