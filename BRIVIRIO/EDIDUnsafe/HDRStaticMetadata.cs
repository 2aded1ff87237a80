/*
 * Holds the HDR static metadata payload: EOTF flags, a descriptor byte and up to three luminance
 * bytes. Create reads the full data block from offset 2 and records how many payload bytes there
 * were. ToBytes emits only that many, so optional luminance bytes that were absent on input stay
 * absent on output.
 */
namespace BRIVIRIO.EDIDUnsafe;

public class HDRStaticMetadata : IBytesConvertible {
    public SupportedEOTF EOTF { get; init; }
    public SupportedStaticMetadataDescriptor MetadataDescriptor { get; init; }
    public byte ContentMaxLuminanceData { get; init; }
    public byte ContentMaxFrameAverageLuminanceData { get; init; }
    public byte ContentMinLuminanceData { get; init; }
    public int UsedByteLength { get; private set; }

    public HDRStaticMetadata(SupportedEOTF eotf, SupportedStaticMetadataDescriptor metadataDescriptor, byte contentMaxLuminanceData, byte contentMaxFrameAverageLuminanceData, byte contentMinLuminanceData, int usedByteLength) {
        EOTF = eotf;
        MetadataDescriptor = metadataDescriptor;
        ContentMaxLuminanceData = contentMaxLuminanceData;
        ContentMaxFrameAverageLuminanceData = contentMaxFrameAverageLuminanceData;
        ContentMinLuminanceData = contentMinLuminanceData;
        UsedByteLength = usedByteLength;
    }

    public byte[] ToBytes() {
        return new byte[] {
           (byte)EOTF,
           (byte)MetadataDescriptor,
           ContentMaxLuminanceData,
           ContentMaxFrameAverageLuminanceData,
           ContentMinLuminanceData
        }.Take(UsedByteLength).ToArray();
    }

    public static HDRStaticMetadata Create(byte[] bytes) {
        byte bit1 = bytes[2];
        SupportedStaticMetadataDescriptor bit2 = (SupportedStaticMetadataDescriptor)bytes[3];
        // A missing optional byte defaults to 0, but bytes[3] is always read, so the input needs
        // at least 4 bytes.
        byte bit3 = bytes.Length >= 5 ? bytes[4] : (byte)0;
        byte bit4 = bytes.Length >= 6 ? bytes[5] : (byte)0;
        byte bit5 = bytes.Length >= 7 ? bytes[6] : (byte)0;

        // Example: a 5-byte block gives UsedByteLength 3, so ToBytes returns the EOTF, the
        // descriptor and the max luminance byte.
        return new HDRStaticMetadata((SupportedEOTF)bit1, bit2, bit3, bit4, bit5, bytes.Length - 2);
    }

    public static HDRStaticMetadata Empty => Create(new byte[7]);
}
