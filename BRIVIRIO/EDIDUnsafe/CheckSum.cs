/*
 * Holds a checksum as an int and turns it into a one-byte EDID block item. Validation reports
 * Value as illegal outside 0–255, and the property lookups map Value to byte position 0 and its
 * serialized byte.
 */
namespace BRIVIRIO.EDIDUnsafe;

public class CheckSum : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties, IBlockName {
    public int Value { get; private set; }

    public CheckSum(int value) { Value = value; }

    /// <summary>
    /// On little-endian machines First is the low-order byte, so 300 serializes as 44 and loses its
    /// upper bits.
    /// </summary>
    public byte[] ToBytes() { return new List<byte> { BitConverter.GetBytes(Value).First() }.ToArray(); }

    public static CheckSum Create(byte value) { return new CheckSum(value); }
    public static EDIDBlockItem CreateStore() => new(BlockName, CheckSum.Empty, null, null);

    /// <summary>
    /// Accepts 0 through 255 inclusive, the range that survives one-byte serialization unchanged.
    /// </summary>
    public bool ValidateValid() {
        if (Value < 0) return false;
        if (255 < Value) return false;
        return true;
    }

    public IEnumerable<string> IllegalProperties() {
        List<string> valuesOfIllegalValues = [];

        if (!ValidateValid())
            valuesOfIllegalValues.Add(nameof(Value));

        return valuesOfIllegalValues;
    }

    public IEnumerable<int> GetBytePositionOfProperty(string propertyName) {
        List<int> validValues = [];
        // Only the exact name "Value" matches; any other name gives an empty sequence.
        if (propertyName == nameof(Value))
            validValues.Add(0);

        return validValues;
    }

    public IEnumerable<byte> GetBytesOfProperty(string propertyName) {
        List<byte> validValues = [];
        if (propertyName == nameof(Value))
            validValues.AddRange(ToBytes());

        return validValues;
    }

    public static CheckSum Empty => new(0);
    public static string BlockName { get; } = "CheckSum";
}
