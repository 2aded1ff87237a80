/*
 * Maps the EDID analog input settings onto WinForms controls: one combo box index stands for a
 * SignalLevelStandard value and five check boxes stand for the setup and sync flags. Both the
 * typed properties and user clicks change the same controls, and every change of those controls
 * goes through InputChanged to the single ValueChanged event. ReadOnly keeps its own flag and
 * enables or disables the inputs to match.
 */
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDView
{
    /// <summary>
    /// Panel for the analog video input options. Any change to its combo box or check boxes raises
    /// ValueChanged.
    /// </summary>
    public class VideoInputDifinitionAnalogPanel : System.Windows.Forms.UserControl, IReadOnly
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// DropDownList style means the user can only pick one of the four Items, so SelectedIndex
        /// is either -1 or between 0 and 3.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbSignalLevelStandard;
        private System.Windows.Forms.CheckBox chkSetup;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkSeparateSyncs;
        private System.Windows.Forms.CheckBox chkCompositeSync;
        private System.Windows.Forms.CheckBox chkSyncOnGreen;
        private System.Windows.Forms.CheckBox chkSerrationOfVSync;

        /// <summary>
        /// All six input controls share one handler, so a subscriber to ValueChanged cannot tell
        /// which control changed.
        /// </summary>
        public VideoInputDifinitionAnalogPanel()
        {
            InitializeComponent();
            // Handlers are attached after InitializeComponent, so a default selection made in Load
            // also raises ValueChanged.
            this.cmbSignalLevelStandard.SelectedIndexChanged += new System.EventHandler(this.InputChanged);
            this.chkSetup.CheckedChanged += new System.EventHandler(this.InputChanged);
            this.chkSeparateSyncs.CheckedChanged += new System.EventHandler(this.InputChanged);
            this.chkCompositeSync.CheckedChanged += new System.EventHandler(this.InputChanged);
            this.chkSyncOnGreen.CheckedChanged += new System.EventHandler(this.InputChanged);
            this.chkSerrationOfVSync.CheckedChanged += new System.EventHandler(this.InputChanged);
        }

        private void VideoInputDifinitionAnalogPanel_Load(object sender, System.EventArgs e)
        {
            // Load selects the first standard only when none is set, so a SignalLevelStandard set
            // before the panel is loaded stays.
            if (this.cmbSignalLevelStandard.SelectedIndex < 0)
            {
                this.cmbSignalLevelStandard.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Only the input controls are toggled; the two labels stay enabled, and the checked and
        /// selected values are kept while disabled.
        /// </summary>
        private void ChangeEnableControlByIsReadOnly(bool isReadOnly)
        {
            this.cmbSignalLevelStandard.Enabled = !isReadOnly;
            this.chkSetup.Enabled = !isReadOnly;
            this.chkSeparateSyncs.Enabled = !isReadOnly;
            this.chkCompositeSync.Enabled = !isReadOnly;
            this.chkSyncOnGreen.Enabled = !isReadOnly;
            this.chkSerrationOfVSync.Enabled = !isReadOnly;
        }

        /// <summary>
        /// The panel, not the control that changed, is passed as sender, while the control's own
        /// EventArgs are passed through unchanged.
        /// </summary>
        private void InputChanged(object sender, System.EventArgs e)
        {
            // With no subscribers the null-conditional call does nothing.
            this.ValueChanged?.Invoke(this, e);
        }

        public SignalLevelStandard SignalLevelStandard
        {
            get
            {
                // Indexes 0 to 3 must follow the Items order in InitializeComponent and the setter
                // below. With no selection (-1) the getter falls back to the first standard.
                switch (this.cmbSignalLevelStandard.SelectedIndex)
                {
                    case 0: return SignalLevelStandard.V_0_700__S_0_300;
                    case 1: return SignalLevelStandard.V_0_714__S_0_286;
                    case 2: return SignalLevelStandard.V_1_000__S_0_400;
                    case 3: return SignalLevelStandard.V_0_700__S_0_000;
                }
                return SignalLevelStandard.V_0_700__S_0_300;
            }
            set
            {
                // Setting a standard other than the current one changes SelectedIndex, which
                // raises ValueChanged through InputChanged just as a user pick would.
                switch (value)
                {
                    case SignalLevelStandard.V_0_700__S_0_300: this.cmbSignalLevelStandard.SelectedIndex = 0; break;
                    case SignalLevelStandard.V_0_714__S_0_286: this.cmbSignalLevelStandard.SelectedIndex = 1; break;
                    case SignalLevelStandard.V_1_000__S_0_400: this.cmbSignalLevelStandard.SelectedIndex = 2; break;
                    case SignalLevelStandard.V_0_700__S_0_000: this.cmbSignalLevelStandard.SelectedIndex = 3; break;
                    // Any other enum value throws and leaves the current selection unchanged.
                    default: throw new System.InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Setting this or any flag property below to a value different from the check box's state
        /// raises CheckedChanged and so ValueChanged; callers that load a model into the panel will
        /// see those events.
        /// </summary>
        public bool IsSetup
        {
            get
            {
                return this.chkSetup.Checked;
            }
            set
            {
                this.chkSetup.Checked = value;
            }
        }

        public bool IsSupportSeparateSync
        {
            get
            {
                return this.chkSeparateSyncs.Checked;
            }
            set
            {
                this.chkSeparateSyncs.Checked = value;
            }
        }

        public bool IsSupportCompositeSync
        {
            get
            {
                return this.chkCompositeSync.Checked;
            }
            set
            {
                this.chkCompositeSync.Checked = value;
            }
        }

        public bool IsSupportSyncOnGreen
        {
            get
            {
                return this.chkSyncOnGreen.Checked;
            }
            set
            {
                this.chkSyncOnGreen.Checked = value;
            }
        }

        public bool IsSupportSerrationOfVsync
        {
            get
            {
                return this.chkSerrationOfVSync.Checked;
            }
            set
            {
                this.chkSerrationOfVSync.Checked = value;
            }
        }


        /// <summary>
        /// Holds the last value given to ReadOnly; the getter reads this flag, not the Enabled
        /// state of the controls.
        /// </summary>
        private bool _ReadOnly { get; set; }
        public bool ReadOnly
        {
            get
            {
                return this._ReadOnly;
            }
            set
            {
                // Read-only disables every input control, so none of them can raise ValueChanged
                // from user input.
                this.ChangeEnableControlByIsReadOnly(value);
                this._ReadOnly = value;
            }
        }

        /// <summary>
        /// Raised for both user edits and property setters, so a handler that writes back into this
        /// panel can cause further events.
        /// </summary>
        public event System.EventHandler ValueChanged;

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose, then the base class
        /// disposes the child controls added in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the labels and inputs, fills the combo box Items in the order the
        /// SignalLevelStandard getter and setter depend on, and hooks Load so the default selection
        /// is made once the panel loads.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cmbSignalLevelStandard = new System.Windows.Forms.ComboBox();
            this.chkSetup = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkSeparateSyncs = new System.Windows.Forms.CheckBox();
            this.chkCompositeSync = new System.Windows.Forms.CheckBox();
            this.chkSyncOnGreen = new System.Windows.Forms.CheckBox();
            this.chkSerrationOfVSync = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(122, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Signal Level Standard:";
            // 
            // cmbSignalLevelStandard
            // 
            this.cmbSignalLevelStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSignalLevelStandard.FormattingEnabled = true;
            this.cmbSignalLevelStandard.Items.AddRange(new object[] {
            "700, 0.300 ",
            "714, 0.286 ",
            "1.000, 0.400",
            "0.700, 0.000 "});
            this.cmbSignalLevelStandard.Location = new System.Drawing.Point(134, 3);
            this.cmbSignalLevelStandard.Margin = new System.Windows.Forms.Padding(4);
            this.cmbSignalLevelStandard.Name = "cmbSignalLevelStandard";
            this.cmbSignalLevelStandard.Size = new System.Drawing.Size(91, 23);
            this.cmbSignalLevelStandard.TabIndex = 1;
            // 
            // chkSetup
            // 
            this.chkSetup.AutoSize = true;
            this.chkSetup.Location = new System.Drawing.Point(4, 41);
            this.chkSetup.Margin = new System.Windows.Forms.Padding(4);
            this.chkSetup.Name = "chkSetup";
            this.chkSetup.Size = new System.Drawing.Size(133, 19);
            this.chkSetup.TabIndex = 2;
            this.chkSetup.Text = "Setup(Blank≠Black)";
            this.chkSetup.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(246, 6);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 15);
            this.label2.TabIndex = 3;
            this.label2.Text = "Sync Input Support:";
            // 
            // chkSeparateSyncs
            // 
            this.chkSeparateSyncs.AutoSize = true;
            this.chkSeparateSyncs.Location = new System.Drawing.Point(261, 41);
            this.chkSeparateSyncs.Margin = new System.Windows.Forms.Padding(4);
            this.chkSeparateSyncs.Name = "chkSeparateSyncs";
            this.chkSeparateSyncs.Size = new System.Drawing.Size(162, 19);
            this.chkSeparateSyncs.TabIndex = 4;
            this.chkSeparateSyncs.Text = "separate syncs. supported";
            this.chkSeparateSyncs.UseVisualStyleBackColor = true;
            // 
            // chkCompositeSync
            // 
            this.chkCompositeSync.AutoSize = true;
            this.chkCompositeSync.Location = new System.Drawing.Point(261, 68);
            this.chkCompositeSync.Margin = new System.Windows.Forms.Padding(4);
            this.chkCompositeSync.Name = "chkCompositeSync";
            this.chkCompositeSync.Size = new System.Drawing.Size(168, 19);
            this.chkCompositeSync.TabIndex = 5;
            this.chkCompositeSync.Text = "composite sync. supported";
            this.chkCompositeSync.UseVisualStyleBackColor = true;
            // 
            // chkSyncOnGreen
            // 
            this.chkSyncOnGreen.AutoSize = true;
            this.chkSyncOnGreen.Location = new System.Drawing.Point(261, 96);
            this.chkSyncOnGreen.Margin = new System.Windows.Forms.Padding(4);
            this.chkSyncOnGreen.Name = "chkSyncOnGreen";
            this.chkSyncOnGreen.Size = new System.Drawing.Size(157, 19);
            this.chkSyncOnGreen.TabIndex = 6;
            this.chkSyncOnGreen.Text = "sync on green supported";
            this.chkSyncOnGreen.UseVisualStyleBackColor = true;
            // 
            // chkSerrationOfVSync
            // 
            this.chkSerrationOfVSync.AutoSize = true;
            this.chkSerrationOfVSync.Location = new System.Drawing.Point(261, 123);
            this.chkSerrationOfVSync.Margin = new System.Windows.Forms.Padding(4);
            this.chkSerrationOfVSync.Name = "chkSerrationOfVSync";
            this.chkSerrationOfVSync.Size = new System.Drawing.Size(140, 19);
            this.chkSerrationOfVSync.TabIndex = 7;
            this.chkSerrationOfVSync.Text = "serration of the Vsync";
            this.chkSerrationOfVSync.UseVisualStyleBackColor = true;
            // 
            // VideoInputDifinitionAnalogPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkSerrationOfVSync);
            this.Controls.Add(this.chkSyncOnGreen);
            this.Controls.Add(this.chkCompositeSync);
            this.Controls.Add(this.chkSeparateSyncs);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.chkSetup);
            this.Controls.Add(this.cmbSignalLevelStandard);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "VideoInputDifinitionAnalogPanel";
            this.Size = new System.Drawing.Size(433, 159);
            this.Load += new System.EventHandler(this.VideoInputDifinitionAnalogPanel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
