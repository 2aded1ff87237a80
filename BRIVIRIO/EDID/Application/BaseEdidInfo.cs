/*
 * Immutable record pairing a title with an optional caption that defaults to empty.
 */
namespace BRIVIRIO.EDID.Application
{
    public record BaseEdidInfo(string Title, string Caption = "")
    {
        /// <summary>
        /// Creates a new instance on each access, but record equality still treats them as equal.
        /// </summary>
        public static BaseEdidInfo Empty => new(string.Empty, string.Empty);
    }
}
