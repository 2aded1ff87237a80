/*
 * Shows and edits one checksum byte as hexadecimal text, reading it from and writing it back to an
 * EDID model at a given path. Subscribe stores the EDID block, dispatcher and path, then refreshes
 * the display, so it must run before UpdateDisplay, AutoCalculateCheckSum or ApplySetting, which
 * all use those properties. A refresh first recalculates the checksums in the model and then shows
 * the value found at the path. ApplySetting validates the text, throws UIInputValueException if it
 * is invalid, and otherwise dispatches a new CheckSum for the path.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using BRIVIRIO.EDIDUnsafe;
using ValnoLio;

namespace BRIVIRIO.EDIDView
{
    public class CheckSumPanel : System.Windows.Forms.UserControl , IReadOnly, IEDIDSettingPanel, IUpdateDisplay
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtCheckSum;

        private void CheckSumPanel_Load(object sender, System.EventArgs e)
        {

        }

        private void SetCheckSum(BRIVIRIO.EDIDUnsafe.CheckSum checkSum)
        {
            // X2 gives at least two uppercase hex digits, so 10 shows as "0A".
            this.txtCheckSum.Text = checkSum.Value.ToString("X2");
        }

        private BRIVIRIO.EDIDUnsafe.CheckSum GetCheckSum()
        {
            // The cast throws if the value stored at Path is not a CheckSum.
            return (BRIVIRIO.EDIDUnsafe.CheckSum)EDID.GetValue(Path);
        }

        public bool ValidateInputParameter()
        {
            // バリデーション
            if( !ValidateChecksum()) { return false; }

            // 問題なければ、成功
            return true;
        }

        private bool ValidateChecksum()
        {
            // 入力チェック
            if (this.txtCheckSum.Text.Length == 0)
            {
                return false;
            }
            for (int i = 0; i <= this.txtCheckSum.Text.Length - 1; i++)
            {
                // Only 0-9, a-f and A-F pass, so signs and spaces are rejected and the int.Parse
                // below cannot hit a format error.
                if (!System.Uri.IsHexDigit( this.txtCheckSum.Text[i]))
                {
                    return false;
                }
            }

            // 範囲チェック
            int checkSum = int.Parse( this.txtCheckSum.Text , NumberStyles.AllowHexSpecifier);
            // With AllowHexSpecifier, eight hex digits with the high bit set parse as a negative
            // number, so this catches text longer than the three-character MaxLength, for example
            // when set from code.
            if( checkSum < 0)
            {
                return false;
            }
            // For example, "FF" (255) passes, while "100" (256) and "FFF" (4095) fail even though
            // they fit within MaxLength.
            if (255 < checkSum )
            {
                return false;
            }
            return true;
        }

        private void ChangeEnableControlByIsReadOnly(bool isReadOnly)
        {
            this.txtCheckSum.ReadOnly = isReadOnly;
        }

        // 受け取るデータ
        private BRIVIRIO.EDIDUnsafe.EDIDBlock EDID { get; set; }
        private ValnoLio.Dispatcher Dispatcher { get; set; }
        private string Path { get; set; }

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
        public CheckSumPanel()
        {
            InitializeComponent();
        }

        public void Subscribe(BRIVIRIO.EDIDUnsafe.EDIDBlock edid , ValnoLio.Dispatcher dispatcher , string path )
        {
            this.EDID = edid;
            this.Dispatcher = dispatcher;
            this.Path= path;

            // The refresh runs straight away, so edid must not be null.
            UpdateDisplay();
        }
        /// <summary>
        /// The recalculation changes the model before it is read, so the box shows the recomputed
        /// checksum and any unsaved text is overwritten.
        /// </summary>
        public void UpdateDisplay()
        {
            //Checksumの自動計算
            this.AutoCalculateCheckSum();

            //Checksumの表示
            this.SetCheckSum( this.GetCheckSum());
        }
        public void ApplySetting()
        {
            // UI部品に入力されたパラメータのエラーチェック処理
            if( !this.ValidateInputParameter())
            {
                throw new UIInputValueException();
            }

            #region 入力されたパラメータをデータ化して、IDispatcher経由でModelに適用

            // Validation has already passed, so this parse succeeds and yields a value from 0 to
            // 255.
            CheckSum data = new CheckSum( int.Parse( this.txtCheckSum.Text, System.Globalization.NumberStyles.AllowHexSpecifier));

            this.Dispatcher.Dispatch( new APIData( this.Path , data));
            #endregion

        }

        public void AutoCalculateCheckSum()
        {
            //EDIDの現状を元に、CheckSumを再計算する
            this.EDID.Base.AutoCalculateCheckSum();
            // Both Base and CTA are recomputed, whatever Path this panel shows.
            this.EDID.CTA.AutoCalculateCheckSum();
        }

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
            this.txtCheckSum = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtCheckSum
            // 
            this.txtCheckSum.Location = new System.Drawing.Point(10, 15);
            this.txtCheckSum.Margin = new System.Windows.Forms.Padding(4);
            this.txtCheckSum.MaxLength = 3;
            this.txtCheckSum.Name = "txtCheckSum";
            this.txtCheckSum.Size = new System.Drawing.Size(30, 23);
            this.txtCheckSum.TabIndex = 1;
            // 
            // CheckSumPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtCheckSum);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "CheckSumPanel";
            this.Size = new System.Drawing.Size(450, 188);
            this.Load += new System.EventHandler(this.CheckSumPanel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
