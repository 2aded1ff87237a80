/*
 * Counts and searches BaseEdid items by Info.Title, and ranks one item among the items that share
 * its title by DateTime. GetOrderByDateTime uses GetSortedEdidsByDateTimeOrder, which sorts copies
 * made with the BaseEdid copy constructor, so the caller's sequence is not reordered.
 */
using System.Collections.ObjectModel;

namespace BRIVIRIO.EDID.Application
{
    public static class BaseEdidExtension
    {
        public static int CountSameTitle(this IEnumerable<BaseEdid> baseEdids, string title)
        {
            int count = 0;
            foreach (var baseEdid in baseEdids)
            {
                if (baseEdid.Info.Title == title)
                {
                    count++;
                }
            }

            return count;
        }

        public static bool HasSameTitle(this IEnumerable<BaseEdid> baseEdids, string title)
        {
            // Stops at the first item whose title is equal by ordinal string comparison, and gives
            // false for an empty sequence.
            foreach (var baseEdid in baseEdids)
            {
                if (baseEdid.Info.Title == title)
                {
                    return true;
                }
            }

            return false;
        }

        public static int GetOrderByDateTime(this IEnumerable<BaseEdid> baseEdids, BaseEdid baseEdid)
        {
            var sorted = GetSortedEdidsByDateTimeOrder(baseEdids);
            // Returns the 1-based position of baseEdid among the same-titled items in date order,
            // matched on DateTime, or -1 if no item matches. For example, with A at t1, B at t2
            // and A at t3, a query for A at t3 counts t1 as 1, skips B and returns 2.
            int count = 0;
            foreach (var item in sorted)
            {
                if (item.Info.Title != baseEdid.Info.Title)
                {
                    continue;
                }

                count ++;
                if (item.DateTime == baseEdid.DateTime)
                {
                    return count;
                }
            }

            return -1;
        }

        public static ReadOnlyCollection<BaseEdid> GetSortedEdidsByDateTimeOrder(this IEnumerable<BaseEdid> baseEdids)
        {
            List<BaseEdid> sorted = [.. baseEdids.Select(s => new BaseEdid(s))];
            sorted.Sort((a, b) => DateTime.Compare(a.DateTime, b.DateTime));
            return new ReadOnlyCollection<BaseEdid>(sorted);
        }
    }
}
