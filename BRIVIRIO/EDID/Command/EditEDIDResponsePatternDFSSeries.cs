/*
 * Recognises a DFS-style EDID reply by its field count and the length of its last field, then
 * decodes that field, one unbroken run of hex characters, into bytes. Validate accepts a reply
 * only when the count is 2, 3 or 4 and the last field is valid. It throws ArgumentException when
 * the count fits but the field is null or the wrong length, and returns false for any other count.
 * ConvertToBytes assumes that check has passed and reads the same last field.
 */
using System;
using System.Linq;

namespace BRIVIRIO.EDID.Command
{
    /// <summary>
    /// 受領したIDKコマンドから有効Edidを抽出してbyte配列に変換する機能のDFSシリーズクラス
    /// </summary>
    internal class EditEDIDResponsePatternDFSSeries : EditEDIDResponsePatternBase
    {
        /// <summary>
        /// IDKコマンドを検証する
        /// </summary>
        /// <param name="brivirioCommand">IDKコマンド
        /// <br />@EDE,P[,EdidBlock0
        /// <br />@EDE,P,1[,EdidBlock0
        /// <br />@EDE,P,2[,EdidBlock0
        /// <br />@EDE,P,1,E[,EdidBlock0
        /// <br />@EDE,P,2,E[,EdidBlock0
        /// <br />EdidBlock0：128バイトのバイナリデータを2進数16進数でアスキー文字列に置き換えた2つの文字<br /> 
        /// 配列型のため、文字列長を128倍した値になる</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public override bool Validate(string brivirioCommand)
        {
            string[] parameters = new string[512];

            var parametersCount = StringFormat.ConvertCommandToParameters(brivirioCommand, ref parameters);

            // Each branch checks the field at index count minus one, which is the same field
            // ConvertToBytes decodes.
            if (parametersCount == 2)
            {
                if (parameters[1] == null)
                    throw new ArgumentException();

                // 256 characters hold one 128-byte block and 512 hold two blocks, at two hex
                // digits per byte.
                if (parameters[1].Length != 256 && parameters[1].Length != 512)
                    throw new ArgumentException();

                return true;
            }
            else if (parametersCount == 3)
            {
                if (parameters[2] == null)
                    throw new ArgumentException();

                if (parameters[2].Length != 256 && parameters[2].Length != 512)
                    throw new ArgumentException();

                return true;
            }
            else if (parametersCount == 4)
            {
                if (parameters[3] == null)
                    throw new ArgumentException();

                if (parameters[3].Length != 256 && parameters[3].Length != 512)
                    throw new ArgumentException();

                return true;
            }

            // False, unlike the throws above, lets the caller go on and try the next pattern.
            return false;
        }

        /// <summary>
        /// IDKコマンドをパラメータに分割し、受信パラメータの数を絞って、受領したIDKコマンドから有効Edidを抽出してbyte配列に変換する
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="parametersCount"></param>
        /// <returns></returns>
        public override byte[] ConvertToBytes(string[] parameters, int parametersCount)
        {
            var hexText = parameters[parametersCount - 1];

            // Integer division drops a trailing odd character. A field longer than 512 characters
            // would overrun the 256 slots below, so only the length check in Validate keeps this
            // in range.
            var length = hexText.Length / 2;
            // 256 slots hold the two-character pairs for up to 512 characters. The unused slots
            // stay null and are dropped before the IsByte filter.
            var pairs = new string[256];
            for (int i = 0; i < length; i++)
            {
                pairs[i] = hexText.Substring(i * 2, 2);
            }

            // Pairs that are not valid hex are skipped without notice, so the result can be
            // shorter than half the field length. For example, "00FF" gives {0x00, 0xFF}.
            return pairs.Where(s => s != null).Where(s => IsByte(s)).Select(s => System.Convert.ToByte(s, 16)).ToArray();
        }
    }
}
