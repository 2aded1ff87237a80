using System.Collections.ObjectModel;

namespace BRIVIRIO.EDID.Infrastracture
{
    /// <summary>
    /// The units a search found.
    /// </summary>
    public class DestinationGroup : ReadOnlyCollection<DestinationInfo>, ICloneable
    {
        public DestinationGroup(IList<DestinationInfo> list) : base(list)
        { }

        /// <summary>
        /// A group with no units.
        /// </summary>
        public static DestinationGroup Empty => new DestinationGroup(new List<DestinationInfo>());

        public object Clone()
        {
            // The new group wraps this collection itself rather than a copied list, so both read
            // the same underlying items.
            return new DestinationGroup(this);
        }
    }
}
