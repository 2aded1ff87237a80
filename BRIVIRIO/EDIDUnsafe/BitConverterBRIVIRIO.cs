using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// BitConverterのExtension
    /// </summary>
    public static class BitConverterBRIVIRIO
    {
        /// <summary>
        /// dobule型の値を2進数表記のstring型変換する
        /// </summary>
        /// <param name="value">入力値</param>
        public static string ToBinaryString(double value)
        {
            string result = string.Empty;
            double subValue = value;
            // Only the first ten fractional bits are produced; for example, 0.75 gives
            // "1100000000". The value is expected to be within 0 <= value < 1.
            for (int i = 0; i <= 9; i++)
            {
                subValue = subValue * 2;
                string value2 = 1 <= subValue ? "1" : "0";
                result += value2;

                if (value2 == "1")
                {
                    subValue = subValue - 1;
                }
            }

            return result;
        }

        /// <summary>
        /// 2進数表記のstringをdobule型に変換する
        /// </summary>
        /// <param name="string1">入力値</param>
        public static double BinaryStringToDouble(string string1)
        {
            double result = 0;
            for (int i = 0; i <= string1.Length - 1; i++)
            {
                if (string1[i] == '1')
                {
                    // The first character is the 1/2 bit, so "11" gives 0.5 + 0.25 = 0.75.
                    result += 0.5 / Math.Pow(2, i);
                }
            }

            return result;
        }

        /// <summary>
        /// バイトから指定した範囲の値を抽出
        /// </summary>
        /// <param name="parameter">入力値</param>
        /// <param name="startIndex">開始位置</param>
        /// <param name="count">個数</param>
        public static int ExractValue(byte parameter,int startIndex,int count)
        {
            // startIndex counts from the most significant bit: ExractValue(0x4F, 2, 6) returns 15.
            return Convert.ToInt32(Convert.ToString(parameter, 2).PadLeft(8, '0').Substring(startIndex, count), 2);
        }
    }
}
