/*
 * Wraps a list of BaseEdid items as an enumerable, cloneable group with a view sorted by date.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;

namespace BRIVIRIO.EDID.Application
{
    public class BaseEdidGroup : IEnumerable<BaseEdid>, ICloneable
    {
        public int Count
        {
            get
            {
                return Edids.Count;
            }
        }

        private List<BaseEdid> Edids { get; } = [];

        public BaseEdidGroup(List<BaseEdid> edids)
        {
            // The caller's list is kept as it is, not copied, so later changes to that list show
            // in Count and in enumeration.
            Edids = edids;
        }

        public static BaseEdidGroup Empty
        {
            get
            {
                return new BaseEdidGroup([]);
            }
        }

        public ReadOnlyCollection<BaseEdid> GetSortedEdidsByDateTimeOrder()
        {
            // Because the copies made by the BaseEdid copy constructor are sorted, the stored
            // order stays unchanged.
            List<BaseEdid> sorted = [.. Edids.Select(s => new BaseEdid(s))];
            sorted.Sort((a, b) => DateTime.Compare(a.DateTime, b.DateTime));
            return new ReadOnlyCollection<BaseEdid>(sorted);
        }

        public IEnumerator<BaseEdid> GetEnumerator()
        {
            return Edids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Edids.GetEnumerator();
        }

        public object Clone()
        {
            // The clone gets a new list of the elements as Select returns them, not copies made
            // with the copy constructor.
            return new BaseEdidGroup([.. Edids.Select(s => s)]);
        }
    }
}
