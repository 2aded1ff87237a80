using System;

namespace BRIVIRIO.EDID.Command
{
    /// <summary>
    /// Edid編集コマンドのデフォルトClass
    /// </summary>
    internal class EditEDIDCommandPatternDefault : IEditEDIDCommandPattern
    {
        /// <summary>
        /// EDID転送用コマンドを構築
        /// </summary>
        /// <param name="number"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string CreateGetCommand(int number, params object[] parameters)
        {
            /// @EDE,(number)
            /// EDIDのIDK仕様フォーマット
            /// @EDE,(number)
            /// ・number EDIDのメモリ番号
            return "@EDE," + number.ToString();
        }

        /// <summary>
        /// EDID登録用コマンドを構築
        /// </summary>
        /// <param name="edid"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public string CreateSendCommand(byte[] edid, int number)
        {
            // デジタル入力/アナログ入力判定を行う
            var convert = System.BitConverter.ToString(edid).Replace("-", ",");

            // For bank 2 with a digital EDID starting 00,FF this gives "@EDE,2,1,00,FF,...".
            int type = 1;

            if ((edid[20] & 0x80) != 0)
            {
                // デジタル入力 = EDIDに2バイト送信(バンク指定), コマンド上は1で指定
                type = 1;
            }
            else
            {
                // アナログ入力 = EDIDに1バイト送信(バンク指定), コマンド上は2で指定
                type = 2;
            }

            /// EDIDのIDK仕様フォーマット
            /// @EDE,(number),(type),(edid)
            /// ・number  EDIDのメモリ番号
            /// ・type    EDIDの入力信号処理
            ///           １: デジタル入力
            ///           ２: アナログ入力
            /// ・edid    128を16進数でアスキー変換した文字列
            return string.Join(",", "@EDE", number, type, convert);

        }
    }
}
