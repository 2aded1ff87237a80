using System;
using System.Linq;

namespace BRIVIRIO.EDID.Command
{

    /// <summary>
    /// 受領したIDKコマンドから有効Edidを抽出してbyte配列に変換する機能のデフォルトクラス
    /// </summary>
    internal class EditEDIDResponsePatternDefault : EditEDIDResponsePatternBase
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
        public override bool Validate(string brivirioCommand)
        {
            string[] parameters = new string[512];

            var parametersCount = StringFormat.ConvertCommandToParameters(brivirioCommand, ref parameters);

            // 130 or 131 fields fit one 128-byte block plus 2 or 3 header fields; 258 or 259 fit
            // two blocks.
            return parametersCount == 130 || parametersCount == 131 || parametersCount == 258 || parametersCount == 259;
        }

        /// <summary>
        /// IDKコマンドをパラメータに分割し、受信パラメータの数を絞って、受領したIDKコマンドから有効Edidを抽出してbyte配列に変換する
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="parametersCount"></param>
        /// <returns></returns>
        public override byte[] ConvertToBytes(string[] parameters, int parametersCount)
        {
            // The first two fields are skipped and non-hex fields are dropped, so in a 131-field
            // reply the third header field also gets through if it parses as hex.
            return parameters.Skip(2).Where(s => s != null).Where(s => IsByte(s)).Select(s => System.Convert.ToByte(s, 16)).ToArray();
        }
    }
}
