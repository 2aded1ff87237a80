using System;
using System.Linq;

namespace BRIVIRIO.Utility
{
    public static class StringHelper
    {
        /// <summary>
        /// Returns the text between the first startDesignation and the first lastDesignation after it.
        /// Example: "a[xy]b" with "[" and "]" gives "xy".
        /// </summary>
        public static string ExtractParameterText(string text, string startDesignation, string lastDesignation)
        {
            var startPosition = text.IndexOf(startDesignation) + startDesignation.Length;
            var length = text.IndexOf(lastDesignation, startPosition) - startPosition;

            return text.Substring(startPosition, length);
        }
        /// <summary>
        /// Returns everything after the first startDesignation up to the end of text.
        /// </summary>
        public static string ExtractParameterText(string text, string startDesignation)
        {
            var startPosition = text.IndexOf(startDesignation) + startDesignation.Length;
            var length = text.Length - startPosition;

            return text.Substring(startPosition, length);
        }

        /// <summary>
        /// True only for text that parses as a 32-bit int under the current culture, so values out
        /// of that range give false.
        /// </summary>
        public static bool IsNumberText(this string text)
        {
            return int.TryParse(text, out _);
        }
    }
}
