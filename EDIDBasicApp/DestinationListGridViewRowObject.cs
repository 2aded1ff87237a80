/*
 * Holds one row of the destination grid. The constructor derives the displayed Product, Version
 * and Destination strings from a VersionInformation and a ConnectionSettings. It keeps both
 * objects so the Send and Read handlers can reach the unit. Only TargetNumber can be set after
 * construction; it starts at 1 and receives the copy number edited in the grid through data
 * binding.
 */
using BRIVIRIO;
using BRIVIRIO.IO;

namespace EDIDBasicApp
{
    /// <summary>送信先リスト DataGridViewに表示するRowオブジェクト</summary>
    internal class DestinationListGridViewRowObject
    {
        #region ********************* プロパティ *********************

        /// <summary>Noフィールド</summary>
        public int Number { get; init; }

        /// <summary>Productフィールド</summary>
        public string Product { get; init; }

        /// <summary>Versionフィールド</summary>
        public string Version { get; init; }

        /// <summary>Destinationフィールド</summary>
        public string Destination { get; init; }

        /// <summary>Target Numberフィールド</summary>
        public decimal TargetNumber { get; set; } = 1;

        /// <summary>バージョン情報</summary>
        public VersionInformation VersionInformation { get; init; }

        /// <summary>接続情報</summary>
        public ConnectionSettings ConnectionSettings { get; init; }

        #endregion

        #region ********************* コンストラクタ *********************
        /// <summary>送信先リスト DataGridViewに表示するRowオブジェクトを初期化する。</summary>
        /// <param name="number">No</param>
        /// <param name="version">バージョン情報</param>
        /// <param name="connectionSettings">接続情報</param>
        public DestinationListGridViewRowObject(int number, VersionInformation version, ConnectionSettings connectionSettings)
        {
            Number = number;
            // Product uses the same ToID value that the grid matches against the copy-number
            // filters.
            Product = version.Model.ToID();
            Version = version.FirmwareVersion;
            // An unsupported connection type throws here, so the row object is never created and
            // the whole grid rebuild fails.
            Destination = GetDestination(connectionSettings);
            VersionInformation = version;
            ConnectionSettings = connectionSettings;
        }

        #endregion

        /// <summary>送信先を取得する。
        /// </summary>
        /// <param name="connectionSettings">接続情報。</param>
        /// <returns>送信先</returns>
        /// <exception cref="NotSupportedException">JSONファイルで指定された接続タイプが未対応。</exception>
        private string GetDestination(ConnectionSettings connectionSettings)
        {
            // A COM connection shows "--". A LAN connection shows its host name, or an empty
            // string when the host name is null.
            return connectionSettings.ConnectionType switch
            {
                ConnectionType.COM => "--",
                ConnectionType.LAN => connectionSettings.LANConnectionSettings.HostName ?? "",
                _ => throw new NotSupportedException(),
            };
        }
    }
}
