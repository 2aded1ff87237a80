/*
 * Converts between integer codes, single printable characters and two-digit hex strings. The 34
 * non-printing codes (0–32 and 127) are written as control-character names such as "NUL", "LF" or
 * "SP" instead of as characters. ToAsciiString turns a number into that text, ToHexString turns
 * the text back into the code as uppercase hex, and IsHexString reports whether ToHexString
 * accepts a string. Both directions go through NotDisplayedAsciiCharacter and its GetString
 * extension for the non-printing codes, so the enum member names are the only accepted spellings.
 * Example round trip: ToAsciiString(10) gives "LF", and ToHexString("LF") gives "0A".
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace BRIVIRIO.Utility
{
    public static class AsciiCode
    {
        /// <summary>
        /// Numbers 33–126 return the character itself, so 65 gives "A", and 0–32 and 127 return a
        /// name, so 32 gives "SP". Anything else, such as 128 or -1, throws ArgumentException.
        /// </summary>
        public static string ToAsciiString(int decimalNumber)
        {
            if (33 <= decimalNumber && decimalNumber <= 126)
            {
                return ((char)decimalNumber).ToString();
            }
            else if (0 <= decimalNumber && decimalNumber <= 32 || decimalNumber == 127)
            {
                // Every code in 0–32 and 127 has an enum member, so this lookup always finds a
                // name.
                return SearchAsciiStringInNotDisplay(decimalNumber);
            }
            else
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Returns two uppercase hex digits of the code: "A" gives "41", "~" gives "7E", "CR" gives
        /// "0D". Names must match exactly, so "cr" or a literal space or tab character throws
        /// ArgumentException instead of returning a code.
        /// </summary>
        public static string ToHexString(string asciiCode)
        {
            string result = string.Empty;

            if (asciiCode.Length == 1)
            {
                // The class [!-~] spans codes 33–126, the same printable range that ToAsciiString
                // returns as plain characters.
                Regex regex = new Regex("^[!-~]+$");
                if (regex.IsMatch(asciiCode))
                {
                    // X2 pads to two digits, so "!" (33) gives "21".
                    result = Convert.ToInt32(asciiCode[0]).ToString("X2");
                }
                else
                {
                    result = GetHexStringByNotDisplayedAsciiCharacter(asciiCode);
                }
            }
            else
            {
                // Strings of two or more characters are treated only as control names, e.g. "DEL"
                // gives "7F".
                result = GetHexStringByNotDisplayedAsciiCharacter(asciiCode);
            }
            return result;
        }

        /// <summary>
        /// True exactly when ToHexString returns without ArgumentException, so "A" and "ESC" give
        /// true while "Z1" or "esc" give false.
        /// </summary>
        public static bool IsHexString(this string asciiCode)
        {
            try
            {
                AsciiCode.ToHexString(asciiCode);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares the input with each member's GetString name using ordinal, case-sensitive
        /// string equality. The matching member's numeric value becomes the hex result, and when
        /// nothing matches it throws ArgumentException.
        /// </summary>
        private static string GetHexStringByNotDisplayedAsciiCharacter(string asciiCode)
        {
            foreach (NotDisplayedAsciiCharacter value in Enum.GetValues(typeof(NotDisplayedAsciiCharacter)))
            {
                if (asciiCode == value.GetString())
                {
                    return ((int)value).ToString("X2");
                }
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Reverse lookup from a code to its member name by linear scan; the first member with an
        /// equal value wins, and each value in the enum is distinct.
        /// </summary>
        private static string SearchAsciiStringInNotDisplay(int decimalNumber)
        {
            var result = string.Empty;
            foreach (NotDisplayedAsciiCharacter value in Enum.GetValues(typeof(NotDisplayedAsciiCharacter)))
            {
                if (decimalNumber == (int)value)
                {
                    result = value.GetString();
                    break;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Members cover 0x00–0x1F plus space (0x20) and delete (0x7F), each valued at its ASCII code,
    /// so casting a member to int gives the code used for hex output.
    /// </summary>
    public enum NotDisplayedAsciiCharacter
    {
        NUL = 0x00, SOH = 0x01, STX = 0x02, ETX = 0x03, EOT = 0x04, ENQ = 0x05, ACK = 0x06, BEL = 0x07,
        BS = 0x08, HT = 0x09, LF = 0x0A, VT = 0x0B, FF = 0x0C, CR = 0x0D, SO = 0x0E, SI = 0x0F,
        DLE = 0x10, DC1 = 0x11, DC2 = 0x12, DC3 = 0x13, DC4 = 0x14, NAK = 0x15, SYN = 0x16, ETB = 0x17,
        CAN = 0x18, EM = 0x19, SUB = 0x1A, ESC = 0x1B, FS = 0x1C, GS = 0x1D, RS = 0x1E, US = 0x1F,

        SP = 0x20, DEL = 0x7f,
    }

    public static class NotDisplayedAsciiCharacterExtension
    {
        /// <summary>
        /// Maps each member to its own identifier through nameof, so renaming a member renames its
        /// text too. A member added to the enum needs a case here. An int cast with no member, such
        /// as (NotDisplayedAsciiCharacter)65, reaches default and throws ArgumentException.
        /// </summary>
        public static string GetString(this NotDisplayedAsciiCharacter target)
        {
            switch (target)
            {
                case NotDisplayedAsciiCharacter.NUL:
                    return nameof(NotDisplayedAsciiCharacter.NUL);
                case NotDisplayedAsciiCharacter.SOH:
                    return nameof(NotDisplayedAsciiCharacter.SOH);
                case NotDisplayedAsciiCharacter.STX:
                    return nameof(NotDisplayedAsciiCharacter.STX);
                case NotDisplayedAsciiCharacter.ETX:
                    return nameof(NotDisplayedAsciiCharacter.ETX);
                case NotDisplayedAsciiCharacter.EOT:
                    return nameof(NotDisplayedAsciiCharacter.EOT);
                case NotDisplayedAsciiCharacter.ENQ:
                    return nameof(NotDisplayedAsciiCharacter.ENQ);
                case NotDisplayedAsciiCharacter.ACK:
                    return nameof(NotDisplayedAsciiCharacter.ACK);
                case NotDisplayedAsciiCharacter.BEL:
                    return nameof(NotDisplayedAsciiCharacter.BEL);
                case NotDisplayedAsciiCharacter.BS:
                    return nameof(NotDisplayedAsciiCharacter.BS);
                case NotDisplayedAsciiCharacter.HT:
                    return nameof(NotDisplayedAsciiCharacter.HT);
                case NotDisplayedAsciiCharacter.LF:
                    return nameof(NotDisplayedAsciiCharacter.LF);
                case NotDisplayedAsciiCharacter.VT:
                    return nameof(NotDisplayedAsciiCharacter.VT);
                case NotDisplayedAsciiCharacter.FF:
                    return nameof(NotDisplayedAsciiCharacter.FF);
                case NotDisplayedAsciiCharacter.CR:
                    return nameof(NotDisplayedAsciiCharacter.CR);
                case NotDisplayedAsciiCharacter.SO:
                    return nameof(NotDisplayedAsciiCharacter.SO);
                case NotDisplayedAsciiCharacter.SI:
                    return nameof(NotDisplayedAsciiCharacter.SI);
                case NotDisplayedAsciiCharacter.DLE:
                    return nameof(NotDisplayedAsciiCharacter.DLE);
                case NotDisplayedAsciiCharacter.DC1:
                    return nameof(NotDisplayedAsciiCharacter.DC1);
                case NotDisplayedAsciiCharacter.DC2:
                    return nameof(NotDisplayedAsciiCharacter.DC2);
                case NotDisplayedAsciiCharacter.DC3:
                    return nameof(NotDisplayedAsciiCharacter.DC3);
                case NotDisplayedAsciiCharacter.DC4:
                    return nameof(NotDisplayedAsciiCharacter.DC4);
                case NotDisplayedAsciiCharacter.NAK:
                    return nameof(NotDisplayedAsciiCharacter.NAK);
                case NotDisplayedAsciiCharacter.SYN:
                    return nameof(NotDisplayedAsciiCharacter.SYN);
                case NotDisplayedAsciiCharacter.ETB:
                    return nameof(NotDisplayedAsciiCharacter.ETB);
                case NotDisplayedAsciiCharacter.CAN:
                    return nameof(NotDisplayedAsciiCharacter.CAN);
                case NotDisplayedAsciiCharacter.EM:
                    return nameof(NotDisplayedAsciiCharacter.EM);
                case NotDisplayedAsciiCharacter.SUB:
                    return nameof(NotDisplayedAsciiCharacter.SUB);
                case NotDisplayedAsciiCharacter.ESC:
                    return nameof(NotDisplayedAsciiCharacter.ESC);
                case NotDisplayedAsciiCharacter.FS:
                    return nameof(NotDisplayedAsciiCharacter.FS);
                case NotDisplayedAsciiCharacter.GS:
                    return nameof(NotDisplayedAsciiCharacter.GS);
                case NotDisplayedAsciiCharacter.RS:
                    return nameof(NotDisplayedAsciiCharacter.RS);
                case NotDisplayedAsciiCharacter.US:
                    return nameof(NotDisplayedAsciiCharacter.US);
                case NotDisplayedAsciiCharacter.SP:
                    return nameof(NotDisplayedAsciiCharacter.SP);
                case NotDisplayedAsciiCharacter.DEL:
                    return nameof(NotDisplayedAsciiCharacter.DEL);
                default:
                    throw new ArgumentException();
            }

        }
    }
}
