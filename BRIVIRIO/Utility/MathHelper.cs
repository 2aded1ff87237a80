/*
 * Integer helpers: greatest common divisor by Euclid's remainder loop, and a test for whether a
 * double has no fractional part.
 */
using System;

namespace BRIVIRIO.Utility
{
    public static class MathHelper
    {
        public static int EuclideanAlgorithm(int value1, int value2)
        {
            // The larger value becomes m: (12, 18) gives m=18, n=12, r=6, then m=12, n=6, r=0, so
            // 6 is returned. A zero argument leaves n at 0, and the method throws
            // ArgumentException.
            int m = value1 < value2 ? value2 : value1;
            int n = value1 < value2 ? value1 : value2;
            int r = -1;
            while (n != 0)
            {
                r = m % n;

                if (r == 0)
                {
                    break;
                }
                m = n;
                n = r;
            }
            if (n != 0)
            {
                return n;
            }
            else
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// 数字が整数であるかの？
        /// </summary>
        /// <param name="value">判定する数字</param>
        /// <returns>true:整数|false:整数ではない</returns>
        public static bool IsWholeNumber(double value)
        {
            if ((value - Math.Floor(value)) != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
