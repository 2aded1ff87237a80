using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIVIRIO.Utility
{
    public static class IEnumerableExtension
    {
        /// <summary>
        /// True when at least two items share a key from keySelector. Example: words grouped by
        /// length, "ab" and "cd" give true. An empty sequence gives false.
        /// </summary>
        public static bool HasDuplication<T1, T2>(this IEnumerable<T1> values, Func<T1, T2> keySelector)
        {
            return (from s in values
                    group s by keySelector(s) into g
                    from t in g.Skip(1)
                    select t).Any();

        }

        /// <summary>
        /// Grouping uses the default equality of T, so reference types without value equality
        /// compare by reference.
        /// </summary>
        public static bool HasDuplication<T>(this IEnumerable<T> values)
        {
            return (from s in values
                    group s by s into g
                    from t in g.Skip(1)
                    select t).Any();
        }
    }
}
