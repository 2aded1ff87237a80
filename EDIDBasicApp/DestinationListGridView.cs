/*
 * Shows destination units in a grid, one row per entry of a DestinationGroup, with a numeric
 * copy-number column and Send and Read button columns. Subscribe binds the grid to a destinations
 * store and an EDID store. A store change only raises a flag. On its next tick, a 500 ms UI timer
 * rebuilds the columns and rows from the store's current value, so several changes collapse into
 * one rebuild. Send passes the EDID store's value and the row's copy number to WriteEdidAction.
 * Read hands the row's copy number and the update callback to ReadEdidAction. When a copy-number
 * cell starts editing, its range is set from copy-number filters matched against the row's product
 * ID.
 */
using BRIVIRIO;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.EDIDView;
using BRIVIRIO.IO;
using ValnoLio.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace EDIDBasicApp
{
    /// <summary>送信先リスト DataGridView。</summary>
    internal class DestinationListGridView : DataGridView
    {
        #region ********************* プロパティ *********************

        /// <summary>送信先リストのBindingSource。</summary>
        private BindingSource BindingSource { get; set; } = new BindingSource();

        /// <summary>EDID値のストア。</summary>
        private Store<byte[]> EdidStore { get; set; }

        /// <summary>コピー番号絞り込み情報。</summary>
        private ReadOnlyCollection<CopyNumberFilter> Filters { get; set; }

        /// <summary>CopyNumberFiltersの読み取り処理クラス。</summary>
        private CopyNumberFiltersReader CopyNumberFiltersReader { get; } = new CopyNumberFiltersReader();

        /// <summary>複数のEDID書込み処理の実行クラス。</summary>
        private WriteEdidAction WriteEdidAction { get; set; }

        /// <summary>複数のEDID読み込み処理の実行クラス。</summary>
        private ReadEdidAction ReadEdidAction { get; set; }

        /// <summary>コピーするEDID値を更新する処理。</summary>
        private Predicate<byte[]> UpdateCopyEdidAction { get; set; }

        /// <summary>更新タイマ。</summary>
        private System.Windows.Forms.Timer UpdateTimer { get; set; } = new System.Windows.Forms.Timer();

        /// <summary>MonitorEDIDユニットへ送信ボタンカラムを使用するかどうか。</summary>
        private bool _UseSendButtonColumns { get; set; }

        /// <summary>MonitorEDIDユニットへ送信ボタンカラムを使用するかどうか。</summary>
        public bool UseSendButtonColumns
        {
            get
            {
                return _UseSendButtonColumns;
            }

            set
            {
                _UseSendButtonColumns = value;
                // Visibility is reapplied to the current columns at once. InitColumns calls
                // ChangeEnableColumns too, so the setting survives every column rebuild.
                ChangeEnableColumns();
            }
        }

        /// <summary>MonitorEDIDユニットから読込ボタンカラムを使用するかどうか。</summary>
        private bool _UseReadButtonColumns { get; set; }

        /// <summary>MonitorEDIDユニットから読込ボタンカラムを使用するかどうか。</summary>
        public bool UseReadButtonColumns
        {
            get
            {
                return _UseReadButtonColumns;
            }

            set
            {
                _UseReadButtonColumns = value;
                // Like the Send flag, this takes effect now and after each rebuild.
                ChangeEnableColumns();
            }
        }

        /// <summary>送信先リストのストア</summary>
        private Store<DestinationGroup> DestinationsStore { get; set; }

        /// <summary>送信先リストの再設定が必要かどうか。</summary>
        private bool UpdateFlag { get; set; }

        #endregion

        #region ********************* コンストラクタ *********************

        /// <summary>インスタンスを初期化する。</summary>
        public DestinationListGridView()
        {
            RowHeadersVisible = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeColumns = false;
            AllowUserToResizeRows = false;
            AutoGenerateColumns = false;
            AllowUserToOrderColumns = false;
            // Entering a cell starts editing at once, so the copy-number spin box appears without
            // an extra click and EditingControlShowing fires.
            EditMode = DataGridViewEditMode.EditOnEnter;
            // Send and Read clicks are dispatched by fixed column index, so handler and column
            // order in InitColumns must match.
            CellContentClick += CellContextClick;
            // Each time an editor is shown, the copy-number range is recomputed for the current
            // row.
            EditingControlShowing += SetLimitTargetNumberCellEditingControl;
            // Columns are built here so the headers show before Subscribe supplies any data.
            InitColumns();

            UpdateTimer.Interval = 500;
            // The timer starts only in Subscribe, so before that no tick can rebuild the grid.
            UpdateTimer.Tick += IfNeededSetObject;
        }

        #endregion

        #region ********************* メソッド *********************

        /// <summary>送信先を購読する。</summary>
        /// <param name="destinationsStore">送信先リストのストア</param>
        /// <param name="edidStore">EDID値のストア</param>
        /// <param name="updateCopyEdidAction">コピーするEDID値を更新する処理</param>
        /// <param name="writeEdidAction">複数のEDID書込み処理の実行クラス</param>
        /// <param name="readEdidAction">複数のEDID読み込み処理の実行クラス</param>
        public void Subscribe(Store<DestinationGroup> destinationsStore, Store<byte[]> edidStore, Predicate<byte[]> updateCopyEdidAction = null, WriteEdidAction writeEdidAction = null, ReadEdidAction readEdidAction = null)
        {
            this.DestinationsStore = destinationsStore;
            this.EdidStore = edidStore;
            // The first fill happens here, synchronously. Later store changes arrive only through
            // the flag and the timer.
            SetObject(destinationsStore.GetValue());
            this.UpdateCopyEdidAction = updateCopyEdidAction;
            // The handler only sets UpdateFlag; the rebuild itself happens later on a timer tick.
            this.DestinationsStore.OnValueChanged += SetUpdateFlag;
            this.WriteEdidAction = writeEdidAction;
            this.ReadEdidAction = readEdidAction;
            UpdateTimer.Start();
        }

        /// <summary>送信先データを設定する。</summary>
        /// <param name="destinations">送信先データ</param>
        private void SetObject(DestinationGroup destinations)
        {
            //送信先が未設定なら何もしない
            //Storeの値更新でSetObjectを呼ぶのでここでカラムをクリアするので
            //これより前に処理すると送信先未設定でカラムが空になってしまう。
            InitColumns();

            // Columns are rebuilt before this check and the previous rows are dropped, so an empty
            // group leaves a grid with headers and no rows.
            if ((destinations).Count < 1)
            {
                // Filters is not reread on this path; with no rows, no copy-number editor can open
                // that would need it.
                BindingSource.DataSource = new List<DestinationListGridViewRowObject>();
                return;
            }

            // A group of three entries yields rows numbered 1, 2 and 3 in group order. Every row
            // object starts with TargetNumber 1, so copy numbers entered before a rebuild are
            // reset to 1.
            var list = destinations.Select(
                (s, Index) => new DestinationListGridViewRowObject(
                    Index + 1
                    , s.version
                    , s.connectionSettings
                    )).ToList();

            BindingSource.DataSource = list;
            // With AutoGenerateColumns off, only the seven columns from InitColumns are bound,
            // each through its DataPropertyName.
            this.DataSource = BindingSource;

            // Filters is reloaded on each non-empty rebuild and must be set before any copy-number
            // editor opens.
            Filters = CopyNumberFiltersReader.Read();
        }

        /// <summary>必要ならデータを設定する。</summary>
        /// <param name="sender">タイマー</param>
        /// <param name="e">空のイベント</param>
        private void IfNeededSetObject(object sender, EventArgs e)
        {
            if (UpdateFlag)
            {
                // The flag is cleared before the rebuild, so a change arriving during SetObject
                // sets it again and is picked up on a later tick.
                UpdateFlag = false;
                // Only the latest value is read; intermediate values between ticks are skipped.
                var destinations = DestinationsStore.GetValue();
                SetObject(destinations);
            }
        }

        /// <summary>送信・読込ボタンカラムの有効状態を切り替える。</summary>
        private void ChangeEnableColumns()
        {
            //送信・読込ボタンカラムが存在するなら
            if (5 <= Columns.Count)
            {
                //送信・読込ボタンカラムを表示、非表示を切り替える
                Columns[4].Visible = UseSendButtonColumns || UseReadButtonColumns;
            }

            //送信カラムが存在するなら
            if (6 <= Columns.Count)
            {
                //送信カラムを表示、非表示を切り替える
                Columns[5].Visible = UseSendButtonColumns;
            }

            //受信カラムが存在するなら
            if (7 <= Columns.Count)
            {
                //受信カラムを表示、非表示を切り替える
                Columns[6].Visible = UseReadButtonColumns;
            }
        }

        /// <summary>カラムを設定する。</summary>
        private void InitColumns()
        {
            // The add order fixes the column indices used elsewhere: 4 is the copy number, 5 is
            // Send and 6 is Read. ChangeEnableColumns, CellContextClick and the range setup all
            // address columns by these numbers.
            Columns.Clear();
            Columns.Add(GetNumberColumn());
            Columns.Add(GetProductColumn());
            Columns.Add(GetVersionColumn());
            Columns.Add(GetDestinationColumn());
            Columns.Add(GetTargetNumberColumn());
            Columns.Add(GetSendColumn());
            Columns.Add(GetReadColumn());

            // The column objects are new, so the visibility flags must be applied again.
            ChangeEnableColumns();
        }

        /// <summary>Noカラムを取得する。</summary>
        /// <returns>Noカラム</returns>
        private DataGridViewColumn GetNumberColumn()
        {
            DataGridViewColumn Noカラム = new DataGridViewTextBoxColumn
            {
                Width = 40,
                ReadOnly = true,
                HeaderText = "No.",
                DataPropertyName = "Number"
            };

            return Noカラム;
        }

        /// <summary>Productカラムを取得する。</summary>
        /// <returns>Productカラム</returns>
        private DataGridViewColumn GetProductColumn()
        {
            DataGridViewColumn Productカラム = new DataGridViewTextBoxColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                ReadOnly = true,
                HeaderText = "Product",
                DataPropertyName = "Product"
            };

            return Productカラム;
        }

        /// <summary>Versionカラムを取得する。</summary>
        /// <returns>Versionカラム</returns>
        private DataGridViewColumn GetVersionColumn()
        {
            DataGridViewColumn Versionカラム = new DataGridViewTextBoxColumn
            {
                Width = 60,
                ReadOnly = true,
                HeaderText = "Version",
                DataPropertyName = "Version"
            };

            return Versionカラム;
        }

        /// <summary>Destinationカラムを取得する。</summary>
        /// <returns>Destinationカラム</returns>
        private DataGridViewColumn GetDestinationColumn()
        {
            DataGridViewColumn Destinationカラム = new DataGridViewTextBoxColumn
            {
                Width = 160,
                ReadOnly = true,
                Name = "Destination",
                HeaderText = "Destination",
                DataPropertyName = "Destination"
            };

            return Destinationカラム;
        }

        /// <summary>Target Numberカラムを取得する。</summary>
        /// <returns>Target Numberカラム</returns>
        private DataGridViewColumn GetTargetNumberColumn()
        {
            // This is the only editable column. Through DataPropertyName, a committed edit is
            // stored in the row object's TargetNumber.
            DataGridViewNumericUpDownColumn Target_Numberカラム = new DataGridViewNumericUpDownColumn
            {
                Width = 140,
                ReadOnly = false,
                Name = "Target Number",
                HeaderText = "Copy No. / NJR-CTB IN",
                DataPropertyName = "TargetNumber"
            };

            return Target_Numberカラム;
        }

        /// <summary>送信ボタンカラムを取得する。</summary>
        /// <returns>送信ボタンカラム</returns>
        private DataGridViewColumn GetSendColumn()
        {
            // UseColumnTextForButtonValue shows Text on every button cell regardless of the bound
            // value.
            DataGridViewButtonColumn 送信ボタンカラム = new DataGridViewButtonColumn
            {
                Width = 80,
                ReadOnly = true,
                Name = "Send",
                HeaderText = "Send",
                Text = "Send",
                UseColumnTextForButtonValue = true
            };

            return 送信ボタンカラム;
        }

        /// <summary>受信ボタンカラムを取得する。</summary>
        /// <returns>受信ボタンカラム</returns>
        private DataGridViewColumn GetReadColumn()
        {
            DataGridViewButtonColumn 受信ボタンカラム = new DataGridViewButtonColumn
            {
                Width = 80,
                ReadOnly = true,
                Name = "Read",
                HeaderText = "Read",
                Text = "Read",
                UseColumnTextForButtonValue = true
            };

            return 受信ボタンカラム;
        }

        /// <summary>送信・受信ボタンクリック時の処理。</summary>
        /// <param name="sender">送信・受信ボタン</param>
        /// <param name="e">詳細</param>
        private void CellContextClick(object sender, DataGridViewCellEventArgs e)
        {
            //行コードが無効なら何もしない
            if (e.RowIndex == -1)
            {
                // A header click arrives with row index -1 and has no row object behind it.
                return;
            }

            //列が「送信ボタン」かどうか判定
            if (e.ColumnIndex == 5)
            {
                // The copy number comes from column 4, which is bound to the decimal TargetNumber.
                // ToInt32 truncates toward zero, so 3 becomes copyNo 3.
                int copyNo = decimal.ToInt32((decimal)Rows[e.RowIndex].Cells[4].Value);
                var edid = EdidStore.GetValue();
                // The grid row index is used as the list index because the rows are bound to this
                // list in order.
                List<DestinationListGridViewRowObject> destinationListGridViewRowObjects
                    = (List<DestinationListGridViewRowObject>)BindingSource.DataSource;
                VersionInformation version = destinationListGridViewRowObjects[e.RowIndex].VersionInformation;

                //接続先接続情報を設定
                WriteEdidAction.ChangeConnection(destinationListGridViewRowObjects[e.RowIndex].ConnectionSettings);

                //指定したユニットに書込み
                WriteEdidActionResult result = WriteEdidAction.WriteToUnit(version, copyNo, edid);
                // Completed, IllegalValueError and CommunicationError each show a message; any
                // other result shows nothing.
                if (result == WriteEdidActionResult.Completed)
                {
                    EDIDConfiguratorMessageBox.ShowCompleteWriteEdid();
                }
                else if (result == WriteEdidActionResult.IllegalValueError)
                {
                    EDIDSettingsMessageBox.ShowIllegalValueMessage();
                }
                else if (result == WriteEdidActionResult.CommunicationError)
                {
                    EDIDConfiguratorMessageBox.ShowCommunicationMessage();

                }
            }
            //列が「受信ボタン」かどうか判定
            else if (e.ColumnIndex == 6)
            {
                // The copy number is read the same way as for Send.
                int copyNo = decimal.ToInt32((decimal)Rows[e.RowIndex].Cells[4].Value);
                List<DestinationListGridViewRowObject> destinationListGridViewRowObjects = (List<DestinationListGridViewRowObject>)BindingSource.DataSource;
                VersionInformation version = destinationListGridViewRowObjects[e.RowIndex].VersionInformation;
                ConnectionSettings connectionSettings = destinationListGridViewRowObjects[e.RowIndex].ConnectionSettings;
                //指定したユニットから受信
                ReadEdidAction.ChangeConnection(connectionSettings);

                // The callback given to Subscribe is passed on unchanged and is null if Subscribe
                // was called without one.
                ReadEdidAction.ReadFromUnit(version, copyNo, UpdateCopyEdidAction);
            }
        }

        /// <summary>
        /// This handler is attached to the destinations store by Subscribe and detached in Dispose.
        /// </summary>
        private void SetUpdateFlag(object sender, EventArgs e)
        {
            UpdateFlag = true;
        }

        /// <summary>
        /// Stops the refresh and leaves the destinations store, so a closed dialog keeps nothing
        /// running.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Stopping first keeps a pending tick from rebuilding a grid that is being disposed.
            UpdateTimer.Stop();
            // The store is null when Subscribe was never called.
            if (DestinationsStore != null)
            {
                DestinationsStore.OnValueChanged -= SetUpdateFlag;
            }
            base.Dispose(disposing);
        }

        /// <summary>COPYNo.セルの値に制限を設ける。</summary>
        /// <param name="sender">送信先リスト DataGridView</param>
        /// <param name="e">情報</param>
        private void SetLimitTargetNumberCellEditingControl(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            //列コードが無効なら何もしない
            if (CurrentCell.RowIndex == -1)
            {
                return;
            }

            // Only the copy-number column gets a range; other editors are left as they are.
            if (Columns[CurrentCell.ColumnIndex] is DataGridViewNumericUpDownColumn)
            {
                // The as cast gives null for any other editor type, and the method then returns.
                DataGridViewNumericUpDownEditingControl numericUpDown = EditingControl as DataGridViewNumericUpDownEditingControl;

                if (numericUpDown == null)
                {
                    return;
                }

                List<DestinationListGridViewRowObject> destinationListGridViewRowObjects
                    = (List<DestinationListGridViewRowObject>)BindingSource.DataSource;
                // The row object is found by the current row index, matching the binding order.
                VersionInformation version = destinationListGridViewRowObjects[CurrentCell.RowIndex].VersionInformation;
                string productName = version.Model.ToID();
                // Matching tests whether the product ID contains a filter's Target. For example, a
                // product whose ID contains no Target gets the default range of 1 to 4.
                if (!Filters.Any(s => productName.Contains(s.Target)))
                {
                    // If the cell's current value lies outside the new range, NumericUpDown moves
                    // it inside. That raises ValueChanged and marks the cell dirty.
                    numericUpDown.Maximum = new decimal(4);
                    numericUpDown.Minimum = new decimal(1);
                    return;
                }
                // When several filters match, the first one in Filters order wins.
                CopyNumberFilter copyNumberFilter = Filters.First(s => productName.Contains(s.Target));
                // Both known patterns take the first Maximuns entry as the maximum and 1 as the
                // minimum. Any other pattern throws NotSupportedException while the editor is
                // being shown.
                switch (copyNumberFilter.Pattern)
                {
                    case Pattern.Value2:
                        numericUpDown.Maximum = copyNumberFilter.Maximuns[0];
                        numericUpDown.Minimum = 1;
                        break;
                    case Pattern.Value1:
                        numericUpDown.Maximum = copyNumberFilter.Maximuns[0];
                        numericUpDown.Minimum = 1;
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }


        #endregion
    }
}
