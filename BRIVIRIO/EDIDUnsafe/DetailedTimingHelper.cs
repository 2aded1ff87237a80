
/*
 * Maps an EDID display descriptor's tag byte to its kind; 0xFC, 0xFD and 0xFF have their own
 * kinds, and every other byte becomes Reserved.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    internal static class DetailedTimingHelper
    {
        public static DetailedTimingDescriptionType GetDetailedTimingTag(byte header)
        {
            return header switch
            {
                0xFC => DetailedTimingDescriptionType.MonitorName,
                0xFD => DetailedTimingDescriptionType.MonitorRangeLimits,
                0xFF => DetailedTimingDescriptionType.SerialNumber,
                _ => DetailedTimingDescriptionType.Reserved,
            };
        }

    }
}
