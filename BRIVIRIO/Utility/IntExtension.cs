using System;

namespace BRIVIRIO.Utility
{
    public static class IntExtension
    {
        /// <summary>
        /// Example: 5 gives {1, 0, 1}, most significant bit first. Negative numbers give 32 entries
        /// in two's complement.
        /// </summary>
        public static int[] ToBitArray(this int number)
        {
            var str = Convert.ToString(number, 2);

            var array = new int[str.Length];

            for (var i = 0; i <= str.Length - 1; i++)
            {
               if (!int.TryParse(str.Substring(i, 1), out array[i]))
               {
                   return null;
               }
            }
            return array;
        }

        /// <summary>
        /// Converts a one-based position to a zero-based index, so 1 becomes 0.
        /// </summary>
        public static int NumberToIndex(this int number)
        {
            return number - 1;
        }
    }
}
