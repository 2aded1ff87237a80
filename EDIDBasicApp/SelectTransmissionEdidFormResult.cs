namespace EDIDBasicApp
{
    /// <summary>
    /// 送信対象のEDIDを選択する画面の動作結果を表すクラスです。
    /// </summary>
    public class SelectTransmissionEdidFormResult
    {
        /// <summary>
        /// キャンセル処理が行われたかを返します。
        /// <see langword="true" />ならキャンセル処理、<see langword="false" />ならEDIDの選択を行った結果を返します。
        /// </summary>
        public bool IsCanceled { get; set; }

        /// <summary>
        /// EDID処理結果を返します。
        /// <see cref="IsCanceled" />が<see langword="true" />の場合は<see langword="null" />を返します。
        /// </summary>
        public byte[] EdidResult { get; private set; }

        /// <summary>
        /// <see cref="SelectTransmissionEdidFormResult" />クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="isCanceled">キャンセル処理が行われたか</param>
        /// <param name="edidResult">選択されたEDIDバイト配列</param>
        public SelectTransmissionEdidFormResult(bool isCanceled, byte[] edidResult)
        {
            // IsCanceled and EdidResult are not checked against each other, so EdidResult is null
            // on cancel only if the caller passes null.
            IsCanceled = isCanceled;
            // The array reference is stored as given, so later changes by the caller show up here.
            EdidResult = edidResult;
        }
    }
}
