/*
 * Recognises an NJR-CTB EDID reply and decodes its last field, one run of hex characters, into
 * bytes. Validate accepts 5 or 6 fields whose last field has 256 or 512 characters. It throws
 * ArgumentException when the count fits but that field is null or the wrong length, and returns
 * false for any other count. ConvertToBytes then splits the same last field into two-character
 * pairs.
 */
using System;
using System.Linq;

namespace BRIVIRIO.EDID.Command
{
    /// <summary>
    /// 受領したIDKコマンドから有効Edidを抽出してbyte配列に変換する機能のNJRシリーズクラス
    /// </summary>
    internal class EditEDIDResponsePatternNJRCTB : EditEDIDResponsePatternBase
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

            // Only the last field, at index 4 or 5, is checked here. The earlier fields are
            // neither inspected nor decoded.
            if (parametersCount == 5)
            {
                if (parameters[4] == null)
                    throw new ArgumentException();

                if (parameters[4].Length != 256 && parameters[4].Length != 512)
                    throw new ArgumentException();

                return true;
            }
            else if (parametersCount == 6)
            {
                if (parameters[5] == null)
                    throw new ArgumentException();

                if (parameters[5].Length != 256 && parameters[5].Length != 512)
                    throw new ArgumentException();

                return true;
            }

            // Returning false lets the next pattern be tried.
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

            // Integer division drops a trailing odd character. For example, 512 characters give
            // 256 pairs.
            var length = hexText.Length / 2;
            // 256 slots fit the 512-character maximum that Validate allows.
            var pairs = new string[256];
            for (int i = 0; i < length; i++)
            {
                pairs[i] = hexText.Substring(i * 2, 2);
            }

            // Null slots and pairs that are not hex are dropped, so a 256-character field gives at
            // most 128 bytes.
            return pairs.Where(s => s != null).Where(s => IsByte(s)).Select(s => System.Convert.ToByte(s, 16)).ToArray();
        }

    }
}
