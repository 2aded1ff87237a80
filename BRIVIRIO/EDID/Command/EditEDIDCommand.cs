/*
 * Builds the ASCII command strings that read an EDID from a device or write one to it, choosing
 * the string format by product model. The two public switches, CreateGetCommand and
 * CreateSendCommand, each hand the model to a private builder, and models without their own case
 * go to the NJR form when IsNJRSeries is true and otherwise to the MSD form. Read builders only
 * format a bank number and, for NJR-CTB, an input/output flag. Send builders also turn the EDID
 * bytes into hex text: comma-separated for the MSD form and run together for the others. The class
 * holds no state, so calls may come in any order.
 */
using BRIVIRIO;
using System.Linq;

namespace BRIVIRIO.EDID.Command
{

    /// <summary>
    /// EDIDを編集するコマンドの構築を行う
    /// </summary>
    public class EditEDIDCommand
    {
        /// <summary>
        /// ユーザース依存EDIDを返却するIDKコマンドの構築
        /// </summary>
        /// <param name="model">コマンド構築対象機種</param>
        /// <param name="number">ユーザース依存EDID番号</param>
        /// <param name="isOutput">入力、出力種類
        /// <br />Trueは出力用、Falseは入力用</param>
        public static string CreateGetCommand(ProductModel model, int number, bool isOutput = false)
        {
            // Each case returns at once, so no branch falls through. For example, HDC_UHDシリーズ with
            // number 3 yields "@GDG,GED,1,2".
            switch (model)
            {
                case ProductModel.DFSシリーズ:
                case ProductModel.DFSシリーズ2:
                    // The DFS read ignores both number and isOutput, so every bank request
                    // produces the same string.
                    return CreateGetCommandDFSSeries();

                case ProductModel.HDCシリーズ:
                case ProductModel.HDC_UHDシリーズ:
                case ProductModel.HDC_UHDシリーズ_2:
                case ProductModel.HDC_UHDシリーズ_3:
                case ProductModel.HDC_UHDシリーズ_4:
                    return CreateGetCommandHDC_UHDSeries(number);

                case ProductModel.NJRCTBシリーズ:
                    // This is the only branch that passes isOutput on, so the flag has no effect
                    // for any other model.
                    return CreateGetCommandNJRCTBSeries(number, isOutput: isOutput);

                case ProductModel.ICP401UHDプロシリーズ:
                    return CreateGetCommandICP401UHD(number);

                default:
                    // For a model not listed above, IsNJRSeries alone chooses the format, and any
                    // model for which it is false gets the MSD form.
                    if (model.IsNJRSeries())
                    {
                        return CreateGetCommandNJRSeries(number);
                    }
                    else
                    {
                        return CreateGetCommandMSDSeries(number);
                    }
            }
        }

        /// <summary>
        /// MSDシリーズEdidロード用コマンドを構築します
        /// </summary>
        /// <param name="number">ユーザース依存編集番号</param>
        /// <returns></returns>
        public static string CreateGetCommandMSDSeries(int number)
        {
            // For example, number 2 gives "@EDE,2". A negative number is written with its minus
            // sign, because nothing here checks the range.
            return "@EDE," + number.ToString();
        }

        /// <summary>
        /// ICP401UHDプロシリーズEdidロード用コマンドを構築します
        /// </summary>
        /// <param name="number">ユーザース依存編集番号</param>
        /// <returns></returns>
        public static string CreateGetCommandICP401UHD(int number)
        {
            // This is the MSD read form with a fixed third field. For example, number 2 gives
            // "@EDE,2,1".
            return "@EDE," + number.ToString() + ",1";
        }

        /// <summary>
        /// DFSシリーズEdidロード用コマンドを構築します
        /// </summary>
        /// <returns></returns>
        private static string CreateGetCommandDFSSeries()
        {
            return "@GDG,GED,1";
        }

        /// <summary>
        /// HDCシリーズ、HDC_UHDシリーズ、ICP-d308UHDシリーズEdidロード用コマンドを構築します
        /// </summary>
        /// <returns></returns>
        private static string CreateGetCommandHDC_UHDSeries(int number)
        {
            // The device counts banks from zero, as in the matching send form.
            return "@GDG,GED,1," + (number - 1).ToString();
        }

        /// <summary>
        /// NJR-CTBシリーズの入出力別Edidロード用コマンドを構築します
        /// </summary>
        /// <returns></returns>
        private static string CreateGetCommandNJRCTBSeries(int number, bool isOutput)
        {
            // 入力使用の場合は1
            string type = "1";

            // 出力は2
            if (isOutput)
            {
                type = "2";
            }

            // Number is sent unchanged, not shifted to zero-based. For example, number 0 as output
            // gives "@GEDI,2,0,1,1".
            return "@GEDI," + type + "," + number.ToString() + ",1,1";
        }

        /// <summary>
        /// NJR-CTBシリーズ以外のNJRシリーズのEdidロード用コマンドを構築します
        /// </summary>
        /// <returns></returns>
        private static string CreateGetCommandNJRSeries(int number)
        {
            // For example, number 1 gives "@GME,1,1".
            return "@GME,1," + number.ToString();
        }

