/*
 * Holds a named, timestamped EDID byte array that can be serialised through its DataContract
 * attributes and renamed after creation.
 */
using System.Runtime.Serialization;

namespace BRIVIRIO.EDID.Application
{
    [DataContract]
    public class CopyEdid : ICloneable
    {
        [DataMember]
        public DateTime DateTime { get; private set; }
        [DataMember]
        public string Name { get; private set; }
        [DataMember]
        public byte[] Edid { get; private set; }

        public CopyEdid(DateTime dateTime, string name, byte[] edid)
        {
            DateTime = dateTime;
            Name = name;
            Edid = edid;
        }

        public CopyEdid(CopyEdid copyEdid)
        {
            DateTime = copyEdid.DateTime;
            Name = copyEdid.Name;
            // The copy constructor gets its own array, whereas Clone passes the same array, so a
            // clone shares its bytes with the original.
            Edid = new ReadOnlySpan<byte>(copyEdid.Edid).ToArray();
        }

        public void ChangeName(string name)
        {
            Name = name;
        }

        public object Clone()
        {
            return new CopyEdid(DateTime, Name, Edid);
        }

        public static CopyEdid Empty
        {
            get
            {
                // Each read builds a new instance, stamped with the current UTC time, named
                // "Empty" and holding 256 zero bytes.
                return new CopyEdid(DateTime.UtcNow, "Empty", [.. Enumerable.Repeat((byte)0, 256)]);
            }
        }
    }
}
