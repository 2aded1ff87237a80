/*
 * Reads the manufacturer name and product code from the EDID bytes in the store. Nothing is
 * cached, so every call extracts from the current store value.
 */
using BRIVIRIO.EDID.Application;
using ValnoLio.Generic;

namespace EDIDBasicApp
{
    internal class EdidProductInfoQuery
    {
        private Store<byte[]> EDIDStore { get; set; }
        private EdidProductInfoExtractor Extractor { get; set; } = new EdidProductInfoExtractor();

        public EdidProductInfoQuery(Store<byte[]> edidStore)
        {
            EDIDStore = edidStore;
        }

        public string GetManufactureName()
        {
            return GetEdidProductInfo().ManufactureName;
        }

        public string GetProductCode()
        {
            return GetEdidProductInfo().ProductCode;
        }

        /// <summary>
        /// EdidParameterUpdater reads this before regeneration and writes it back after.
        /// </summary>
        public EdidProductInfo GetEdidProductInfo()
        {
            var edidBlockBuffer = EDIDStore.GetValue();
            var info = Extractor.Extract(edidBlockBuffer);
            return info;
        }
    }
}