        /// <summary>
        /// Edidを登録するIDKコマンドの構築
        /// </summary>
        /// <param name="model">コマンド構築対象機種</param>
        /// <param name="edid">登録指定Edid</param>
        /// <param name="number">Edidバンク</param>
        /// <returns></returns>
        public static string CreateSendCommand(ProductModel model, byte[] edid, int number)
        {
            // ICP401UHDプロシリーズ has no case in this switch, so its send command is chosen by the
            // default branch.
            switch (model)
            {
                case ProductModel.DFSシリーズ:
                case ProductModel.DFSシリーズ2:
                    // Number is not passed on, so the DFS send string carries no bank field.
                    return CreateSendCommandDFSSeries(edid);

                case ProductModel.HDCシリーズ:
                case ProductModel.HDC_UHDシリーズ:
                case ProductModel.HDC_UHDシリーズ_2:
                case ProductModel.HDC_UHDシリーズ_3:
                case ProductModel.HDC_UHDシリーズ_4:
                    return CreateSendCommandHDC_UHDSeries(edid, number);
                    
                case ProductModel.NJRCTBシリーズ:
                    return CreateSendCommandNJRCTBSeries(edid, number);

                default:
                    if (model.IsNJRSeries())
                    {
                        return CreateSendCommandNJRSeries(edid, number);
                    }
                    else
                    {
                        return CreateSendCommandMSDSeries(edid, number);
                    }
            }
        }

        /// <summary>
        /// MSDシリーズ送信用コマンドを構築します
        /// </summary>
        /// <param name="edid"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        private static string CreateSendCommandMSDSeries(byte[] edid, int number)
        {
            // BitConverter.ToString writes each byte as two uppercase hex digits joined by dashes.
            // Swapping the dashes for commas makes one field per byte, so {0x00, 0xFF} becomes
            // "00,FF".
            var convert = System.BitConverter.ToString(edid).Replace("-", ",");

            int type = 1;

            // Under the EDID standard, bit 7 of byte 20 marks a digital video input. An array
            // shorter than 21 bytes throws here.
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

            // For example, bank 1 with a digital EDID gives "@EDE,1,1,00,FF,…", followed by one
            // field for every byte of the array.
            return "@EDE," + number.ToString() + "," + type.ToString() + "," + convert;
        }

        /// <summary>
        /// DFSシリーズ送信用コマンドを構築します
        /// </summary>
        /// <param name="edid"></param>
        /// <returns></returns>
        private static string CreateSendCommandDFSSeries(byte[] edid)
        {
            string convert = string.Empty;

            // 拡張ブロック有無確認
            if (edid[0x7E] != 0)
            {
                // Byte 0x7E counts extension blocks, so the whole array is sent, not just the first
                // 128 bytes. A shorter array than 127 bytes throws on this index.
                convert = System.BitConverter.ToString(edid).Replace("-", "");
            }
            else
            {
                // 拡張ブロックなしであれば、先頭128バイトを送信する
                convert = System.BitConverter.ToString(edid.Take(128).ToArray()).Replace("-", "");
            }

            // A 128-byte EDID becomes 256 hex characters with no separators after "@SDG,SED,".
            return "@SDG,SED," + convert;
        }

        /// <summary>
        /// HDCシリーズ、HDC_UHDシリーズ、ICP-d308UHDプロ向け送信用コマンドを構築します
        /// </summary>
        /// <param name="edid">送信Edid</param>
        /// <param name="number">編集No</param>
        /// <returns></returns>
        private static string CreateSendCommandHDC_UHDSeries(byte[] edid, int number)
        {
            // Unlike the DFS and NJR-CTB builders, this one does not check byte 0x7E, so the whole
            // array is always sent.
            string convert = System.BitConverter.ToString(edid).Replace("-", "");

            // For example, number 1 with a 128-byte EDID gives "@SDG,SED,0," followed by 256 hex
            // characters.
            return "@SDG,SED," + (number - 1).ToString() + "," + convert;
        }

        // NJRシリーズ用Edid送信用コマンドの構築メソッド
        /// <summary>
        /// NJR-CTBシリーズ用送信用コマンドを構築します
        /// </summary>
        /// <param name="edid">送信Edid</param>
        /// <param name="number">編集No</param>
        /// <returns></returns>
        private static string CreateSendCommandNJRCTBSeries(byte[] edid, int number)
        {
            string convert = string.Empty;

            // 上記機種のEdid送受信は256バイト以上のやり取りを行う必要がある
            // その際に拡張ブロック有無で送信バイト数変化するためその処理
            if (edid[0x7E] != 0)
            {
                // A nonzero extension count sends the entire array, however long it is. For
                // example, 256 bytes become 512 hex characters.
                convert = System.BitConverter.ToString(edid).Replace("-", "");
            }
            else
            {
                // 拡張ブロックなしであれば、先頭128バイトを送信する
                convert = System.BitConverter.ToString(edid.Take(128).ToArray()).Replace("-", "");
            }

            // NJRシリーズは1のみ
            return "@SEDI,1," + number.ToString() + ",1,1," + convert;
        }

        // NJRシリーズ用Edid送信用コマンドの構築メソッド

        /// <summary>
        /// NJR-CTBシリーズ以外のNJRシリーズ、ICP-d308UHDプロ、ICP-d308UHDプロ60Hz以下用送信用コマンドを構築します
        /// </summary>
        /// <param name="edid">送信Edid</param>
        /// <param name="number">編集No</param>
        /// <returns></returns>
        private static string CreateSendCommandNJRSeries(byte[] edid, int number)
        {
            // 1個目なら先頭128バイトを
            // 2個目なら128バイト目以降を送信する
            string convert = number == 0
                                ? System.BitConverter.ToString(edid.Take(128).ToArray()).Replace("-", "")
                                : System.BitConverter.ToString(edid.Skip(128).Take(128).ToArray()).Replace("-", "");


            // Number both picks the block and is written as the bank field. Number 0 sends bytes
            // 0–127, and any other value sends bytes 128–255. With a 128-byte array, a nonzero
            // number leaves the data field empty.
            return "@SME,0," + number.ToString() + "," + convert;
        }

    }
}
