/*
 * Holds a fixed header pattern as a hex string, turns it into raw bytes, and CreateStore wraps a
 * new instance in an EDIDBlockItem under the block name.
 */
using System;

namespace BRIVIRIO.EDIDUnsafe
{
    public class BaseBlockHeader : IBytesConvertible, IBlockName
    {
        public static string BlockName { get; } = "Header";
        public static EDIDBlockItem CreateStore()
        {
            return new EDIDBlockItem(BlockName, new BaseBlockHeader(), null, null);
        }
        public string Header { get; private set; } = "00FFFFFFFFFFFF00";
        public BaseBlockHeader()
        {
        }

        public byte[] ToBytes()
        {
            // Each pair of the 16 hex characters is parsed in base 16, giving 8 bytes.
            return Enumerable.Range(0, Header.Length / 2).Select(i => Convert.ToByte(Header.Substring(i * 2, 2), 16)).ToArray();
        }
    }
}
