/*
 * Maps each descriptor kind to the class that models it, through a static dictionary with four
 * entries. The lookup works in both directions. A kind or type outside the table throws
 * NotImplementedException instead of returning a default.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRIVIRIO.EDIDUnsafe
{
    public static class DetailedTimingDescriptionTypeHelper
    {
        public static Type GetValueType(DetailedTimingDescriptionType type)
        {
            if (!Table.ContainsKey(type))
            {
                throw new NotImplementedException();
            }

            return Table[type];
        }

        /// <summary>
        /// Searches the values one by one and returns the first key whose value matches. Each
        /// mapped type appears only once, so the match is unique.
        /// </summary>
        public static DetailedTimingDescriptionType GetDescriptionType(Type type)
        {
            if (!Table.ContainsValue(type))
            {
                throw new NotImplementedException();
            }

            foreach (KeyValuePair<DetailedTimingDescriptionType, Type> item in Table)
            {
                if (item.Value == type)
                {
                    return item.Key;
                }
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Adding a descriptor kind means adding one pair here, which enables both lookups.
        /// </summary>
        private static Dictionary<DetailedTimingDescriptionType, Type> Table { get; } = new()
        {
            { DetailedTimingDescriptionType.DetailedTimingDefinition, typeof(DetailedTimingDefinition) },
            { DetailedTimingDescriptionType.MonitorName, typeof(MonitorName) },
            { DetailedTimingDescriptionType.MonitorRangeLimits, typeof(MonitorRangeLimits) },
            { DetailedTimingDescriptionType.SerialNumber, typeof(MonitorSeriealNumber) },
        };
    }
}
