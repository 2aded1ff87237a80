/*
 * Reads EDID data from the unit over the shared BRIVIRIOClient and reports the outcome in message
 * boxes. ReadFromUnit picks one of two paths by model: one sends two get requests and merges both
 * replies, the other sends a single request for the given channel. Each successful reply goes to
 * EditEDIDResponse together with the caller's copy delegate, and the parsed result decides which
 * message box to show. ChangeConnection swaps the client's settings, and later reads use the new
 * ones.
 */
using BRIVIRIO;
using BRIVIRIO.EDID.Command;
using BRIVIRIO.EDIDView;
using BRIVIRIO.IO;
using static BRIVIRIO.EDID.Command.EditEDIDCommand;
using static BRIVIRIO.EDID.Command.EditEDIDResponse;

namespace EDIDBasicApp {
    /// <summary>
    /// Edidを本体から読み出すクラスです。
    /// </summary>
    public class ReadEdidAction {

        /// <summary>
        /// 本体との通信Client
        /// </summary>
        private BRIVIRIOClient Client { get; set; }

        /// <summary>
        /// クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="client">本体との通信Client</param>
        public ReadEdidAction(BRIVIRIOClient client) {
            // Every send in this class goes through this one client, so its connection settings
            // apply to all later reads.
            Client = client;
        }

        /// <summary>
        /// 通信設定を変更します。
        /// </summary>
        /// <param name="connectionSettings">通信設定</param>
        public void ChangeConnection(ConnectionSettings connectionSettings) {
            // Changes the settings on the stored client itself, so the next ReadFromUnit call
            // sends with these settings.
            Client.ChangeConnectionSetting(connectionSettings);
        }

        /// <summary>
        /// Edid情報を読み出します。
        /// </summary>
        /// <param name="version">バージョン情報</param>
        /// <param name="number">CPUチャネル</param>
        /// <param name="updateCopyEdidAction">Edid情報をコピーするデリゲート</param>
        public void ReadFromUnit(VersionInformation version, int number, Predicate<byte[]> updateCopyEdidAction) {
            // Only the model decides the path; in the branch below the channel argument does not
            // pick the requested indexes.
            if (version.Model.IsNJRSeries()) {
                ReadToUnitByMultiCommand(version, number, updateCopyEdidAction);
                return;
            } else {         
                ReadToUnitBySingleCommand(version, number, updateCopyEdidAction);
            }
        }

        /// <summary>
        /// 複数回コマンドを送信して、Edid情報を読み出します。
        /// </summary>
        /// <param name="version">バージョン情報</param>
        /// <param name="number">CPUチャネル</param>
        /// <param name="updateCopyEdidAction">Edid情報をコピーするデリゲート</param>
        private void ReadToUnitByMultiCommand(VersionInformation version, int number, Predicate<byte[]> updateCopyEdidAction) {
            // Requests index 0 first; index 1 is sent only after this one succeeds.
            string command = CreateGetCommand(version.Model, 0);
            // With retryCount 2, the client may retry this send before it returns a failed result.
            MessageResult result1 = Client.SendToUnitRetry(command, retryCount:2);

            // A failure on either request shows one error and returns, so nothing is parsed from
            // half a reply.
            if (!result1.IsSuccess) {
                ShowMessageInError(result1);
                return;
            }

            string command2 = CreateGetCommand(version.Model, 1);
            MessageResult result2 = Client.SendToUnitRetry(command2, retryCount: 2);

            if (!result2.IsSuccess) {
                ShowMessageInError(result2);
                return;
            }

            // Both raw messages reach the parser together, so the EDID is built from the pair
            // rather than from each reply alone.
            IfNeededUpdateEdidAndShowMessageInSuccessByMultiCommand(result1, result2, updateCopyEdidAction);
        }

        /// <summary>
        /// 単一コマンドを送信して、Edid情報を読み出します。
        /// </summary>
        /// <param name="version">バージョン情報</param>
        /// <param name="number">CPUチャネル</param>
        /// <param name="updateCopyEdidAction">Edid情報をコピーするデリゲート</param>
        private void ReadToUnitBySingleCommand(VersionInformation version, int number, Predicate<byte[]> updateCopyEdidAction) {
            // The caller's channel number goes straight into the request.
            string command = CreateGetCommand(version.Model, number);
            MessageResult result = Client.SendToUnitRetry(command, retryCount: 2);

            if (result.IsSuccess) {
                IfNeededUpdateEdidAndShowMessageInSuccessBySingleCommand(result, updateCopyEdidAction);
            } else {
                ShowMessageInError(result);
            }
        }

        /// <summary>
        /// 必要に応じてEdidをコピーして、通信にて成功した旨のMessageBoxを表示します。
        /// </summary>
        /// <param name="result">読み出したメッセージ</param>
        /// <param name="updateCopyEdidAction">Edid情報をコピーするデリゲート</param>
        private void IfNeededUpdateEdidAndShowMessageInSuccessBySingleCommand(MessageResult result, Predicate<byte[]> updateCopyEdidAction) {
            // A reply that is recognized as an error command is reported as an illegal value
            // before any parsing is tried.
            if(ErrorCommand.IsErrorCommand(result.Message)) {
                EDIDSettingsMessageBox.ShowIllegalValueMessage();
                return;
            }

            // The copy delegate is passed to the parser; this method never calls it directly.
            EditEDIDResponseResult response = new EditEDIDResponse(updateCopyEdidAction).Response(result.Message);

            // An InvalidCommand code from the parsed reply counts as an illegal value, not as a
            // communication error.
            if(response.ReceivedBRIVIRIOCommandResult.ErrorCode == BRIVIRIOCommandErrorCode.InvalidCommand) {
                EDIDSettingsMessageBox.ShowIllegalValueMessage();
                return;
            }

            // When the dispatch did not complete, the method returns without showing any message
            // box.
            if (!response.DispatchEdidCompleted) {
                return;
            }

            EDIDConfiguratorMessageBox.ShowCompleteReadEdid();
        }

        /// <summary>
        /// 必要に応じてEdidをコピーして、通信にて成功した旨のMessageBoxを表示します。
        /// </summary>
        /// <param name="result1">読み出したメッセージ1</param>
        /// <param name="result2">読み出したメッセージ2</param>
        /// <param name="updateCopyEdidAction">Edid情報をコピーするデリゲート</param>
        private void IfNeededUpdateEdidAndShowMessageInSuccessByMultiCommand(MessageResult result1, MessageResult result2, Predicate<byte[]> updateCopyEdidAction) {
            // Unlike the single-command path, there is no error-command check before parsing here;
            // the error code checked below is the only rejection.
            EditEDIDResponseResult response = new EditEDIDResponse(updateCopyEdidAction).Response(result1.Message, result2.Message);

            if (response.ReceivedBRIVIRIOCommandResult.ErrorCode == BRIVIRIOCommandErrorCode.InvalidCommand) {
                EDIDSettingsMessageBox.ShowIllegalValueMessage();
                return;
            }

            if (!response.DispatchEdidCompleted) {
                return;
            }

            EDIDConfiguratorMessageBox.ShowCompleteReadEdid();
        }

        /// <summary>
        /// 通信エラーにてメッセージBoxを表示します。
        /// </summary>
        private void ShowMessageInError(MessageResult result) {

            // Splits failures in two: an error-command reply from the unit shows the illegal-value
            // box, and anything else counts as a communication failure.
            if (ErrorCommand.IsErrorCommand(result.Message)) {
                EDIDSettingsMessageBox.ShowIllegalValueMessage();
                return;
            }

            EDIDConfiguratorMessageBox.ShowCommunicationMessage();
        }
    }
}
