/*
 * Represents one per-VIC 3D entry made of a 2D VIC order, a structure code and, for SidebySideHalf
 * only, a detail code. ToBytes writes the order into the upper four bits and the structure code
 * into the lower four bits of the first byte. It adds a second byte with the detail code in its
 * upper four bits only for SidebySideHalf. Create reads these fields with
 * BitConverterBRIVIRIO.ExractValue, and ValidateNeed3DDetail tells a parser whether an entry spans
 * one byte or two.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIVIRIO.EDIDUnsafe
{
    public class _3DVideoFormatIdentification: IBytesConvertible
    {
        public int _2DVICOrder { get; private set; }

        public _3DVICsStructure _3DStructure { get; private set; }

        public _3DDetail _3DDetail { get; private set; }

        /// <summary>
        /// Detail defaults to All, and ToBytes writes it only for SidebySideHalf.
        /// </summary>
        public _3DVideoFormatIdentification(int _2dVICOrder, _3DVICsStructure _3dStructure, _3DDetail _3dDetail = _3DDetail.All)
        {
            _2DVICOrder = _2dVICOrder;
            _3DStructure = _3dStructure;
            _3DDetail = _3dDetail;
        }

        /// <summary>
        /// bytes[0] must exist, or the indexing throws IndexOutOfRangeException. The detail byte is
        /// read only when exactly two bytes are passed; with one byte, or three or more, the detail
        /// stays All, even for a SidebySideHalf structure.
        /// </summary>
        public static _3DVideoFormatIdentification Create(byte[] bytes)
        {
            int _2DVICOrder = BitConverterBRIVIRIO.ExractValue(bytes[0], 0, 4);
            var _3DStructure = Get3DStructure(bytes[0]);
            _3DDetail _3DDetail = _3DDetail.All;
            if(bytes.Length == 2)
            {
                _3DDetail = Get3DDetail(bytes[1]);
            }
            return new _3DVideoFormatIdentification(_2DVICOrder, _3DStructure, _3DDetail);
        }

        /// <summary>
        /// Not an all-zero record: it holds order 1 with FramePacking and All, which ToBytes
        /// encodes as the single byte 16 ("0001" + "0000").
        /// </summary>
        public static _3DVideoFormatIdentification Empty { get => new _3DVideoFormatIdentification(1, _3DVICsStructure.FramePacking, _3DDetail.All); }

        /// <summary>
        /// True when the four-bit field read at offset 4 equals 8, the code Get3DStructure maps to
        /// SidebySideHalf, meaning the entry carries a second byte.
        /// </summary>
        public static bool ValidateNeed3DDetail(byte firstByte)
        {
            return BitConverterBRIVIRIO.ExractValue(firstByte, 4, 4) == 8;
        }

        /// <summary>
        /// One byte for every structure except SidebySideHalf, which gets two. Example: order 2
        /// with SidebySideHalf and QuincunxAll gives "0010" + "1000" = 40, then "0110" + "0000" =
        /// 96, so [40, 96].
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> bytes = new List<byte>();
            bytes.Add(Get2DVICOrderAnd3DStructureByte());
            if(_3DStructure == _3DVICsStructure.SidebySideHalf)
            {
                bytes.Add(Get3DDetailByte());
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Codes 0 to 6 and 8 map to structures; 7 and 9 to 15 throw ArgumentException, which
        /// Create lets propagate.
        /// </summary>
        private static _3DVICsStructure Get3DStructure(byte value)
        {
            var _3DStructureValue = BitConverterBRIVIRIO.ExractValue(value, 4, 4);
            switch (_3DStructureValue)
            {
                case 0:
                    return _3DVICsStructure.FramePacking;
                case 1:
                    return _3DVICsStructure.FieldAlternative;
                case 2:
                    return _3DVICsStructure.LineAlternative;
                case 3:
                    return _3DVICsStructure.SidebySideFull;
                case 4:
                    return _3DVICsStructure.LPlusDepth;
                case 5:
                    return _3DVICsStructure.LPlusGraphicsPlusGraphicsDepth;
                case 6:
                    return _3DVICsStructure.TopAndBottom;
                case 8:
                    return _3DVICsStructure.SidebySideHalf;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Codes 0 to 10 map in table order; 11 to 15 throw ArgumentException, which Create lets
        /// propagate.
        /// </summary>
        private static _3DDetail Get3DDetail(byte value)
        {
            var _3DDetailValue = BitConverterBRIVIRIO.ExractValue(value, 0, 4);
            switch (_3DDetailValue)
            {
                case 0:
                    return _3DDetail.All;
                case 1:
                    return _3DDetail.HorizontalAll;
                case 2:
                    return _3DDetail.HorizontalNotInUsed1;
                case 3:
                    return _3DDetail.HorizontalNotInUsed2;
                case 4:
                    return _3DDetail.HorizontalNotInUsed3;
                case 5:
                    return _3DDetail.HorizontalNotInUsed4;
                case 6:
                    return _3DDetail.QuincunxAll;
                case 7:
                    return _3DDetail.QuincunxODDOrLeftAndODDOrRight;
                case 8:
                    return _3DDetail.QuincunxODDOrLeftAndEvenOrRight;
                case 9:
                    return _3DDetail.QuincunxEvenOrLeftAndODDOrRight;
                case 10:
                    return _3DDetail.QuincunxEvenOrLeftAndEvenOrRight;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// PadLeft never truncates, so an order above 15 or below 0 yields more than eight binary
        /// digits and Convert.ToByte throws OverflowException; for example, 16 gives "10000" +
        /// "0000", which is nine digits.
        /// </summary>
        private byte Get2DVICOrderAnd3DStructureByte()
        {
            string firstValue = Convert.ToString(_2DVICOrder, 2).PadLeft(4, '0');
            string secondValue = "0000";
            // A structure value missing from this switch keeps "0000", the same code as
            // FramePacking.
            switch (this._3DStructure)
            {
                case _3DVICsStructure.FramePacking:
                    secondValue = "0000";
                    break;
                case _3DVICsStructure.FieldAlternative:
                    secondValue = "0001";
                    break;
                case _3DVICsStructure.LineAlternative:
                    secondValue = "0010";
                    break;
                case _3DVICsStructure.SidebySideFull:
                    secondValue = "0011";
                    break;
                case _3DVICsStructure.LPlusDepth:
                    secondValue = "0100";
                    break;
                case _3DVICsStructure.LPlusGraphicsPlusGraphicsDepth:
                    secondValue = "0101";
                    break;
                case _3DVICsStructure.TopAndBottom:
                    secondValue = "0110";
                    break;
                case _3DVICsStructure.SidebySideHalf:
                    secondValue = "1000";
                    break;
            }
            return Convert.ToByte(firstValue + secondValue, 2);
        }

        /// <summary>
        /// The detail takes the upper four bits and the lower four stay zero, so
        /// QuincunxEvenOrLeftAndEvenOrRight gives "1010" + "0000" = 160; an unlisted value falls
        /// back to "0000", the code of All.
        /// </summary>
        private byte Get3DDetailByte()
        {
            string firstValue = "0000";
            switch (this._3DDetail)
            {
                case _3DDetail.All:
                    firstValue = "0000";
                    break;
                case _3DDetail.HorizontalAll:
                    firstValue = "0001";
                    break;
                case _3DDetail.HorizontalNotInUsed1:
                    firstValue = "0010";
                    break;
                case _3DDetail.HorizontalNotInUsed2:
                    firstValue = "0011";
                    break;
                case _3DDetail.HorizontalNotInUsed3:
                    firstValue = "0100";
                    break;
                case _3DDetail.HorizontalNotInUsed4:
                    firstValue = "0101";
                    break;
                case _3DDetail.QuincunxAll:
                    firstValue = "0110";
                    break;
                case _3DDetail.QuincunxODDOrLeftAndODDOrRight:
                    firstValue = "0111";
                    break;
                case _3DDetail.QuincunxODDOrLeftAndEvenOrRight:
                    firstValue = "1000";
                    break;
                case _3DDetail.QuincunxEvenOrLeftAndODDOrRight:
                    firstValue = "1001";
                    break;
                case _3DDetail.QuincunxEvenOrLeftAndEvenOrRight:
                    firstValue = "1010";
                    break;
            }
            return Convert.ToByte(firstValue + "0000", 2);
        }
    }
}
