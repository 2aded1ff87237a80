/*
 * Animates a status-bar label and progress bar while a destination search runs. The constructor
 * hides both controls and wires a 500 ms UI timer. Start stores the progress token, starts the
 * timer and shows the controls. Each tick cycles the trailing dots and copies the token's percent
 * into the bar. Once the bar reaches its maximum of 100, the tick stops the timer, resets the bar
 * and hides the controls, leaving the object ready for another Start.
 */
using BRIVIRIO.EDID.Infrastracture;
using System.Windows.Forms;

namespace EDIDBasicApp
{
    /// <summary>送信先接続検索のタイマー更新処理</summary>
    public class SearchDestinationsProgressNotifyControlsUpdater
    {
        #region ********************* フィールド *********************

        /// <summary>
        /// ステータスラベルの表示前半
        /// </summary>
        private readonly string LabelText = "Search device";

        /// <summary>
        /// ステータスラベルに追加するドットパートの数。
        /// </summary>
        private int DotCount = 0;

        #endregion

        #region ********************* プロパティ *********************
        /// <summary>送信先接続検索の処理状態を取得するトークン</summary>
        private SearchDestinationsProgressToken ProgressToken { get; set; }

        /// <summary>Ipアドレスから行のMACアドレスを検索する処理状態を表示するラベル。</summary>
        private ToolStripStatusLabel Label { get; set; }

        /// <summary>Ipアドレスから行のMACアドレスを検索する処理状態を表示するプログレスバー。</summary>
        private ToolStripProgressBar Progressbar { get; set; }

        /// <summary>送信先接続検索の処理状態を更新するタイマー</summary>
        private System.Windows.Forms.Timer Timer { get; set; } = new System.Windows.Forms.Timer();

        #endregion

        #region ********************* コンストラクタ *********************

        /// <summary>送信先接続検出の進捗表示の更新処理を初期化する</summary>
        /// <param name="label">送信先接続検出の文字表示ラベル</param>
        /// <param name="progressbar">送信先接続検出のプログレスバー</param>
        public SearchDestinationsProgressNotifyControlsUpdater(
            ToolStripStatusLabel label,
            ToolStripProgressBar progressbar)
        {
            Label = label;
            Progressbar = progressbar;
            // Completion is detected when Value equals this maximum, so the token's Percent must
            // reach exactly 100.
            Progressbar.Maximum = 100;
            SetVisibleControls(false);
            // The Tick handler is attached once here, so Start and the stop on completion never
            // add a second handler.
            InitTimer();
        }

        #endregion

        #region ********************* メソッド *********************

        /// <summary>処理状態の更新を開始する。</summary>
        /// <param name="progressToken">送信先接続検出の処理状態を取得するトークン</param>
        public void Start(SearchDestinationsProgressToken progressToken)
        {
            // Calling Start again while the timer runs only replaces the token; starting a running
            // timer changes nothing.
            this.ProgressToken = progressToken;
            Timer.Start();
            SetVisibleControls(true);
        }

        /// <summary>進捗表示を更新する。</summary>
        /// <param name="sender">タイマー</param>
        /// <param name="e">空のイベント</param>
        private void UpdateProgressbar(object sender, EventArgs e)
        {
            // The count is updated before the text is built. Starting from 0, successive ticks
            // show 1, 2, 3, 0, 1 and so on dots after "Search device".
            UpdateDotCount();
            Label.Text = LabelText + GetDotPart();
            // ToolStripProgressBar throws ArgumentOutOfRangeException for a Percent outside 0 to
            // 100.
            Progressbar.Value = ProgressToken.Percent;

            // The check runs after the bar is updated, so the same tick that reads 100 stops the
            // timer and hides the controls.
            CompletedSearchDestinations();
        }

        /// <summary>送信先の検索を終了時の処理</summary>
        private void CompletedSearchDestinations()
        {
            //プログレスバーが100でないなら何もしない
            if (Progressbar.Value != Progressbar.Maximum)
            {
                return;
            }

            //タイマー停止
            Timer.Stop();

            //コントロールを非表示。Startに戻る。
            Progressbar.Value = 0;
            // DotCount is not reset here, so the next Start continues the dot cycle where it
            // stopped.
            SetVisibleControls(false);
        }

        /// <summary>タイマーを初期状態に設定する。</summary>
        private void InitTimer()
        {
            Timer.Interval = 500;
            Timer.Tick += UpdateProgressbar;
        }

        /// <summary>ドットの文字を取得する。</summary>
        /// <returns>ドットの文字</returns>
        private string GetDotPart()
        {
            string dotPart = string.Empty;

            // The repeated values only count iterations: DotCount dots, from 0 to 3, are appended.
            foreach (var item in Enumerable.Repeat(0, DotCount))
            {
                dotPart += '.';
            }

            return dotPart;
        }

        /// <summary>ドットの数を更新する。</summary>
        private void UpdateDotCount()
        {

            // At 3 the count wraps to 0, so the label never shows more than three dots.
            if (DotCount == 3)
            {
                DotCount = 0;
                return;
            }

            DotCount++;
        }

        /// <summary>UIの可視状態をまとめて設定する。</summary>
        /// <param name="isVisible">可視状態</param>
        private void SetVisibleControls(bool isVisible)
        {
            // The label and the bar are always shown or hidden together.
            Label.Visible = isVisible;
            Progressbar.Visible = isVisible;
        }

        #endregion
    }
}
