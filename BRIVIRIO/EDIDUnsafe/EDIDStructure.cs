/*
 * Models a version and revision block that serializes to exactly two bytes, parses back from a
 * byte array and reports which fields fall outside their allowed range. Create and ToBytes mirror
 * each other for values 0 to 255. The property lookups map each field name to its byte offset and
 * value, so callers can find a single invalid field inside the larger byte stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRIVIRIO.EDIDUnsafe
{
    public class EDIDStructure : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties, IBlockName
    {
        public static string BlockName { get; } = "EDIDStructure";
        public int Version { get; private set; }

        public int Revision { get; private set; }
        public EDIDStructure(int version,int revision)
        {
            this.Version = version;
            this.Revision = revision;
        }
        public byte[] ToBytes()
        {
            List<byte> bytes = new();
            // Only the first byte of the int is kept, which on little-endian platforms is the low
            // byte, so a value of 259 would be written as 3.
            bytes.Add(BitConverter.GetBytes(Version).First());
            bytes.Add(BitConverter.GetBytes(Revision).First());
            return bytes.ToArray();
        }
        public static EDIDStructure Create(byte[] bytes)
        {
            // Needs at least two bytes; a shorter array throws IndexOutOfRangeException.
            byte version = bytes[0];
            int revision = bytes[1];
            return new EDIDStructure(version, revision);
        }
        /// <summary>
        /// Returns a new instance with version 1 and revision 3 on every access.
        /// </summary>
        public static EDIDStructure Empty { get { return new EDIDStructure(1, 3); } }
        public static EDIDBlockItem CreateStore()
        {
            return new EDIDBlockItem(BlockName,EDIDStructure.Empty,null,null);
        }

        public bool ValidateValid()
        {
            // Accepts only version 1 and a revision from 0 through 4 inclusive; the private
            // validators used by IllegalProperties repeat these same bounds.
            if (this.Version != 1) return false;
            if (this.Revision< 0)return false;
            if (4 <this.Revision)return false;
            return true;
        }
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            List<int> bytePositions = new ();
            // Names other than Version and Revision yield an empty list rather than an error.
            if(propertyName== nameof(Version))
            {
                bytePositions.Add(0); 
            }
            else if(propertyName== nameof(Revision))
            {
                bytePositions.Add(1);
            }
            return bytePositions;
        }

        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            List<byte> bytes = new();
            if(propertyName== nameof(Version))
            {
                bytes.AddRange(this.ToBytes().Take(1));
            }
            else if(propertyName==nameof(Revision))
            {
                bytes.AddRange(this.ToBytes().Skip(1).Take(1));
            }
            return bytes;
        }

        public IEnumerable<string> IllegalProperties()
        {
            List<string> illegalProperties = new();
            if(!this.ValidateVersion())
            {
                illegalProperties.Add(nameof(Version));
            }
            if(!this.ValidateRevision())
            {
                illegalProperties.Add(nameof(Revision));
            }
            return illegalProperties;
        }

        private bool ValidateVersion()
        {
            if (this.Version != 1) return false;
            return true;
        }
        private  bool ValidateRevision()
        {
            if (this.Revision < 0) return false;
            if (4 < this.Revision) return false;
            return true;
        }
    }
}
