/*
 * Converts a ten-byte product identification block to and from its fields. Bytes 0-1 hold a
 * three-letter maker code packed as 5-bit letters. Bytes 2-3 hold a four-hex-digit product code
 * and bytes 4-7 an eight-hex-digit serial, each written low byte first. Byte 8 is the week and
 * byte 9 the year minus 1990. ToBytes and Create are the two directions of this layout. The
 * validators check each field, and GetBytePositionOfProperty and GetBytesOfProperty map a property
 * name to its slice of the same layout.
 */
using BRIVIRIO.EDIDUnsafe;

namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// 製品識別情報
    /// </summary>
    public class ProductIdentification : IBytesConvertible, IValidatableValid, IBytesConvertibleProperties, IBlockName
    {
        /// <summary>
        /// ID製造者名
        /// </summary>
        public string IDManufactureName { get; private set; }
        /// <summary>
        /// 製品コード
        /// </summary>
        public string IDProductCode { get; private set; }
        /// <summary>
        /// シリアル番号
        /// </summary>
        public string IDSerialNumber { get; private set; }
        /// <summary>
        /// 製造週
        /// </summary>
        public int WeekOfManufacture { get; private set; }
        /// <summary>
        /// 製造年
        /// </summary>
        public int YearOfManufacture { get; private set; }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="idManufactureName">ID製造者名</param>
        /// <param name="idProductCode">ID製品コード</param>
        /// <param name="idSerialNumber">ID製造番号</param>
        /// <param name="yearOfManufacture">製造年</param>
        /// <param name="weekOfManufacture">製造年の製造週</param>
        public ProductIdentification(string idManufactureName, string idProductCode, string idSerialNumber, int yearOfManufacture,int weekOfManufacture = 0)
        {
            // Values are stored unchecked; bad ones surface through ValidateValid or
            // IllegalProperties, and ToBytes throws from Substring when a text is shorter than the
            // characters it reads.
            IDManufactureName = idManufactureName;
            IDProductCode = idProductCode;
            IDSerialNumber = idSerialNumber;
            WeekOfManufacture = weekOfManufacture;
            YearOfManufacture = yearOfManufacture;
        }

        /// <summary>
        /// バイト配列に変換
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> list = new List<byte>();
            // The packed three-letter maker code fills bytes 0-1.
            list.AddRange(CalculateBitOfIDManufactureName());
            // Hex digit pairs are written low pair first, so "1A2B" becomes 0x2B then 0x1A; only
            // the first four characters are read.
            list.Add(BitConverter.GetBytes(Convert.ToInt32(IDProductCode.Substring(2, 2), 16)).First());
            list.Add(BitConverter.GetBytes(Convert.ToInt32(IDProductCode.Substring(0, 2), 16)).First());
            // The serial is likewise reversed by pairs: "12345678" becomes 0x78, 0x56, 0x34, 0x12;
            // characters after the eighth are ignored.
            list.Add(BitConverter.GetBytes(Convert.ToInt32(IDSerialNumber.Substring(6, 2), 16)).First());
            list.Add(BitConverter.GetBytes(Convert.ToInt32(IDSerialNumber.Substring(4, 2), 16)).First());
            list.Add(BitConverter.GetBytes(Convert.ToInt32(IDSerialNumber.Substring(2, 2), 16)).First());
            list.Add(BitConverter.GetBytes(Convert.ToInt32(IDSerialNumber.Substring(0, 2), 16)).First());
            // The week is written as its raw value; 255 passes validation and fits the byte.
            list.Add(BitConverter.GetBytes(Convert.ToInt32(WeekOfManufacture)).First());
            // The year is stored as its offset from 1990, for example 2015 gives 25; only the
            // first byte of the offset is kept, so one byte covers 1990-2245.
            list.Add(BitConverter.GetBytes(Convert.ToInt32(YearOfManufacture - 1990)).First());

            return list.ToArray();
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="bytes">バイト配列</param>
        public static ProductIdentification Create(byte[] bytes)
        {
            // Bytes 0-9 are read, so the array needs at least ten bytes; ElementAt(9) throws on a
            // shorter one.
            string idManufactureName = GetIDManufactureName(bytes.Take(2).ToArray());
            // Reversing the two bytes undoes the low-first order: 0x2B, 0x1A gives "1A2B". The
            // product code is uppercased, while the serial below keeps Convert.ToString's
            // lowercase hex.
            string idProductCode = string.Join("", bytes.Skip(2).Take(2).Reverse().Select(s => Convert.ToString(s, 16).ToUpper().PadLeft(2, '0')).ToArray());
            string idSerialNumber = string.Join("", bytes.Skip(4).Take(4).Reverse().Select(s => Convert.ToString(s, 16).PadLeft(2, '0')).ToArray());
            int week = bytes.ElementAt(8);
            // The year byte is added to 1990, which is the inverse of the subtraction in ToBytes.
            int year = bytes.ElementAt(9) + 1990;
            return new ProductIdentification(idManufactureName, idProductCode, idSerialNumber, year, week);
        }

        /// <summary>
        /// 格納用に生成
        /// </summary>
        public static EDIDBlockItem CreateStore()
        {
            // The store item pairs the block's static name with the Empty identification as its
            // value.
            return new EDIDBlockItem(BlockName, Empty, null, null);
        }

        /// <summary>
        /// 空
        /// </summary>
        public static ProductIdentification Empty
        {
            get
            {
                // "BRIVIRIO" passes the three-or-more-capitals check, but ToBytes encodes only its
                // first three letters; the year 1990 becomes byte 0.
                return new ProductIdentification("BRIVIRIO", "0000", "00000000", 1990, 1);
            }
        }

        /// <summary>
        /// 製造者名のビットを計算
        /// </summary>
        private byte[] CalculateBitOfIDManufactureName()
        {
            List<byte> list = new List<byte>();
            // Subtracting 64 maps 'A'-'Z' to 1-26, which fits in five bits; only the first three
            // characters are used.
            int a = Convert.ToInt32(IDManufactureName[0]) - 64;
            int b = Convert.ToInt32(IDManufactureName[1]) - 64;
            int c = Convert.ToInt32(IDManufactureName[2]) - 64;
            string a2 = Convert.ToString(a, 2).PadLeft(5, '0');
            string b2 = Convert.ToString(b, 2).PadLeft(5, '0');
            string c2 = Convert.ToString(c, 2).PadLeft(5, '0');
            // The first byte is a zero bit, the five bits of the first letter, and the top two
            // bits of the second letter. The second byte is the low three bits of the second
            // letter and the five bits of the third. For example, "ABC" gives 1, 2, 3, which is
            // 00001, 00010, 00011, producing 0x04 and 0x43.
            string bit1 = "0" + a2 + b2.Substring(0, 2);
            string bit2 = b2.Substring(2, 3) + c2;

            list.Add(BitConverter.GetBytes(Convert.ToInt32(bit1, 2)).First());
            list.Add(BitConverter.GetBytes(Convert.ToInt32(bit2, 2)).First());
            return list.ToArray();
        }

        /// <summary>
        /// バイト配列から製造者情報を生成
        /// </summary>
        /// <param name="bytes">バイト配列</param>
        private static string GetIDManufactureName(byte[] bytes)
        {
            // This is the inverse of CalculateBitOfIDManufactureName; the top bit of the first
            // byte is ignored.
            string bit1 = Convert.ToString(bytes[0], 2).PadLeft(8, '0');
            string bit2 = Convert.ToString(bytes[1], 2).PadLeft(8, '0');
            // Skipping bit 0 of the string, the remaining fifteen bits split 5/5/5; 0x04, 0x43
            // gives 00001, 00010, 00011, which is "ABC", and a zero field becomes '@'.
            string a = bit1.Substring(1, 5);
            string b = bit1.Substring(6, 2) + bit2.Substring(0, 3);
            string c = bit2.Substring(3, 5);
            int a2 = Convert.ToInt32(a, 2);
            int b2 = Convert.ToInt32(b, 2);
            int c2 = Convert.ToInt32(c, 2);
            char a3 = (char)(a2 + 64);
            char b3 = (char)(b2 + 64);
            char c3 = (char)(c2 + 64);
            return new string(a3, 1) + new string(b3, 1) + new string(c3, 1);
        }

        /// <summary>
        /// 正規であるか検証
        /// </summary>
        public bool ValidateValid()
        {
            // Each text needs at least the characters ToBytes reads: three capitals, four and eight
            // hex digits.
            if (!System.Text.RegularExpressions.Regex.IsMatch(IDManufactureName, "^[A-Z]{3,}$"))
            {
                return false;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(IDProductCode, "^[A-Fa-f0-9]{4,}$"))
            {
                return false;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(IDSerialNumber, "^[A-Fa-f0-9]{8,}$"))
            {
                return false;
            }

            // Week 255 is accepted; otherwise the week must be 0-53.
            if (!ValidateWeekOfManufacture())
            {
                return false;
            }

            // Only a lower bound is checked, matching ValidateYearOfManufacture.
            if (YearOfManufacture < 1990)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 不整合なプロパティのリストを取得
        /// </summary>
        public IEnumerable<string> IllegalProperties()
        {
            // Unlike ValidateValid, which stops at the first failure, this runs every field check
            // and collects the name of each property that fails.
            List<string> illegalByteName = new List<string>();
            if (!ValidateIDManufactureName())
            {
                illegalByteName.Add(nameof(IDManufactureName));
            }

            if (!ValidateIDProductCode())
            {
                illegalByteName.Add(nameof(IDProductCode));
            }

            if (!ValidateIDSerialNumber())
            {
                illegalByteName.Add(nameof(IDSerialNumber));
            }

            if (!ValidateWeekOfManufacture())
            {
                illegalByteName.Add(nameof(WeekOfManufacture));
            }

            if (!ValidateYearOfManufacture())
            {
                illegalByteName.Add(nameof(YearOfManufacture));
            }

            return illegalByteName;
        }

        /// <summary>
        /// バイト配列内のプロパティの位置を取得
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        public IEnumerable<int> GetBytePositionOfProperty(string propertyName)
        {
            List<int> position = new List<int>();
            // Positions follow the ToBytes layout; an unknown name gives an empty list.
            if (propertyName == nameof(IDManufactureName))
            {
                // These positions follow the ToBytes layout: the maker code takes bytes 0-1 and the
                // product code bytes 2-3.
                position.AddRange(Enumerable.Range(0, 2));
            }
            else if (propertyName == nameof(IDProductCode))
            {
                position.AddRange(Enumerable.Range(2, 2));
            }
            else if (propertyName == nameof(IDSerialNumber))
            {
                position.AddRange(Enumerable.Range(4, 4));
            }
            else if (propertyName == nameof(WeekOfManufacture))
            {
                position.Add(8);
            }
            else if (propertyName == nameof(YearOfManufacture))
            {
                position.Add(9);
            }

            return position;
        }

        /// <summary>
        /// プロパティのバイト配列を取得
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        public IEnumerable<byte> GetBytesOfProperty(string propertyName)
        {
            // Each branch encodes the whole block with ToBytes and slices out one property's
            // range, so every field must be encodable, not just the named one.
            List<byte> bytes = new List<byte>();
            if (propertyName == nameof(IDManufactureName))
            {
                bytes.AddRange(ToBytes().Take(2));
            }
            else if (propertyName == nameof(IDProductCode))
            {
                bytes.AddRange(ToBytes().Skip(2).Take(2));
            }
            else if (propertyName == nameof(IDSerialNumber))
            {
                bytes.AddRange(ToBytes().Skip(4).Take(4));
            }
            else if (propertyName == nameof(WeekOfManufacture))
            {
                bytes.AddRange(ToBytes().Skip(8).Take(1));
            }
            else if (propertyName == nameof(YearOfManufacture))
            {
                bytes.AddRange(ToBytes().Skip(9).Take(1));
            }

            return bytes;
        }

        /// <summary>
        /// ID製造者名の正しさを検証
        /// </summary>
        private bool ValidateIDManufactureName()
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(IDManufactureName, "^[A-Z]{3,}$"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ID製品コードの正しさを検証
        /// </summary>
        private bool ValidateIDProductCode()
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(IDProductCode, "^[A-Fa-f0-9]{4,}$"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// シリアル番号の正しさを検証
        /// </summary>
        private bool ValidateIDSerialNumber()
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(IDSerialNumber, "^[A-Fa-f0-9]{8,}$"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 製造年の製造週が正しい値ならtrue それ以外ならfalse
        /// </summary>
        private bool ValidateWeekOfManufacture()
        {
            // 255 is accepted as is, even though it lies outside the 0-53 range below.
            if (WeekOfManufacture == 255)
            {
                return true;
            }

            if (WeekOfManufacture < 0)
            {
                return false;
            }

            if (53 < WeekOfManufacture)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 製造年の正しさを検証
        /// </summary>
        private bool ValidateYearOfManufacture()
        {
            // Years below 1990 would give a negative offset in ToBytes; no upper bound is checked.
            if (YearOfManufacture < 1990)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// CreateStore uses this name to label the stored block item.
        /// </summary>
        public static string BlockName { get; } = "ProductIdentification";
    }
}
