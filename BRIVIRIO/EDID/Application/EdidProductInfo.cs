/*
 * Reads, validates and writes the manufacturer name and product code in an EDID's base block. The
 * extractor parses the bytes and wraps the two values in EdidProductInfo, whose constructor
 * rejects values that fail validation. The updater parses the stored bytes and swaps in the new
 * name and code. It keeps the serial number and the year and week of manufacture, then saves the
 * rebuilt bytes through the injected dispatcher.
 */
using BRIVIRIO.IDKEDID;
using ValnoLio;
#nullable disable

namespace BRIVIRIO.EDID.Application
{
    public class EdidProductInfoUpdater
    {
        private ValnoLio.Generic.Store<byte[]> EdidStore { get; set; }
        private Dispatcher Dispatcher { get; set; }

        public EdidProductInfoUpdater(ValnoLio.Generic.Store<byte[]> edidStore, Dispatcher dispatcher)
        {
            EdidStore = edidStore;
            Dispatcher = dispatcher;
        }

        public void Update(EdidProductInfo productInfo)
        {
            var edidBlock = BRIVIRIO.EDIDUnsafe.EDIDBlockConverter.Convert(EdidStore.GetValue());

            // A fresh dispatcher subscribed to the parsed tree lets the path dispatch below reach
            // that tree; the injected Dispatcher receives only the final bytes.
            var dispatcher = new Dispatcher();
            edidBlock.Subscribe(null, dispatcher);

            var productIdentificationBlock = edidBlock.Base.ProductIdentificationBlock.GetValue() as BRIVIRIO.EDIDUnsafe.ProductIdentification;
            var productIdentification = new BRIVIRIO.EDIDUnsafe.ProductIdentification(
                productInfo.ManufactureName,
                productInfo.ProductCode,
                productIdentificationBlock.IDSerialNumber,
                productIdentificationBlock.YearOfManufacture,
                productIdentificationBlock.WeekOfManufacture
            );

            dispatcher.Dispatch("EDID,BaseBlock,ProductIdentification", productIdentification);

            var bytes = edidBlock.ToBytes();
            Dispatcher.Dispatch(EdidStore.ID, bytes);
        }
    }

    public class EdidProductInfoExtractor
    {
        public EdidProductInfo Extract(byte[] edid)
        {
            var edidBlock = BRIVIRIO.EDIDUnsafe.EDIDBlockConverter.Convert(edid);
            var identification = (BRIVIRIO.EDIDUnsafe.ProductIdentification)edidBlock.Base.ProductIdentificationBlock.GetValue();
            // If the stored name or code fails ValidateArgument, the constructor throws
            // ArgumentException here.
            return new EdidProductInfo(identification.IDManufactureName, identification.IDProductCode);
        }
    }

    public class EdidProductInfo
    {
        public string ManufactureName { get; set; }
        public string ProductCode { get; set; }

        public EdidProductInfo(string manufactureName, string productCode)
        {
            // The name is checked first, then the code; if either fails, the constructor throws
            // before any field is set.
            if (!ValidateArgument(manufactureName, productCode))
            {
                throw new ArgumentException();
            }

            ManufactureName = manufactureName;
            ProductCode = productCode;
        }

        public byte[] GetManufactureNameBytes()
        {
            return GetManufactureNameBytes(ManufactureName);
        }

        public byte[] GetProductCodeBytes()
        {
            return GetProductCodeBytes(ProductCode);
        }

        public static bool ValidateArgument(string manufactureName, string productCode)
        {
            if (!ValidateManufactureName(manufactureName))
            {
                return false;
            }

            if (!ValidateProductCode(productCode))
            {
                return false;
            }
            return true;
        }

        public static bool ValidateManufactureName(string manufactureName)
        {
            // Requires exactly three characters, each an uppercase ASCII letter A to Z, so "Abc"
            // fails.
            if (manufactureName.Length != 3)
            {
                return false;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(manufactureName, @"^[A-Z]+$"))
            {
                return false;
            }

            return true;
        }

        public static bool ValidateProductCode(string productCode)
        {
            // Requires exactly four uppercase hexadecimal digits, so "1a2B" fails because of the
            // lower-case a.
            if (productCode.Length != 4)
            {
                return false;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(productCode, @"^[0-9A-F]+$"))
            {
                return false;
            }

            return true;
        }

        private static byte[] GetManufactureNameBytes(string manufactureName)
        {
            // Subtracts 64 from each character code, so 'A' (65) gives 1 and "ABC" gives {1, 2,
            // 3}.
            return manufactureName.Select(s => (int)s).Select(s => s - 64).Select(s => (byte)s).ToArray();
        }

        private static byte[] GetProductCodeBytes(string productCode)
        {
            // Splits the code into two-digit hex pairs from the left, so "12AB" gives {0x12,
            // 0xAB}.
            return System.Text.RegularExpressions.Regex.Matches(productCode, "[0-9A-F]{2}").Cast<System.Text.RegularExpressions.Match>().Select(s => Convert.ToByte(s.Value, 16)).ToArray();
        }
    }
}
