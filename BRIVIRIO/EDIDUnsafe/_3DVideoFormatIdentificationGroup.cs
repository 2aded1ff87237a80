/*
 * Holds an ordered list of _3DVideoFormatIdentification entries and converts the whole list to and
 * from a run of bytes. Create walks the bytes and lets ValidateNeed3DDetail decide whether each
 * entry spans one or two bytes. ToBytes concatenates each entry's own bytes, and VICLength
 * predicts that total without encoding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BRIVIRIO.EDIDUnsafe
{
    public class _3DVideoFormatIdentificationGroup: IReadOnlyCollection<_3DVideoFormatIdentification>, IEnumerable<_3DVideoFormatIdentification>, IEnumerable, IBytesConvertible
    {
        private List<_3DVideoFormatIdentification> _3DVICs { get; set; }

        public int Count => ((IReadOnlyCollection<_3DVideoFormatIdentification>)_3DVICs).Count;

        /// <summary>
        /// Counts 2 bytes for each SidebySideHalf entry and 1 for any other, matching ToBytes: one
        /// SidebySideHalf entry plus two FramePacking entries gives 4. In an unchecked context the
        /// byte cast keeps only the low eight bits, so a total of 300 comes back as 44.
        /// </summary>
        public int VICLength
        {
            get
            {
                int length = 0;
                foreach (var item in _3DVICs)
                {
                    if(item._3DStructure == _3DVICsStructure.SidebySideHalf)
                    {
                        length += 2;
                        continue;
                    }
                    length += 1;
                }

                return (byte)length;
            }
        }

        /// <summary>
        /// Count() enumerates vics once before AddRange enumerates it again; the entries are copied
        /// into a new list.
        /// </summary>
        public _3DVideoFormatIdentificationGroup(IEnumerable<_3DVideoFormatIdentification> vics)
        {
            _3DVICs = new List<_3DVideoFormatIdentification>();

            if (vics.Count() < 1)
            {
                return;
            }

            this._3DVICs.AddRange(vics);
        }

        /// <summary>
        /// Example: a byte whose structure field is 8, its detail byte and one ordinary byte yield
        /// two entries, with skip going 0, 2, 3. If a byte that signals a second byte is last,
        /// Take(2) returns one byte, so the entry keeps detail All and skip passes the end, which
        /// ends the loop. An unknown structure code throws ArgumentException, and no group is
        /// returned.
        /// </summary>
        public static _3DVideoFormatIdentificationGroup Create(byte[] bytes)
        {
            List<_3DVideoFormatIdentification> _3DVICs = new List<_3DVideoFormatIdentification>();
            
            int skip = 0;
            while (skip < bytes.Length)
            {
                var firstByte = bytes[skip];
                if (_3DVideoFormatIdentification.ValidateNeed3DDetail(firstByte))
                {
                    var target = bytes.Skip(skip).Take(2).ToArray();
                    _3DVICs.Add(_3DVideoFormatIdentification.Create(target));
                    skip += 2;
                    continue;
                }
                else
                {
                    var target = bytes.Skip(skip).Take(1).ToArray();
                    _3DVICs.Add(_3DVideoFormatIdentification.Create(target));
                    skip += 1;
                    continue;
                }
            }

            
            return new _3DVideoFormatIdentificationGroup(_3DVICs);
        }

        public static _3DVideoFormatIdentificationGroup Empty { get => new _3DVideoFormatIdentificationGroup(new List<_3DVideoFormatIdentification>()); }

        public IEnumerator<_3DVideoFormatIdentification> GetEnumerator()
        {
            return ((IEnumerable<_3DVideoFormatIdentification>)_3DVICs).GetEnumerator();
        }

        public byte[] ToBytes()
        {
            List<byte> bytes = new List<byte>();
            foreach (var _3DVideoFormatIdentification in this)
            {
                bytes.AddRange(_3DVideoFormatIdentification.ToBytes());
            }
            return bytes.ToArray();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<_3DVideoFormatIdentification>)_3DVICs).GetEnumerator();
        }
    }
}
