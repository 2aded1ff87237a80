/*
 * Models the four-byte CTA extension header: tag, revision, byte offset, and a support byte that
 * is split into four capability flags and a native-DTD count. Create(byte[]) reads bytes 0–3 in
 * that order and hands byte 3 to CTASupport.Create, and ToBytes writes the same four positions
 * back, with CTASupport.ToByte packing the support byte. ValidateValid accepts a header in one of
 * two ways: it is the tag-0, revision-0 DVI form, or its tag, revision and offset each pass a
 * range check. The property-lookup methods map those three names to byte positions 0–2.
 */
using BRIVIRIO.EDIDUnsafe.Interface;

namespace BRIVIRIO.EDIDUnsafe
{
    public class CTASupport
    {
        public bool UnderScan { get; private set; }
        public bool BasicAudio { get; private set; }
        public bool YCbCr444 { get; private set; }
        public bool YCbCr422 { get; private set; }
        /// <summary>
        /// Native Video ModeでDetailed Timing Descriptorを格納した数
        /// ヘッダーブロックをもとにx17byte探索することで得ることができる
        /// 0-6
        /// </summary>
        public int TotalNumberOfNativeDTD { get; private set; } 
        
        public CTASupport(bool underScan, bool basicAudio,
            bool ycbcr444, bool ycbcr422, int totalNumberOfNativeDTD)
        {
            UnderScan = underScan;
            BasicAudio = basicAudio;
            YCbCr444 = ycbcr444;
            YCbCr422 = ycbcr422;
            TotalNumberOfNativeDTD = totalNumberOfNativeDTD;
        }

        public static CTASupport Empty
        {
            get => new CTASupport(false, false, false, false, 0);
        }

        /// <summary>
        /// Builds the byte as a bit string in which binaries[i] holds bit i. Reversing the array
        /// puts UnderScan first as bit 7, then BasicAudio, YCbCr444 and YCbCr422, with the DTD
        /// count in bits 3–0. For example, UnderScan with a count of 3 gives "10000011", which is
        /// 0x83. The count is padded to four binary digits, so it is meant to stay within 0–15.
        /// </summary>
        public byte ToByte()
        {
            var binaries = new string[8];
            binaries[7] = UnderScan ? "1" : "0";
            binaries[6] = BasicAudio ? "1" : "0";
            binaries[5] = YCbCr444 ? "1" : "0";
            binaries[4] = YCbCr422 ? "1" : "0";
            var payloadBinaryString = Convert.ToString(TotalNumberOfNativeDTD, 2).PadLeft(4, '0');
            binaries[3] = payloadBinaryString.Substring(0, 1);
            binaries[2] = payloadBinaryString.Substring(1, 1);
            binaries[1] = payloadBinaryString.Substring(2, 1);
            binaries[0] = payloadBinaryString.Substring(3, 1);
            // Convert.ToInt64 parses the eight digits into a value from 0 to 255.
            // BitConverter.GetBytes(...).First() then takes the first byte, which on a
            // little-endian machine is that low byte.
            return BitConverter.GetBytes(Convert.ToInt64(string.Join("", binaries.Reverse()), 2)).First() ;
        }

        /// <summary>
        /// Inverse of ToByte. The top four bits are tested by mask, and the low nibble is read by
        /// formatting the byte as eight binary digits and parsing the last four; for example, 0x83
        /// gives UnderScan true and a count of 3.
        /// </summary>
        public static CTASupport Create(byte value)
        {
            var underScan = (value & 0b10000000) != 0;
            var basicAudio = (value & 0b01000000) != 0;
            var ycbcr444 = (value & 0b00100000) != 0;
            var ycbcr422 = (value & 0b00010000) != 0;
            var binary = Convert.ToString(value, 2).PadLeft(8, '0').Substring(4, 4);
            var totalNumberOfNativeDTD = Convert.ToInt32(binary, 2);

            return new CTASupport(underScan, basicAudio, ycbcr444, ycbcr422, totalNumberOfNativeDTD);
        }
    }

    /// <summary>
    /// CE Header （4バイト）の表現
    /// </summary>
    public class CTABlockHeader : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties, IBlockName
    {
        public static string BlockName { get; } = "Header";

