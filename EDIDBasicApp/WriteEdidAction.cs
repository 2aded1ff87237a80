using BRIVIRIO;
using BRIVIRIO.EDID.Command;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.IO;

namespace EDIDBasicApp
{
    /// <summary>
    /// WriteEdidActionを実行するクラス
    /// </summary>
    public class WriteEdidAction
    {
        /// <summary>
        /// IDKクライアントを設定・取得する
        /// </summary>
        private BRIVIRIOClient Client { get; set; }

        /// <summary>
        /// WriteEdidActionの初期化をする
        /// </summary>
        /// <param name="client">BRIVIRIOClient</param>
        public WriteEdidAction(BRIVIRIOClient client)
        {
            Client = client;
        }

        /// <summary>
        /// 接続設定を変更する
        /// </summary>
        /// <param name="connectionSettings">接続設定</param>
        public void ChangeConnection(ConnectionSettings connectionSettings)
        {
            Client.ChangeConnectionSetting(connectionSettings);
        }

        /// <summary>
        /// 指定した機器にEDIDを書き込む
        /// </summary>
        /// <param name="version">バージョン情報</param>
        /// <param name="number">割り当て番号</param>
        /// <param name="edid">EDID</param>
        /// <returns>WriteEdidActionResult</returns>
        public WriteEdidActionResult WriteToUnit(VersionInformation version, int number, byte[] edid)
        {
            // Models in the NJR series take the data in two commands; all other models take one
            // command addressed by the assigned number.
            if (version.Model.IsNJRSeries())
            {
                return WriteToUnitByMultiCommand(version, edid);
            }
            return WriteToUnitBySingleCommand(version, number, edid);
        }

        /// <summary>
        /// 複数コマンドで機器にEDIDを書き込む
        /// </summary>
        /// <param name="version">バージョン情報</param>
        /// <param name="edid">EDID</param>
        /// <returns>WriteEdidActionResult</returns>
        private WriteEdidActionResult WriteToUnitByMultiCommand(VersionInformation version, byte[] edid)
        {
            // The NJR series always sends two parts, indexes 0 and 1, and ignores the caller's
            // number; part 1 is sent only after part 0 succeeds.
            string sendCommand = EditEDIDCommand.CreateSendCommand(version.Model, edid, 0);
            // Each send goes through SendToUnitRetry with arguments 2 and 500, the same values
            // used by every write path here.
            var messageResult = Client.SendToUnitRetry(sendCommand, 2, 500);

            // As in the single-command path, a reply that is an error command is a rejection even
            // when the send succeeded, and the second part is not sent.
            if (!messageResult.IsSuccess || ErrorCommand.IsErrorCommand(messageResult.Message))
            {
                return ShowMessageInError(messageResult);
            }

            sendCommand = EditEDIDCommand.CreateSendCommand(version.Model, edid, 1);

            messageResult = Client.SendToUnitRetry(sendCommand, 2, 500);

            if (!messageResult.IsSuccess || ErrorCommand.IsErrorCommand(messageResult.Message))
            {
                return ShowMessageInError(messageResult);
            }

            return WriteEdidActionResult.Completed;
        }

        /// <summary>
        /// 単一のコマンドで機器にEDIDを書き込む
        /// </summary>
        /// <param name="version">バージョン情報</param>
        /// <param name="number">割り当て番号</param>
        /// <param name="edid">EDID</param>
        /// <returns>WriteEdidActionResult</returns>
        private WriteEdidActionResult WriteToUnitBySingleCommand(VersionInformation version, int number, byte[] edid)
        {
            string sendCommand = EditEDIDCommand.CreateSendCommand(version.Model, edid, number);

            var messageResult = Client.SendToUnitRetry(sendCommand, 2, 500);

            if (messageResult.IsSuccess)
            {
                // A send can succeed at the transport level while the unit replies with an error
                // command, so a successful reply is still checked for rejection of the value.
                if (ErrorCommand.IsErrorCommand(messageResult.Message))
                {
                    return WriteEdidActionResult.IllegalValueError;
                }
                return WriteEdidActionResult.Completed;
            }

            return ShowMessageInError(messageResult);
        }

        /// <summary>
        /// メッセージと共にエラーを表示させる
        /// </summary>
        /// <param name="result">MessageResult</param>
        /// <returns>WriteEdidActionResult</returns>
        private WriteEdidActionResult ShowMessageInError(MessageResult result)
        {
            // A failed send whose message is an error command counts as a rejected value; any
            // other failure is reported as a communication error.
            if (ErrorCommand.IsErrorCommand(result.Message))
            {
                return WriteEdidActionResult.IllegalValueError;
            }

            return WriteEdidActionResult.CommunicationError;
        }
    }
}
