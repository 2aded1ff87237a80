/*
 * Hosts a NumericUpDown as the in-place editor of a grid cell by implementing
 * IDataGridViewEditingControl. The grid hands in its own reference, the row index and the cell
 * style. The formatted value exchanged with the grid is the control's decimal Value in both
 * directions. Each change to Value sets the changed flag and marks the grid's current cell dirty,
 * which is how the grid learns that an edit needs committing. Up and Down keys stay with the
 * control so that they step the value instead of moving between rows.
 */
using System.Windows.Forms;

namespace EDIDBasicApp
{
    ///<summary>DataGridViewで使用できるNumericUpDownコントロールのユーザーコントロール。</summary>
    internal class DataGridViewNumericUpDownEditingControl : NumericUpDown, IDataGridViewEditingControl
    {
        #region ********************* プロパティ *********************

        /// <summary>この編集コントロールを含む DataGridView。</summary>
        private DataGridView DataGridView { get; set; }

        /// <summary>この編集コントロールの DataGridView 行インデックス。</summary>
        private int RowIndex { get; set; }

        /// <summary>セルの値が変更されているかどうかを示す値。</summary>
        private bool ValueChangeFlag { get; set; }

        #endregion

        #region ********************* IDataGridViewEditingControlインターフェイスのプロパティ *********************

        /// <summary>この編集コントロールを含む DataGridView。</summary>
        public DataGridView EditingControlDataGridView
        {
            get => DataGridView;
            set => DataGridView = value;
        }

        /// <summary>セルの書式設定された値。</summary>
        public object EditingControlFormattedValue
        {
            // The context is ignored, so every caller receives the boxed decimal Value.
            get => GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting);
            // The incoming value must be a boxed decimal, or the cast throws. NumericUpDown also
            // throws ArgumentOutOfRangeException if the value lies outside Minimum to Maximum.
            set => Value = (decimal)value;
        }

        /// <summary>この編集コントロールの DataGridView 行インデックス。</summary>
        public int EditingControlRowIndex
        {
            get => RowIndex;
            set => RowIndex = value;
        }

        /// <summary>セルの値が変更されているかどうかを示す値。</summary>
        public bool EditingControlValueChanged
        {
            get => ValueChangeFlag;
            set => ValueChangeFlag = value;
        }

        /// <summary>編集パネル上にあるときのセルのマウス ポインタ。</summary>
        public Cursor EditingPanelCursor => Cursor;

        /// <summary>セルの値が変更されたときに編集コントロールが DataGridView によって配置し直されるかどうかを示す値。</summary>
        public bool RepositionEditingControlOnValueChange => false;

        #endregion

        #region ********************* メソッド *********************

        /// <summary>指定された DataGridViewCellStyle を使用して、編集コントロールの書式を設定する。</summary>
        /// <param name="dataGridViewCellStyle">適用するセルスタイル。</param>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Only font and colours are copied; alignment and other style settings are left as the
            // control's own.
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            BackColor = dataGridViewCellStyle.BackColor;
        }

        /// <summary>指定したキーに対して、そのキーが編集コントロールに属する入力キーかどうかを判断します。</summary>
        /// <param name="keyData">調査対象の Keys。</param>
        /// <param name="dataGridViewWantsInputKey">現在の DataGridView が、そのキーを必要としているかどうかを示す true。</param>
        /// <returns>特定のキーが編集コントロールに属する入力キーの場合は true、それ以外の場合は false。</returns>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            //上下キーは編集コントロールで値の増減に使用する
            if (keyData == Keys.Up || keyData == Keys.Down)
            {
                // Returning true keeps the arrow keys from the grid, which would otherwise use
                // them to move to the row above or below.
                return true;
            }

            // Every other key goes to the control only when the grid does not claim it, so the
            // grid keeps keys such as Tab and Enter that it wants.
            return !dataGridViewWantsInputKey;
        }

        /// <summary>編集コントロールの値をこのセルの値として返します。</summary>
        /// <param name="context">書式設定処理の対象となる DataGridViewDataErrorContexts。</param>
        /// <returns>編集後のセルの値を含むオブジェクトを返します。</returns>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Value;
        }

        /// <summary>セルの編集を準備します。</summary>
        /// <param name="selectAll">セルの内容を選択するかどうか(未使用)。</param>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        #endregion

        /// <summary>Valueプロパティが変更後に発生する。</summary>
        /// <param name="e">変更イベントの詳細</param>
        protected override void OnValueChanged(System.EventArgs e)
        {
            // The base call raises ValueChanged before the flag is set.
            base.OnValueChanged(e);
            ValueChangeFlag = true;
            // This relies on EditingControlDataGridView having been assigned before Value changes.
            // Marking the cell dirty lets the grid treat the edit as pending and commit it to the
            // bound TargetNumber.
            DataGridView.NotifyCurrentCellDirty(true);
        }
    }
}
