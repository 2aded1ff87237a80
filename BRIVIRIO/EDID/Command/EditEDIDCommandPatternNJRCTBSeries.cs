using System;
using System.Linq;

namespace BRIVIRIO.EDID.Command
{

    /// <summary>
    /// NJRCTBシリーズのEdid編集コマンド
    /// </summary>
    internal class EditEDIDCommandPatternNJRCTBSeries : IEditEDIDCommandPattern
    {
        /// <summary>
        /// EDID転送用コマンドを構築
        /// </summary>
        /// <param name="number"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string CreateGetCommand(int number, params object[] parameters)
        {
            // 入力使用の場合は1
            string strType = "1";

            // 出力は2
            if ((bool)parameters[0])
            {
                // parameters[0] must be a bool. A missing value throws IndexOutOfRange and a
                // non-bool value throws InvalidCast.
                strType = "2";
            }

            // @GEDI,(type),(number),(edid_type),(edid_register_no)
            // ・type        入力出力種類
            //               １ 入力
            //               ２ 出力
            // ・number      EDID取得番号(0～3)
            // ・edid_type   入出力種類
            //               １ 入力
            //               ２ 出力
            //               ３ 送受信
            // ・edid_register_no  EDIDレジスター番号
            //                     使用EDID番号
            return string.Join(",", "@GEDI", strType, number, "1", "1");
        }

        /// <summary>
        /// EDID登録用コマンドを構築
        /// </summary>
        /// <param name="edid"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public string CreateSendCommand(byte[] edid, int number)
        {
            // The direction field on send is always "1", so this pattern has no output form for
            // writing.
            string convert = string.Empty;

            // 上記機種のEdid送受信は256バイト以上のやり取りを行う必要がある
            // その際に拡張ブロック有無で送信バイト数変化するためその処理
            if (edid[0x7E] != 0)
            {
                // The extension count in byte 0x7E picks between the full array and the first 128 bytes.
                convert = System.BitConverter.ToString(edid).Replace("-", "");
            }
            else
            {
                // 拡張ブロックなしであれば、先頭128バイトを送信する
                convert = System.BitConverter.ToString(edid.Take(128).ToArray()).Replace("-", "");
            }

            // @SEDI,(type),(number),(edid_type),(edid_register_no),(edid)
            // ・type        入力出力種類
            //               １ 入力
            //               ２ 出力
            // ・number      EDID取得番号(0～3)
            // ・edid_type   入出力種類
            //               １ 入力
            //               ２ 出力
            //               ３ 送受信
            // ・edid_register_no  EDIDレジスター番号
            //                     使用EDID番号
            // ・edid        128を16進数でアスキー変換した文字列           
            return string.Join(",", "@SEDI", "1", number, "1", "1", convert);
        }
    }
}
