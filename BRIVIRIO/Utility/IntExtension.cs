/*
 * Int extensions that split a value into its binary digits and shift a one-based number to a
 * zero-based index.
 */
using System;

namespace BRIVIRIO.Utility
{
    public static class IntExtension
    {
        public static int[] ToBitArray(this int number)
        {
            // 6 gives "110", so bits becomes [1,1,0], most significant first with no leading
            // zeros.
            var binaryText = Convert.ToString(number, 2);

            var bits = new int[binaryText.Length];

            for (var i = 0; i <= binaryText.Length - 1; i++)
            {
               if (!int.TryParse(binaryText.Substring(i, 1), out bits[i]))
               {
                   return null;
               }
            }
            return bits;
        }

        public static int NumberToIndex(this int number)
        {
            return number - 1;
        }
    }
}
