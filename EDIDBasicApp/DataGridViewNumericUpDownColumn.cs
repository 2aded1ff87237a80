/*
 * Defines a grid column whose cell template is a DataGridViewNumericUpDownCell. The constructor
 * installs one as the template, and the CellTemplate setter refuses any other cell type, so the
 * column keeps that cell type.
 */
using System.Windows.Forms;

namespace EDIDBasicApp
{
    /// <summary>DataGridViewで使用できるNumericUpDownコントロールのユーザーコントロール。</summary>
    internal class DataGridViewNumericUpDownColumn : DataGridViewColumn
    {
        /// <summary>インスタンスを初期化する。</summary>
        public DataGridViewNumericUpDownColumn()
            : base(new DataGridViewNumericUpDownCell())
        {
        }

        /// <summary>このコレクションに格納されている行で使用されているセルテンプレートを取得または設定します。</summary>
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }

            set
            {
                // Any other cell type throws InvalidCastException, and so does null, because null
                // fails the is test.
                if (!(value is DataGridViewNumericUpDownCell))
                {
                    throw new InvalidCastException();
                }

                base.CellTemplate = value;
            }
        }
    }
}
