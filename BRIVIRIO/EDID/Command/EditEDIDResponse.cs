/*
 * Turns a device's EDID reply into bytes, hands them to a caller-supplied predicate, and wraps the
 * outcome in an EditEDIDResponseResult. ConvertToBytes tries each subclass of
 * EditEDIDResponsePatternBase that TypeHelper yields, and the first one whose Validate accepts the
 * reply splits and decodes it. One Response overload handles a single reply. The other joins two
 * block replies into one EDID. The predicate's bool becomes the success flag of the result.
 */
using BRIVIRIO.Command;
using BRIVIRIO.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIVIRIO.EDID.Command
{

    /// <summary>
    /// EDIDを編集するコマンドのレスポンスを実施する
    /// </summary>
    public class EditEDIDResponse
    {
        /// <summary>
        /// Edid編集コマンド応答時に実施するアクション
        /// </summary>
        private Predicate<byte[]> DispatchEdidPredicate { get; set; }

        /// <summary>
        /// EDIDを編集するコマンドのレスポンスインスタンスの構築
        /// </summary>
        /// <param name="dispatchEdidAction"></param>
        public EditEDIDResponse(Predicate<byte[]> dispatchEdidAction)
        {
            // Both Response overloads call this predicate directly, so it has to be set before any
            // reply arrives.
            DispatchEdidPredicate = dispatchEdidAction;
        }

        /// <summary>
        /// 応答の受理処理を実施
        /// </summary>
        /// <param name="brivirioCommand"></param>
        /// <returns></returns>
        public EditEDIDResponseResult Response(string brivirioCommand)
        {
            var bytesOrNull = ConvertToBytes(brivirioCommand);

            // A null means the matched pattern produced no array. The reply is then reported with
            // the Internal code and the predicate is never called.
            if (bytesOrNull == null)
            {
                return new EditEDIDResponseResult(new ReceivedBRIVIRIOCommandResult(brivirioCommand, BRIVIRIOCommandErrorCode.Internal), false);
            }

            var receivedBRIVIRIOCommandResult = new ReceivedBRIVIRIOCommandResult(brivirioCommand, BRIVIRIOCommandErrorCode.Success);

            // The error code is already Success at this point, so a false from the predicate shows
            // up only in the result's flag.
            var isSuccess = DispatchEdidPredicate(bytesOrNull);

            return new EditEDIDResponseResult(receivedBRIVIRIOCommandResult, isSuccess);
        }

        /// <summary>
        /// 応答の受理処理を実施（2block対応Edid）
        /// </summary>
        /// <param name="block0Command"></param>
        /// <param name="block1Command"></param>
        /// <returns></returns>
        public EditEDIDResponseResult Response(string block0Command, string block1Command)
        {
            var bytesOrNullBlock0 = ConvertToBytes(block0Command);

            if (bytesOrNullBlock0 == null)
            {
                return new EditEDIDResponseResult(new ReceivedBRIVIRIOCommandResult(block0Command, BRIVIRIOCommandErrorCode.Internal), false);
            }

            // Block 1 is converted only after block 0 has decoded, so a failure in block 0 leaves
            // block 1 unexamined.
            var bytesOrNullBlock1 = ConvertToBytes(block1Command);
            if (bytesOrNullBlock1 == null)
            {
                return new EditEDIDResponseResult(new ReceivedBRIVIRIOCommandResult(block1Command, BRIVIRIOCommandErrorCode.Internal), false);
            }

            // 各ブロックの先頭128バイトを連結してEdidを格納する
            var edid = bytesOrNullBlock0.Take(128).Concat(bytesOrNullBlock1.Take(128)).ToArray();

            // The recorded text is both replies joined by a comma. Because of Take(128), two
            // 256-byte replies still give a 256-byte EDID: the first 128 bytes of each.
            var receivedBRIVIRIOCommandResult = new ReceivedBRIVIRIOCommandResult($"{block0Command},{block1Command}", BRIVIRIOCommandErrorCode.Success);

            var isSuccess = DispatchEdidPredicate(edid);

            return new EditEDIDResponseResult(receivedBRIVIRIOCommandResult, isSuccess);
        }

        /// <summary>
        /// 受領したIDKコマンドから有効Edidを抽出してbyte配列に変換する
        /// </summary>
        /// <param name="brivirioCommand">受領したIDKコマンド</param>
        /// <returns></returns>
        public static byte[] ConvertToBytes(string brivirioCommand)
        {
            // If a pattern's Validate throws, the exception leaves this loop, and any pattern
            // after it is never tried.
            foreach (var pattern in TypeHelper.GetImplementInstances<EditEDIDResponsePatternBase>().Where(s => s.GetType() != typeof(EditEDIDResponsePatternBase)))
            {
                if (pattern.Validate(brivirioCommand))
                {
                    // The array is filled by reference, and the returned count tells the pattern
                    // how many slots are in use.
                    string[] parameters = new string[512];

                    var parametersCount = StringFormat.ConvertCommandToParameters(brivirioCommand, ref parameters);

                    return pattern.ConvertToBytes(parameters, parametersCount);
                }
            }

            // Neither Response overload catches this, so a reply that no pattern accepts reaches
            // their callers as an exception.
            throw new KeyNotFoundException();
        }
    }
}
