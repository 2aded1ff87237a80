/*
 * Writes a chosen set of YCbCr encodings into the stored EDID and saves the rebuilt bytes.
 * ColorspaceUpdater parses the bytes in the store and rewrites the 4:4:4 and 4:2:2 support flags
 * in the CTA header. YCbCr420Updater then adds or removes the CTA 4:2:0 data blocks on the same
 * parsed tree, through the same local dispatcher. The bytes are serialised and sent to the store's
 * ID only after both steps. When 4:2:0 is combined with another YCbCr encoding, a capability map
 * block is used; when 4:2:0 stands alone, 4:2:0 video data blocks are used.
 */
using BRIVIRIO.EDIDUnsafe;
using BRIVIRIO.IDKEDID;
using ValnoLio;
using ValnoLio.Generic;

namespace BRIVIRIO.EDID.Application
{
    public class ColorspaceUpdater
    {
        private Store<byte[]> EdidStore { get; set; }
        private Dispatcher Dispatcher { get; set; }

        public ColorspaceUpdater(Store<byte[]> edidStore, Dispatcher dispatcher)
        {
            EdidStore = edidStore;
            Dispatcher = dispatcher;
        }

        public void Update(ColorspaceDto colorspace, byte resolution, short v_Freq)
        {
            var edidBlock = EDIDBlockConverter.Convert(EdidStore.GetValue());

            // In DVI mode nothing is changed and nothing is dispatched to the store.
            if (edidBlock.CTA.DVIMode)
            {
                return;
            }

            // This dispatcher is subscribed to the parsed tree, so dispatches by path reach that
            // tree; the injected Dispatcher is used only to send the final bytes.
            var dispatcher = new Dispatcher();
            edidBlock.Subscribe(null, dispatcher);
            var header = edidBlock.GetValue("EDID,CTABlock,Header") as CTABlockHeader;
            // Only the 4:4:4 and 4:2:2 flags come from the DTO. Underscan, basic audio, the native
            // DTD count, and the header's tag, revision and offset are carried over. The DTO's RGB
            // flag is not written here.
            var support = new CTASupport(header.Support.UnderScan, header.Support.BasicAudio, colorspace.YCbCr444, colorspace.YCbCr422, header.Support.TotalNumberOfNativeDTD);
            var newHeader = new CTABlockHeader(header.Tag, header.RevisionNumber, header.ByteNumberOffset, support);
            dispatcher.Dispatch("EDID,CTABlock,Header", newHeader);

            var updater = new YCbCr420Updater(edidBlock, dispatcher);
            updater.Update(colorspace, resolution, v_Freq);

            var bytes = edidBlock.ToBytes();
            Dispatcher.Dispatch(EdidStore.ID, bytes);
        }
    }

    internal class YCbCr420Updater
    {
        private EDIDBlock EdidBlock { get; init; }
        private Dispatcher Dispatcher { get; set; }
        /// <summary>
        /// Maps a resolution code and a vertical frequency to a row of EdidData.kEdid_420VideoData;
        /// only these six pairs can produce 4:2:0 video data blocks.
        /// </summary>
        private (byte Resolution, short V_Freq, int index)[] _420VideoDataBlockIndexTable { get; set; } = [
            (EdidResolution.EDID_2160p_60_420, CONST.EDID_VERTICAL_FREQ_50HZ, 0),
            (EdidResolution.EDID_2160p_60_420, CONST.EDID_VERTICAL_FREQ_60HZ, 1),
            (EdidResolution.EDID_4096x2160_60_420, CONST.EDID_VERTICAL_FREQ_50HZ, 2),
            (EdidResolution.EDID_4096x2160_60_420, CONST.EDID_VERTICAL_FREQ_60HZ, 3),
            (EdidResolution.EDID_5120x2160_60_420, CONST.EDID_VERTICAL_FREQ_50HZ, 4),
            (EdidResolution.EDID_5120x2160_60_420, CONST.EDID_VERTICAL_FREQ_60HZ, 5),
        ];

        public YCbCr420Updater(EDIDBlock edidBlock, Dispatcher dispatcher)
        {
            EdidBlock = edidBlock;
            Dispatcher = dispatcher;
        }

        public void Update(ColorspaceDto colorspace, byte resolution, short v_Freq)
        {
            if (colorspace.YCbCr420)
            {
                AddYCbCr420BlockByOtherColorspaceUsed(colorspace, resolution, v_Freq);
            }
            else
            {
                // Turning 4:2:0 off removes both kinds of 4:2:0 block.
                ClearYCbCr420BlockByOtherColorspaceUsed();
            }
        }

        private void AddYCbCr420BlockByOtherColorspaceUsed(ColorspaceDto colorspace, byte resolution, short v_Freq)
        {
            // Whichever kind of block is added, the other kind is cleared, so at most one of the
            // two kinds of 4:2:0 block is left after this call.
            if (colorspace.YCbCr444 || colorspace.YCbCr422)
            {
                AddYCbCr420CapabilityMapBlock(resolution, v_Freq);
                ClearYCbCr420VideoBlocks();
            }
            else
            {
                AddYCbCr420VideoBlocks(resolution, v_Freq);
                ClearYCbCr420CapabilityMapBlock();
            }
        }

