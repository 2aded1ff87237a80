using System;
using System.Linq;

namespace BRIVIRIO.EDID.Command
{

    /// <summary>
    /// HDCシリーズのEdid編集コマンド
    /// </summary>
    internal class EditEDIDCommandPatternHDCSeries : IEditEDIDCommandPattern
    {
        /// <summary>
        /// EDID転送用コマンドを構築
        /// </summary>
        /// <param name="number"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string CreateGetCommand(int number, params object[] parameters)
        {
            return string.Join(",", "@GDG,GED,1", number - 1);
        }

        /// <summary>
        /// EDID登録用コマンドを構築
        /// </summary>
        /// <param name="edid"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public string CreateSendCommand(byte[] edid, int number)
        {
            /// @SDG,SED,(number),(edid)
            /// EDIDのIDK仕様フォーマット
            /// @SDG,SED,(number),(edid)
            /// ・number  EDIDのメモリ番号
            /// ・edid    128を16進数でアスキー変換した文字列
            string convert = System.BitConverter.ToString(edid).Replace("-", "");

            // The bank number is zero-based on the device: number 1 becomes "@SDG,SED,0,...". This
            // differs from the utility's DFS send form, which sends no number.
            return string.Join(",", "@SDG,SED", number - 1, convert);
        }
    }
}
