/*
 * Queries a connected unit for its version information through a BRIVIRIOClient and reports the
 * outcome through one of two callbacks fixed at construction. UpdateVersionInformation sends the
 * standard get command and passes a successful result to SuccessAction. A failed result is handed
 * to the fallback, which resends with the NJR-series command only when the reply is an error reply
 * whose code means the command is unsupported. Every other path ends by giving a result to
 * ErrorAction, so each call invokes one of the two callbacks.
 */
using System;
using BRIVIRIO;
using BRIVIRIO.IO;


namespace EDIDBasicApp
{
    /// <summary>
    /// バージョン情報取得処理を行うクラスです。
    /// NJR系列のバージョン情報取得にも対応しています。
    /// </summary>
    class LoadVersionProcess
    {
        /// <summary>
        /// 開いているポート関連の
        /// <see cref="BRIVIRIOClient"/>を取得、設定するプロパティです。
        /// </summary>
        private BRIVIRIOClient Client { get; set; }

        /// <summary>
        /// バージョン情報の取得成功に伴って、
        /// 行いたいアクションを設定するプロパティです。
        /// </summary>
        private Action<MessageResult> SuccessAction { get; init; }

        /// <summary>
        /// バージョン情報の取得失敗に伴って、
        /// 行いたいアクションを設定するプロパティです。
        /// </summary>
        private Action<MessageResult> ErrorAction { get; init; }

        /// <summary>
        /// The callbacks are init-only, so they cannot be changed after construction; only Client
        /// keeps a setter.
        /// </summary>
        public LoadVersionProcess(
            BRIVIRIOClient client,
            Action<MessageResult> successAction,
            Action<MessageResult> errorAction
            )
        {
            Client = client;
            SuccessAction = successAction;
            ErrorAction = errorAction;
        }

        /// <summary>
        /// バージョン情報の更新を行います。
        /// バージョン情報の取得を行ったうえで、成功した場合はバージョン情報を更新します。
        /// 失敗した場合は失敗したときの処理を行います。
        /// NJRモデル系列に対応している場合は、
        /// 通常のバージョン情報の取得に失敗した場合に、NJRモデルのバージョン情報取得を行います。
        /// </summary>
        public void UpdateVersionInformation()
        {
            // The command is built anew on every call rather than cached.
            string command = VersionInfomationCommand.CreateGetCommand();

            //送信
            MessageResult result = Client.SendToUnitRetry(command, 1, 500);

            //処理結果が失敗の場合
            if (result.IsSuccess == false)
            {
                //NJR系列の対応可否に応じて処理を変える
                IfNeededUpdateVersionInformationInNJRSeries(result);

                //それ以外は処理をしない
                return;
            }

            //通信に成功したら成功したときの処理
            SuccessAction(result);
        }

        /// <summary>
        /// 必要に応じてNJR系列のバージョン情報を更新します。
        /// エラーコードで返信された場合は、
        /// エラー内容が「コマンド未対応」かをチェックし、
        /// 機種が「NJR系列」であったか否かを判定します。
        /// </summary>
        /// <param name="result">処理結果</param>
        private void IfNeededUpdateVersionInformationInNJRSeries(MessageResult result)
        {
            //エラーコマンドとの判定が付かない場合は失敗したときの処理
            if (ErrorCommand.IsErrorCommand(result.Message) == false)
            {
                // A failed result that is not an error reply gets no NJR retry.
                ErrorAction(result);
                return;
            }


            //NJRモデルのコマンドで再送
            if (ErrorCommand.Parse(ProductModel.NJR2200, result.Message) == BRIVIRIOCommandErrorCode.UnsupportedError)
            {
                // The fallback runs only for UnsupportedError, with the code parsed as the NJR2200
                // model; the resend passes 2 where the first send passed 1.
                string command = NJRSeriesVersionInfomationCommand.CreateGetCommand();

                //送信
                MessageResult njrSeriesResult = Client.SendToUnitRetry(command, 2, 500);

                // A retry that fails too goes to ErrorAction.
                if (njrSeriesResult.IsSuccess == false)
                {
                    // ErrorAction gets the NJR reply here, not the original error reply.
                    ErrorAction(njrSeriesResult);
                    return;
                }
                // SuccessAction is shared by both paths, so it may receive a reply to either
                // command.
                SuccessAction(njrSeriesResult);
                return;
            }


            //それ以外は失敗したときの処理
            ErrorAction(result);
        }

    }
}
