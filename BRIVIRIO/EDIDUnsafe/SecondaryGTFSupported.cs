/*
 * Converts between an 8-byte record and five integer fields, halving or doubling some fields on
 * the way in and reversing that on the way out.
 */
using System;
using System.Linq;

namespace BRIVIRIO.EDIDUnsafe
{
    public class SecondaryGTFSupported
    {
        public int Frequency { get; private set; }

        public int C { get; private set; }

        public int M { get; private set; }

        public int K { get; private set; }

        public int J { get; private set; }
        public SecondaryGTFSupported(int frequency,int c,int m,int k,int j)
        {
            this.Frequency = frequency;
            this.C = c;
            this.M = m;
            this.K = k;
            this.J = j;
        }
        public static SecondaryGTFSupported Create(byte[] bytes)
        {
            // Needs at least 8 bytes. Integer division drops odd values: a frequency of 65 is
            // written as 32 and read back as 64, while C = 7 is written as 14 and read back as 7.
            int frequency =  bytes[2]*2;
            int c =bytes[3]/2;
            // M is rebuilt from bytes 4 and 5 with zero upper bytes; on little-endian platforms,
            // bytes[4] = 88 and bytes[5] = 2 give 88 + 2 × 256 = 600.
            int m = BitConverter.ToInt32(new byte[] { bytes[4],bytes[5],0,0 },0);
            int j =bytes[6];
            int k =bytes[7] / 2;
            return new SecondaryGTFSupported(frequency, c, m, j, k);
        }
        public byte[] ToByte()
        {
            // Writes 0x02 and 0x00 first, then M as its low byte followed by its second byte.
            return new byte[] { 0x02, 0x00, BitConverter.GetBytes(Frequency/2).First(),BitConverter.GetBytes(C * 2).First(), BitConverter.GetBytes(M).First(), BitConverter.GetBytes(M)[1], BitConverter.GetBytes(K).First(), BitConverter.GetBytes(J*2).First() };
        }
    }
    class AsciiString
    {
    }
    class ColorPoint
    {
    }
    class DummyDescriptor
    {
    }
    class ManufacturerDescriptor
    {
    }
    class StandardTimingIdentifications
    {
    }
}