        private void ClearYCbCr420BlockByOtherColorspaceUsed()
        {
            ClearYCbCr420CapabilityMapBlock();
            ClearYCbCr420VideoBlocks();
        }

        private void AddYCbCr420CapabilityMapBlock(byte resolution, short v_Freq)
        {
            var blocks = EdidBlock.CTA.DataBlock.GetBlocks(typeof(YCbCr420CapabilityMapDataBlock));
            // An existing map is left unchanged and is not rebuilt from the current video data
            // block.
            if (0 != blocks.Count)
            {
                return;
            }

            var block = new YCbCr420CapabilityMapDataBlock("");
            // Reads the first video data block. The scan below skips byte 0, so the first code
            // after it is position 1, which maps to the lowest flag of the first map byte.
            var videoDataBlockBody = EdidBlock.CTA.DataBlock.GetBlocks(typeof(VideoDataBlock))[0].ToBytes();

            var indexList = new List<int>();
            for (int index = 1; index <= videoDataBlockBody.Length - 1; index++)
            {
                // Positions that hold any of these listed codes get a map flag; each byte is
                // compared as a whole value.
                var byteTable = new[] { 96, 106, 97, 107, 101, 102, 125, 126 };
                if (byteTable.Contains(videoDataBlockBody[index]))
                {
                    indexList.Add(index);
                }
            }

            // With no listed code this returns before the block is added, so no empty map (which
            // would mark every SVD) is left behind.
            if (indexList.Count == 0)
            {
                return;
            }
            EdidBlock.CTA.DataBlock.Add(block);

            // For example, a highest index of 12 gives Ceiling(12 / 8.0) = 2 map bytes.
            int capMapSize = (int)Math.Ceiling(indexList.Max() / 8.0);
            var capMaps = Enumerable.Repeat(YCbCr420CapabilityMap.None, capMapSize).ToList();

            // Each found position sets its flag (SVD1 for the first of eight) in map byte (index - 1) / 8.
            foreach (var index in indexList)
            {
                var hasBitMapIndex = (index - 1) / 8;
                // For position 10, (10 - 1) / 8 = 1 and targetIndex = 10 - 8 = 2, so flag 1 << 1
                // is ORed into capMaps[1].
                var targetIndex = index - 8 * hasBitMapIndex;
                capMaps[hasBitMapIndex] |= (YCbCr420CapabilityMap)(1 << (targetIndex - 1));
            }

            // One descriptor is added for each map byte, and its value is dispatched to that
            // descriptor's path, so the map bytes end up in order.
            for (int index = 0; index <= capMapSize - 1; index++)
            {
                block.Add();
                Dispatcher.Dispatch((block as HasDescrptorCTADataBlock)[index].GetFullPath(), new YCbCr420CapabilityMapValue(capMaps[index]));
            }
        }

        private void AddYCbCr420VideoBlocks(byte resolution, short v_Freq)
        {
            var blocks = EdidBlock.CTA.DataBlock.GetBlocks(typeof(YCbCr420VideoDataBlock));
            // An existing 4:2:0 video data block is kept unchanged.
            if (0 != blocks.Count)
            {
                return;
            }

            var block = new YCbCr420VideoDataBlock("");
            var resolutionTable = _420VideoDataBlockIndexTable.Where(s => s.Resolution == resolution && s.V_Freq == v_Freq);
            // A pair that is not in the table leaves the EDID without a 4:2:0 video data block.
            // This check comes before Add, so no empty block is attached.
            if (!resolutionTable.Any())
            {
                return;
            }

            var targetTable = resolutionTable.First();

            EdidBlock.CTA.DataBlock.Add(block);
            var videoDataBlockBody = EdidBlock.CTA.DataBlock.GetBlocks(typeof(VideoDataBlock))[0].ToBytes();
            // The first two bytes of the table row are skipped; each remaining byte becomes one
            // descriptor below, in row order.
            var datas = new EdidData().kEdid_420VideoData[targetTable.index].Skip(2).ToList();

            for (int index = 0; index <= datas.Count - 1; index++)
            {
                block.Add();
                Dispatcher.Dispatch((block as HasDescrptorCTADataBlock)[index].GetFullPath(), new VideoData(datas[index], false));
            }
        }

        private void ClearYCbCr420CapabilityMapBlock()
        {
            // Queries again after each RemoveAt and exits only when no capability map block is
            // found, so duplicate blocks are removed as well.
            while (true)
            {
                var block = EdidBlock.CTA.DataBlock.GetBlocks(typeof(YCbCr420CapabilityMapDataBlock));
                if (block.Count() < 1)
                {
                    break;
                }

                EdidBlock.CTA.DataBlock.RemoveAt(typeof(YCbCr420CapabilityMapDataBlock), 1);
            }

            return;
        }

        private void ClearYCbCr420VideoBlocks()
        {
            // Same exit rule as the map clearing: the loop ends only when no 4:2:0 video data
            // block remains.
            while (true)
            {
                var block = EdidBlock.CTA.DataBlock.GetBlocks(typeof(YCbCr420VideoDataBlock));
                if (block.Count() < 1)
                {
                    break;
                }

                EdidBlock.CTA.DataBlock.RemoveAt(typeof(YCbCr420VideoDataBlock), 1);
            }

            return;
        }
    }
}