        /// <summary>
        /// fixed value
        /// </summary>
        public int Tag { get; private set; }
        /// <summary>
        /// True only for the all-zero tag and revision of the DVI header; ValidateValid accepts
        /// such a header without running the other range checks.
        /// </summary>
        public bool IsDVIMode
        {
            get
            {
                if (Tag != 0x00) { return false; }
                if (RevisionNumber != 0) { return false; }
                return true;
            }
        }
        public int RevisionNumber { get; private set; }
        public int ByteNumberOffset { get; private set; }
        public CTASupport Support { get; private set; }

        public CTABlockHeader(int tag, int revisionNumber, int byteNumberOffset, CTASupport support)
        {
            Tag = tag;
            RevisionNumber = revisionNumber;
            ByteNumberOffset = byteNumberOffset;
            Support = support;
        }

        public static EDIDBlockItem CreateStore()
        {
            return new EDIDBlockItem(BlockName, Empty);
        }

        /// <summary>
        /// Each int is reduced to the first byte BitConverter returns, which is the low byte on
        /// little-endian machines, so only values from 0 to 255 round-trip through Create.
        /// </summary>
        public byte[] ToBytes()
        {
            return new List<byte>()
            {
                BitConverter.GetBytes(Tag).First(),
                BitConverter.GetBytes(RevisionNumber).First(),
                BitConverter.GetBytes(ByteNumberOffset).First(),
                Support.ToByte(),
            }.ToArray();
        }

        /// <summary>
        /// Expects at least four bytes in header order; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static CTABlockHeader Create(byte[] bytes)
        {
            var tag = (int)bytes[0];
            var revisionNumber = (int)bytes[1];
            var byteNumberOffset = (int)bytes[2];
            var support = CTASupport.Create(bytes[3]);

            return new CTABlockHeader(tag, revisionNumber, byteNumberOffset, support);
        }

        /// <summary>
        /// Default header for a CTA block: tag 2 and revision 1 pass validation, and offset 4 is
        /// the lowest ByteNumberOffset accepted.
        /// </summary>
        public static CTABlockHeader Empty
        {
            get =>  new CTABlockHeader(2, 1, 4, CTASupport.Empty);
        }
        
        public static CTABlockHeader DVI
        {
            get => new CTABlockHeader(0, 0, 0, CTASupport.Empty);
        }

        public bool ValidateValid()
        {
            if (IsDVIMode) { return true; }

            if (!ValidateTag()) { return false; }
            if (!ValidateRevisionNumber()) { return false; }
            if (!ValidateByteNumberOffset()) { return false; }
            return true;
        }

        public IEnumerable<string> IllegalProperties()
        {
            var list = new List<string>();
            if (!ValidateTag()) { list.Add("Tag"); }
            if (!ValidateRevisionNumber()) { list.Add("RevisionNumber"); }
            if (!ValidateByteNumberOffset()) { list.Add("ByteNumberOffset"); }
            return list;
        }

        /// <summary>
        /// Maps a property name to its byte index within ToBytes; any unrecognized name, including
        /// Support, yields an empty list.
        /// </summary>
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            var list = new List<int>();
            if(propertyName == "Tag") {list.Add(0);}
            else if (propertyName == "RevisionNumber") { list.Add(1); }
            else if (propertyName == "ByteNumberOffset") { list.Add(2); }
            return list;
        }

        /// <summary>
        /// Serializes the whole header and slices out the single byte at the index
        /// GetBytePositionOfProperty gives for the same name.
        /// </summary>
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            var list = new List<byte>();
            if (propertyName == "Tag") { list.AddRange(this.ToBytes().Take(1).ToArray()); }
            else if(propertyName == "RevisionNumber") { list.AddRange(this.ToBytes().Skip(1).Take(1).ToArray()); }
            else if (propertyName == "ByteNumberOffset") { list.AddRange(this.ToBytes().Skip(2).Take(1).ToArray()); }
            return list;
        }

        private bool ValidateTag()
        {
            if(Tag != 0x02) { return false; }
            return true;
        }

        /// <summary>
        /// Accepts revisions 1 through 3 inclusive.
        /// </summary>
        private bool ValidateRevisionNumber()
        {
            if(RevisionNumber < 1) { return false; }
            if (3 < RevisionNumber) { return false; }
            return true;
        }

        /// <summary>
        /// Accepts offsets 4 through 109 inclusive.
        /// </summary>
        private bool ValidateByteNumberOffset()
        {
            if (ByteNumberOffset < 4) { return false; }
            if(109 < ByteNumberOffset) { return false;}
            return true;
        }
    }
}
