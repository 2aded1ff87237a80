/*
 * Groups CopyEdid items as an enumerable, cloneable collection with a view sorted by date and
 * built from copies.
 */
using System.Collections;
using System.Collections.ObjectModel;

namespace BRIVIRIO.EDID.Application
{
    public class CopyEdidGroup : IEnumerable<CopyEdid>, ICloneable
    {
        public int Count
        {
            get
            {
                return Edids.Count;
            }
        }

        private List<CopyEdid> Edids { get; } = [];

        public CopyEdidGroup(List<CopyEdid> edids)
        {
            // The given list is used directly, so later changes the caller makes to it show in
            // this group.
            Edids = edids;
        }

        public static CopyEdidGroup Empty
        {
            get
            {
                return new CopyEdidGroup([]);
            }
        }

        public ReadOnlyCollection<CopyEdid> GetSortedEdidsByDateTimeOrder()
        {
            // Each element is duplicated with the copy constructor, so the sorted view has its own
            // byte arrays and the stored order is unchanged.
            List<CopyEdid> sorted = [.. Edids.Select(s => new CopyEdid(s))];
            sorted.Sort((a, b) => DateTime.Compare(a.DateTime, b.DateTime));
            return new ReadOnlyCollection<CopyEdid>(sorted);
        }

        public IEnumerator<CopyEdid> GetEnumerator()
        {
            return Edids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Edids.GetEnumerator();
        }

        public object Clone()
        {
            // Elements are cloned with CopyEdid.Clone, which shares each Edid array with its
            // original.
            return new CopyEdidGroup([.. Edids.Select(s => (CopyEdid)s.Clone())]);
        }
    }
}
