using System;
using System.Linq;

namespace BRIVIRIO.EDID.Command
{
    /// <summary>
    /// DFSシリーズのEdid編集コマンド
    /// </summary>
    internal class EditEDIDCommandPatternDFSSeries : IEditEDIDCommandPattern
    {
        /// <summary>
        /// EDID転送用コマンドを構築
        /// </summary>
        /// <param name="number"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string CreateGetCommand(int number, params object[] parameters)
        {
            // Number and parameters are ignored, so every call reads the same fixed target.
            return "@GDG,GED,1";
        }

        /// <summary>
        /// EDID登録用コマンドを構築
        /// </summary>
        /// <param name="edid"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public string CreateSendCommand(byte[] edid, int number)
        {
            // The whole array is sent. Unlike the utility's DFS form, there is no check of byte
            // 0x7E and no trimming to 128 bytes.
            string convert = System.BitConverter.ToString(edid).Replace("-", "");

            /// @SDG,SED,(number),(edid)
            /// EDIDのIDK仕様フォーマット
            /// @SDG,SED,(number),(edid)
            /// ・item1(number)   EDIDのメモリ番号
            /// ・item2(edid)     128を16進数でアスキー変換した文字列
            return string.Join(",", "@SDG,SED", number - 1, convert);
        }
    }
}
