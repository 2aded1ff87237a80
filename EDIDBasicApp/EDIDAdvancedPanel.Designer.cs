namespace EDIDBasicApp
{
    partial class EDIDAdvancedPanel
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
            splitContainer1 = new SplitContainer();
            edidTreeView1 = new BRIVIRIO.EDIDView.EDIDTreeView();
            edidSettingPanel1 = new BRIVIRIO.EDIDView.EDIDSettingPanel();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.BorderStyle = BorderStyle.FixedSingle;
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.IsSplitterFixed = true;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(edidTreeView1);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(edidSettingPanel1);
            splitContainer1.Size = new Size(963, 556);
            splitContainer1.SplitterDistance = 299;
            splitContainer1.TabIndex = 0;
            // 
            // edidTreeView1
            // 
            edidTreeView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            edidTreeView1.Location = new Point(10, 15);
            edidTreeView1.Name = "edidTreeView1";
            edidTreeView1.Size = new Size(275, 524);
            edidTreeView1.TabIndex = 0;
            // 
            // edidSettingPanel1
            // 
            edidSettingPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            edidSettingPanel1.Location = new Point(4, 4);
            edidSettingPanel1.Margin = new Padding(4);
            edidSettingPanel1.Name = "edidSettingPanel1";
            edidSettingPanel1.Size = new Size(650, 535);
            edidSettingPanel1.TabIndex = 0;
            edidSettingPanel1.Load += edidSettingPanel1_Load;
            // 
            // EDIDAdvancedPanel
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(splitContainer1);
            Name = "EDIDAdvancedPanel";
            Size = new Size(963, 556);
            Load += EDIDAdvancedPanel_Load;
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
        }

        private SplitContainer splitContainer1;
        private BRIVIRIO.EDIDView.EDIDTreeView edidTreeView1;
        private BRIVIRIO.EDIDView.EDIDSettingPanel edidSettingPanel1;
    }
}
