/*
 * Encodes an optional 3D description block into bytes. The block is built from a structure bitmap
 * field, an index mask field and a group of per-VIC 3D entries. ToBytes writes the two-byte
 * structure field if it is used, then the two-byte mask field if it is used, then the VIC group
 * bytes. Hdmi3dLength adds up the same pieces, and Get3dPresentByte packs which parts are present
 * into the top bits of a separate flag byte. Each bitmap byte is built as eight "0"/"1" strings
 * indexed by bit number, then reversed and parsed in base 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIVIRIO.EDIDUnsafe
{
    public class HDMIVideo3D
    {
        /// <summary>
        /// IsUsed gates Hdmi3dLength and the top bit of Get3dPresentByte; ToBytes does not consult
        /// it.
        /// </summary>
        public bool IsUsed { get; set; }

        public _3DStructureField _3DStructureField { get; private set; }

        public _3DIndexMaskField _3DIndexMaskField { get; private set; }

        public _3DVideoFormatIdentificationGroup _3DVICs { get; private set; }

        /// <summary>
        /// Counts the bytes ToBytes produces: 2 for each used field plus the VIC group length.
        /// Example: both fields used, and VICs holding one SidebySideHalf entry (2 bytes) and one
        /// FramePacking entry (1 byte), gives 2 + 2 + 3 = 7. It returns 0 whenever IsUsed is false,
        /// even if the fields hold data.
        /// </summary>
        public byte Hdmi3dLength
        {
            get
            {
                byte value = 0;
                if (!IsUsed)
                {
                    return value;
                }

                if (_3DStructureField.IsUsed)
                {
                    value += 2;
                }
                if (_3DIndexMaskField.IsUsed)
                {
                    value += 2;
                }

                value += (byte)_3DVICs.VICLength;
                return value;
            }
        }

        public HDMIVideo3D(bool isUsed, _3DStructureField _3dStructureField, _3DIndexMaskField _3dIndexMaskField, _3DVideoFormatIdentificationGroup _3dVICs)
        {
            IsUsed = isUsed;
            _3DStructureField = _3dStructureField;
            _3DIndexMaskField = _3dIndexMaskField;
            _3DVICs = _3dVICs;
        }

        /// <summary>
        /// Output order is structure bytes, then mask bytes, then VIC bytes; an unused field
        /// contributes no bytes at all rather than zeros.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> result = new List<byte>();
            result.AddRange(Get3DStructureByte());
            result.AddRange(Get3DIndexMaskByte());
            result.AddRange(_3DVICs.ToBytes());
            return result.ToArray();
        }

        /// <summary>
        /// The flag byte is 128 when IsUsed, plus 32 when only the structure field is used or 64
        /// when both fields are used. Example: IsUsed with both fields gives 128 + 64 = 192. A used
        /// mask field without the structure field matches none of the branches and adds nothing.
        /// </summary>
        public byte Get3dPresentByte()
        {
            byte value = 0;
            if (!_3DStructureField.IsUsed && !_3DIndexMaskField.IsUsed)
            {
                value += 0;
            }
            else if (_3DStructureField.IsUsed && !_3DIndexMaskField.IsUsed)
            {
                value += 32;
            }
            else if (_3DStructureField.IsUsed && _3DIndexMaskField.IsUsed)
            {
                value += 64;
            }

            if (IsUsed)
            {
                value += 128;
            }
            return value;
        }

        /// <summary>
        /// Each access builds a new unused instance with empty parts, so setting IsUsed on one
        /// returned object does not affect the others.
        /// </summary>
        public static HDMIVideo3D Empty { get => new HDMIVideo3D(false, _3DStructureField.Empty, _3DIndexMaskField.Empty, _3DVideoFormatIdentificationGroup.Empty); }

        /// <summary>
        /// Returns zero bytes when the structure field is unused; otherwise the first byte (the two
        /// half side-by-side flags) comes before the second byte.
        /// </summary>
        private byte[] Get3DStructureByte()
        {
            List<byte> result = new List<byte>();

            if (!_3DStructureField.IsUsed)
            {
                return result.ToArray();
            }

            result.Add(Get3DStructureFirstByte());

            result.Add(Get3DStructureSecoundByte());

            return result.ToArray();
        }

        /// <summary>
        /// Low byte of the structure bitmap. The index is the bit number and it is reversed
        /// before parsing, so bits[0] ends up as bit 0. Example: FramePacking plus BottomAndTop
        /// gives 0b01000001 = 65.
        /// </summary>
        private byte Get3DStructureSecoundByte()
        {
            // bits[7] is never set here, so this byte stays at or below 127.
            string[] bits = Enumerable.Repeat("0", 8).ToArray();

            if ((_3DStructureField._3DStructure & _3DStructure.FramePacking) != _3DStructure.None)
            {
                bits[0] = "1";
            }

            if ((_3DStructureField._3DStructure & _3DStructure.FieldAlternative) != _3DStructure.None)
            {
                bits[1] = "1";
            }

            if ((_3DStructureField._3DStructure & _3DStructure.LineAlternative) != _3DStructure.None)
            {
                bits[2] = "1";
            }

            if ((_3DStructureField._3DStructure & _3DStructure.SidebySideFull) != _3DStructure.None)
            {
                bits[3] = "1";
            }

            if ((_3DStructureField._3DStructure & _3DStructure.LPlusDepth) != _3DStructure.None)
            {
                bits[4] = "1";
            }

            if ((_3DStructureField._3DStructure & _3DStructure.LPlusGraphicsPlusGraphicsDepth) != _3DStructure.None)
            {
                bits[5] = "1";
            }

            if ((_3DStructureField._3DStructure & _3DStructure.BottomAndTop) != _3DStructure.None)
            {
                bits[6] = "1";
            }

            return Convert.ToByte(string.Join("", bits.Reverse()), 2);
        }

        /// <summary>
        /// Only two flags land in this byte: SidebySideHalfHorizontal sets bit 0 (value 1) and
        /// SidebySideHalfQuincux sets bit 7 (value 128), so both together give 129, while bits 1 to
        /// 6 stay 0.
        /// </summary>
        private byte Get3DStructureFirstByte()
        {
            string[] bits = Enumerable.Repeat("0", 8).ToArray();

            if ((_3DStructureField._3DStructure & _3DStructure.SidebySideHalfHorizontal) != _3DStructure.None)
            {
                bits[0] = "1";
            }

            if ((_3DStructureField._3DStructure & _3DStructure.SidebySideHalfQuincux) != _3DStructure.None)
            {
                bits[7] = "1";
            }

            // Reversing puts bits[0] at the end of the string, the least significant place: with
            // only bits[0] set the string is "00000001", which parses to 1.
            return Convert.ToByte(string.Join("", bits.Reverse()), 2);
        }

        /// <summary>
        /// Zero bytes when the mask field is unused; otherwise the byte for Index09 to Index16 is
        /// written before the byte for Index01 to Index08.
        /// </summary>
        private byte[] Get3DIndexMaskByte()
        {
            List<byte> result = new List<byte>();
            if (!_3DIndexMaskField.IsUsed)
            {
                return result.ToArray();
            }

            result.Add(Get3DIndexMaskFirstByte());

            result.Add(Get3DIndexMaskSecoundByte());

            return result.ToArray();
        }

        /// <summary>
        /// Index01 through Index08 map to bits 0 through 7, so Index01 plus Index08 gives 1 + 128 =
        /// 129.
        /// </summary>
        private byte Get3DIndexMaskSecoundByte()
        {
            string[] bits = Enumerable.Repeat("0", 8).ToArray();

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index01) != _3DIndexMask.None)
            {
                bits[0] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index02) != _3DIndexMask.None)
            {
                bits[1] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index03) != _3DIndexMask.None)
            {
                bits[2] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index04) != _3DIndexMask.None)
            {
                bits[3] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index05) != _3DIndexMask.None)
            {
                bits[4] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index06) != _3DIndexMask.None)
            {
                bits[5] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index07) != _3DIndexMask.None)
            {
                bits[6] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index08) != _3DIndexMask.None)
            {
                bits[7] = "1";
            }

            return Convert.ToByte(string.Join("", bits.Reverse()), 2);
        }

        /// <summary>
        /// Same layout shifted by eight: Index09 is bit 0 and Index16 is bit 7. Example: a mask of
        /// Index01 plus Index09 makes ToBytes emit 1 and then 1.
        /// </summary>
        private byte Get3DIndexMaskFirstByte()
        {
            string[] bits = Enumerable.Repeat("0", 8).ToArray();

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index09) != _3DIndexMask.None)
            {
                bits[0] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index10) != _3DIndexMask.None)
            {
                bits[1] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index11) != _3DIndexMask.None)
            {
                bits[2] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index12) != _3DIndexMask.None)
            {
                bits[3] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index13) != _3DIndexMask.None)
            {
                bits[4] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index14) != _3DIndexMask.None)
            {
                bits[5] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index15) != _3DIndexMask.None)
            {
                bits[6] = "1";
            }

            if ((_3DIndexMaskField._3DIndexMask & _3DIndexMask.Index16) != _3DIndexMask.None)
            {
                bits[7] = "1";
            }

            return Convert.ToByte(string.Join("", bits.Reverse()), 2);
        }
    }
}
