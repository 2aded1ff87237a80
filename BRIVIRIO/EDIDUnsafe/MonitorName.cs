using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ValnoLio;

namespace BRIVIRIO.EDIDUnsafe;

public class MonitorName : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties
{
    public string Name { get; private set; }

    public MonitorName(string name)
    {
        Name = name;
    }

    public byte[] ToBytes()
    {
        var bytes = new List<byte>();
        bytes.Add(0x00);
        
        bytes.Add(0x00);
        bytes.Add(0x00);
        bytes.Add(0xfc);
        bytes.Add(0x00);
        // Names longer than 13 characters are not cut, which ValidateValid refuses; shorter names
        // end with 0x0A and are space-filled, e.g. "DELL" becomes 5 header bytes, "DELL", 0x0A and
        // 8 spaces.
        var name = Name.Length < 13 ? $"{Name}\n".PadRight(13) : Name;
        for (var i = 0; i <= name.Length - 1; i++)
        {
            var value = Convert.ToInt32(name[i]);
            // Keeps only the low byte of the UTF-16 code, so characters above 0xFF lose their high
            // bits.
            bytes.Add(BitConverter.GetBytes(value).First());
        }
        return bytes.ToArray();
    }

    public static MonitorName Create(byte[] bytes)
    {
        var name = string.Empty;
        // Reads the bytes after the 5-byte header up to the 0x0A that ends a shorter name, so the
        // padding after it is left out.
        for (var i = 5; i <= bytes.Length - 1 && bytes[i] != 0x0A; i++)
        {
            name = $"{name}{(char)bytes[i]}";
        }
        return new MonitorName(name);
    }

    public bool ValidateValid()
    {
        // Accepts the empty string; 0x7F and above, and more than the 13 characters the descriptor
        // holds, fail.
        var regex = Regex.IsMatch(Name, @"^[\x00-\x7e]*$");
        return regex.Equals(true) && Name.Length <= 13;
    }
    
    public IEnumerable<string> IllegalProperties()
    {
        var props = new List<string>();
        if (!ValidateValid()) props.Add(nameof(Name));
        return props;
    }

    public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
    {
        var ints = new List<int>();
        if (propertyName == nameof(Name)) ints.AddRange(Enumerable.Range(5, 13));
        return ints;
    }

    public IEnumerable<byte> GetBytesOfProperty(string propertyName)
    {
        var bytes = new List<byte>();
        if (propertyName == nameof(Name)) bytes.AddRange(ToBytes().Skip(5).Take(13));
        return bytes;
    }

    public static MonitorName Empty => new(string.Empty);
}
