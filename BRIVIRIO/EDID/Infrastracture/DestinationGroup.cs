using System.Collections.ObjectModel;

namespace BRIVIRIO.EDID.Infrastracture
{
    /// <summary>
    /// ĥϑc̃OpXgNX
    /// </summary>
    public class DestinationGroup : ReadOnlyCollection<DestinationInfo>, ICloneable
    {
        /// <summary>
        /// RXgN^
        /// </summary>
        /// <param name="list">Zߐڑ</param>
        public DestinationGroup(IList<DestinationInfo> list) : base(list)
        { }

        /// <summary>
        /// Zߐڑݒ̃CX^X擾
        /// </summary>
        public static DestinationGroup Empty => new DestinationGroup(new List<DestinationInfo>());

        /// <summary>
        /// NY
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The new group wraps this collection itself rather than a copied list, so both read
            // the same underlying items.
            return new DestinationGroup(this);
        }
    }
}
