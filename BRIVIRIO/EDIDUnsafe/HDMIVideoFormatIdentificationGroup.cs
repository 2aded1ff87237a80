/*
 * Keeps an ordered list of HDMIVideoFormatIdentification values and converts it to and from one
 * byte per entry. Create maps byte codes 1 to 4 onto the four known values and ToBytes maps them
 * back, so a byte list made only of those codes round-trips unchanged. Any other value is dropped
 * silently in either direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BRIVIRIO.EDIDUnsafe
{
    public class HDMIVideoFormatIdentificationGroup:IReadOnlyCollection<HDMIVideoFormatIdentification>, IEnumerable<HDMIVideoFormatIdentification>, IEnumerable, IBytesConvertible
    {
        private List<HDMIVideoFormatIdentification> VICs { get; set; }

        public int Count => ((IReadOnlyCollection<HDMIVideoFormatIdentification>)VICs).Count;

        /// <summary>
        /// The params array is copied into a new list, so later changes to the caller's array do
        /// not reach the group; a null array throws NullReferenceException at the Length check.
        /// </summary>
        public HDMIVideoFormatIdentificationGroup(params HDMIVideoFormatIdentification[] vics)
        {
            VICs = new List<HDMIVideoFormatIdentification>();

            if (vics.Length == 0)
            {
                return;
            }

            this.VICs.AddRange(vics);
        }

        /// <summary>
        /// Unknown codes, including 0 and anything above 4, are skipped without an error, so the
        /// group can be shorter than the input: [1, 9, 3] yields two entries, and ToBytes then
        /// gives [1, 3].
        /// </summary>
        public static HDMIVideoFormatIdentificationGroup Create(byte[] bytes)
        {
            List<HDMIVideoFormatIdentification> VICs = new List<HDMIVideoFormatIdentification>();
            foreach (var item in bytes)
            {
                switch (item)
                {
                    case 1:
                        VICs.Add(HDMIVideoFormatIdentification._4K_2K_30);
                        break;
                    case 2:
                        VICs.Add(HDMIVideoFormatIdentification._4K_2K_25);
                        break;
                    case 3:
                        VICs.Add(HDMIVideoFormatIdentification._4K_2K_24);
                        break;
                    case 4:
                        VICs.Add(HDMIVideoFormatIdentification._4K_2K_24_SMPT);
                        break;
                    default:
                        break;
                }
            }
            return new HDMIVideoFormatIdentificationGroup(VICs.ToArray());
        }

        /// <summary>
        /// A new empty group is built on each access.
        /// </summary>
        public static HDMIVideoFormatIdentificationGroup Empty { get => new HDMIVideoFormatIdentificationGroup(Array.Empty<HDMIVideoFormatIdentification>()); }

        public IEnumerator<HDMIVideoFormatIdentification> GetEnumerator()
        {
            return ((IEnumerable<HDMIVideoFormatIdentification>)VICs).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<HDMIVideoFormatIdentification>)VICs).GetEnumerator();
        }

        /// <summary>
        /// The mapping is the inverse of Create and keeps entry order; a value outside the four
        /// cases writes nothing.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> bytes = new List<byte>();
            foreach (var item in this)
            {
                switch (item)
                {
                    case HDMIVideoFormatIdentification._4K_2K_30:
                        bytes.Add(1);
                        break;
                    case HDMIVideoFormatIdentification._4K_2K_25:
                        bytes.Add(2);
                        break;
                    case HDMIVideoFormatIdentification._4K_2K_24:
                        bytes.Add(3);
                        break;
                    case HDMIVideoFormatIdentification._4K_2K_24_SMPT:
                        bytes.Add(4);
                        break;
                    default:
                        break;
                }
            }
            return bytes.ToArray();
        }
    }
}
