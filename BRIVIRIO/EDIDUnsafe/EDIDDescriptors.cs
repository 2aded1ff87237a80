/*
 * Converts two EDID pieces between objects and bytes: a monitor serial number descriptor and the
 * extension flag byte. Each type serializes with ToBytes, rebuilds from bytes with a static
 * Create, and checks its value with ValidateValid. IllegalProperties reports which property failed
 * that check, and GetBytePositionOfProperty and GetBytesOfProperty locate that property inside the
 * type's own byte output. Values are set only in the constructors.
 */
using System.Text.RegularExpressions;

namespace BRIVIRIO.EDIDUnsafe
{
    public class MonitorSeriealNumber : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties
    {
        public string Name { get; private set; }
        public MonitorSeriealNumber(string name)
        {
            Name = name;
        }

        public byte[] ToBytes()
        {
            // Five-byte descriptor header; the fourth byte, 0xFF, is the tag, and the name text
            // starts at index 5.
            List<byte> bytes = new()
            {
                0x00,
                0x00,
                0x00,
                0xFF,  // tag
                0x00
            };
            // Padding with spaces fills the 13-byte text field, giving an 18-byte block; "ABC"
            // becomes 3 letter bytes plus 10 spaces.
            var nameTmp = this.Name.PadRight(13);
            for (int i = 0; i < nameTmp.Length; i++)
            {
                int ai = Convert.ToInt32(nameTmp[i]);
                // Keeps only the first byte BitConverter gives for the character code, which is
                // its low byte on little-endian machines.
                bytes.Add(BitConverter.GetBytes(ai).First());
            }
            return bytes.ToArray();
        }
        public static MonitorSeriealNumber Create(byte[] bytes)
        {
            string name = string.Empty;

            // Each byte from index 5 to the end becomes one character, so padding stays in Name:
            // the bytes written for "ABC" read back as "ABC" plus 10 spaces.
            for (int i = 5; i < bytes.Length; i++)
            {
                name += (char)bytes[i];
            }

            return new MonitorSeriealNumber(name);
        }
        public bool ValidateValid()
        {
            // True only when every character lies in 0x00 to 0x7E; an empty name also passes.
            return Regex.IsMatch(this.Name, @"^[\x00-\x7e]*$");
        }
        public static MonitorSeriealNumber Empty => new(string.Empty);

        public IEnumerable<string> IllegalProperties()
        {
            var props = new List<string>();
            if (!ValidateValid()) props.Add(nameof(Name));
            return props;
        }
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            var ints = new List<int>();
            // Indexes 5 through 17, the text field after the header.
            if (propertyName == nameof(Name)) ints.AddRange(Enumerable.Range(5, 13));
            return ints;
        }
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            var bytes = new List<byte>();
            if (propertyName == nameof(Name)) bytes.AddRange(ToBytes().Skip(5).Take(13));
            return bytes;
        }
    }


    public class ExtensionFlag : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties, IBlockName
    {
        public static string BlockName { get; } = nameof(ExtensionFlag);

        public int Value { get; private set; }

        public ExtensionFlag(int value)
        {
            Value = value;
        }

        public byte[] ToBytes()
        {
            // One byte, the first BitConverter gives for Value, so on little-endian machines 256
            // would be written as 0.
            List<byte> bytes = new()
            {
                BitConverter.GetBytes(Value).First()
            };
            return bytes.ToArray();
        }
        public static ExtensionFlag Create(byte value)
        {
            return new(value);
        }

        public static EDIDBlockItem CreateStore()
        {
            return new(BlockName, Empty);
        }

        public bool ValidateValid()
        {
            // Only 0 and 1 pass; the single & evaluates both comparisons but gives the same result
            // as &&.
            if (Value != 0x00 & Value != 0x01) return false;
            return true;
        }

        public static ExtensionFlag Empty => new(0);

        public IEnumerable<string> IllegalProperties()
        {
            List<string> illegalProperties = new();
            if (!ValidateValid()) illegalProperties.Add(nameof(Value));
            return illegalProperties;
        }
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            List<int> bytePositions = new();
            if (propertyName == nameof(Value)) bytePositions.Add(0);
            return bytePositions;
        }
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            List<byte> bytes = new();
            if (propertyName == nameof(Value)) bytes.Add(ToBytes().First());
            return bytes;
        }
    }
}
