/*
 * Decodes the sections of a base block and publishes each one to the dispatcher as an APIData
 * keyed by a comma-joined path, such as the path an EDIDBlockItem registers under in Subscribe.
 * Load cuts the array at fixed offsets, and each private Set method turns its slice into a section
 * object through that type's Create and dispatches it; nothing is returned. The fixed sections use
 * literal paths, while the four descriptor slots take their paths from the EDIDBlock tree, so
 * those items need their parents in place before Load runs.
 */
using BRIVIRIO.EDIDUnsafe;
using BRIVIRIO.EDIDUnsafe.Loader;
using ValnoLio;
namespace BRIVIRIO.EDIDUnsafe
{
    /// <summary>
    /// Splits the 128-byte base block into its sections and dispatches each decoded section to its
    /// store path; expects the bytes to have passed EdidValidater first.
    /// </summary>
    internal class BaseBlockLoader
    {
        /// <summary>
        /// Used only to read the full paths of the four detailed-descriptor slots; every other
        /// section uses a literal path.
        /// </summary>
        private EDIDBlock EDID { get; set; }
        /// <summary>
        /// Receives every decoded section; the loader keeps no other state, so calling Load again
        /// simply dispatches everything again.
        /// </summary>
        private Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// Both references are stored as given; a null dispatcher is not caught here and would
        /// throw at the first Dispatch in Load.
        /// </summary>
        public BaseBlockLoader(EDIDBlock edidBlock, Dispatcher dispatcher)
        {
            EDID = edidBlock;
            Dispatcher = dispatcher;
        }


        /// <summary>
        /// ベースブロックを読み込む
        /// </summary>
        /// <param name="edidBytes">ソース</param>
        public void Load(byte[] edidBytes)
        {
            // Offsets: bytes 0-7 are not read here; sections run contiguously from 8 through 125,
            // then byte 126 holds the extension flag and 127 the checksum.
            SetProductIdentification(edidBytes.Skip(8).Take(10).ToArray());
            // Byte ranges chain end to start: 8+10=18, 18+2=20, 20+5=25, 25+10=35, 35+3=38,
            // 38+16=54.
            SetEDIDStructure(edidBytes.Skip(18).Take(2).ToArray());
            SetBasicDisplayParameterAndFeatures(edidBytes.Skip(20).Take(5).ToArray());
            SetPhotophorAndChromatocity(edidBytes.Skip(25).Take(10).ToArray());
            SetEstablishedTimings(edidBytes.Skip(35).Take(3).ToArray());
            SetStandardTimings(edidBytes.Skip(38).Take(16).ToArray());
            // 54 + 72 = 126, so the four descriptors end exactly where the extension flag begins.
            SetDetailedTimingDescription(edidBytes.Skip(54).Take(72).ToArray());
            // Direct indexing throws for an array shorter than 127 bytes, whereas the Skip/Take
            // slices above only come back short.
            SetExtensionFlag(edidBytes[126]);
            SetCheckSum(edidBytes[127]);
        }

        private void SetProductIdentification(byte[] bytes)
        {
            // The interpolated string has no placeholders, so it is a fixed path that has to equal
            // the receiving item's GetFullPath character for character.
            string path = $"EDID,BaseBlock,ProductIdentification";

            ProductIdentification information = ProductIdentification.Create(bytes);
            var data = new APIData(path, information);
            Dispatcher.Dispatch(data);
        }

        private void SetEDIDStructure(byte[] bytes)
        {
            string path = $"EDID,BaseBlock,EDIDStructure";

            EDIDStructure information = EDIDStructure.Create(bytes);
            var data = new APIData(path, information);
            Dispatcher.Dispatch(data);
        }

        private void SetBasicDisplayParameterAndFeatures(byte[] bytes)
        {
            // The path ends in BasicDisplayParameter, not the method's longer name; only the path
            // decides where the data goes.
            string path = $"EDID,BaseBlock,BasicDisplayParameter";

            BasicDisplayParameter information = BasicDisplayParameter.Create(bytes);
            var data = new APIData(path, information);
            Dispatcher.Dispatch(data);
        }




        private void SetPhotophorAndChromatocity(byte[] bytes)
        {
            // The path says Photophor alone, and the chromaticity bytes travel inside that same
            // object.
            string path = $"EDID,BaseBlock,Photophor";

            Photophor information = Photophor.Create(bytes);
            var data = new APIData(path, information);
            Dispatcher.Dispatch(data);
        }

        private void SetEstablishedTimings(byte[] bytes)
        {
            // Singular EstablishedTiming here against plural StandardTimings below; each must stay
            // spelled as its item's Tag.
            string path = $"EDID,BaseBlock,EstablishedTiming";

            EstablishedTimingGroup timings = EstablishedTimingGroup.Create(bytes);
            var data = new APIData(path, timings);
            Dispatcher.Dispatch(data);
        }

        private void SetStandardTimings(byte[] bytes)
        {
            string path = $"EDID,BaseBlock,StandardTimings";

            var timings = StandardTimingGroup.Create(bytes);
            var data = new APIData(path, timings);
            Dispatcher.Dispatch(data);
        }


        private void SetDetailedTimingDescription(byte[] bytes)
        {
            // 72 bytes / 18 gives four descriptors, i = 0..3, each sent to the matching
            // DetailedTimingDescriptionBlock entry.
            for (int i = 0; i <= bytes.Length / 18 - 1; i++)
            {
                // Example: i = 2 takes slice bytes 36-53, which are base-block bytes 90-107.
                var block = bytes.Skip(i * 18).Take(18).ToArray();

                object information = null;

                // A descriptor starting with two zero bytes is a display descriptor whose kind is
                // taken from byte 3; anything else is decoded as a timing definition.
                if (block[0] == 0 && block[1] == 0)
                {
                    // Example: a tag byte of 0xFD decodes the block as MonitorRangeLimits.
                    switch (DetailedTimingHelper.GetDetailedTimingTag(block[3]))
                    {
                        case DetailedTimingDescriptionType.MonitorName:
                            information = MonitorName.Create(block);

                            // The destination comes from slot i, not from the descriptor kind; the
                            // kind only picks the decoder.
                            Dispatcher.Dispatch(new APIData(EDID.Base.DetailedTimingDescriptionBlock[i].GetFullPath(), information));
                            break;

                        case DetailedTimingDescriptionType.MonitorRangeLimits:
                            information = MonitorRangeLimits.Create(block);

                            Dispatcher.Dispatch(new APIData(EDID.Base.DetailedTimingDescriptionBlock[i].GetFullPath(), information));
                            break;

                        case DetailedTimingDescriptionType.SerialNumber:
                            information = MonitorSeriealNumber.Create(block);

                            Dispatcher.Dispatch(new APIData(EDID.Base.DetailedTimingDescriptionBlock[i].GetFullPath(), information));
                            break;

                        case DetailedTimingDescriptionType.Reserved:
                            // Unrecognised descriptor kinds are published as the raw 18 bytes.
                            information = block;

                            Dispatcher.Dispatch(new APIData(EDID.Base.DetailedTimingDescriptionBlock[i].GetFullPath(), information));
                            break;
                    }
                }
                else
                { 
                    // Any block not starting with two zero bytes, e.g. one starting 0x01 0x1D, is
                    // decoded as a timing definition.
                    information = DetailedTimingDefinition.Create(block);

                    Dispatcher.Dispatch(new APIData(EDID.Base.DetailedTimingDescriptionBlock[i].GetFullPath(), information));
                }
                }
        }

        private void SetExtensionFlag(byte value)
        {
            string path = $"EDID,BaseBlock,ExtensionFlag";

            // ExtensionFlag.Create receives the single byte rather than an array.
            ExtensionFlag information = ExtensionFlag.Create(value);
            var data = new APIData(path, information);
            Dispatcher.Dispatch(data);
        }

        private void SetCheckSum(byte value)
        {
            string path = $"EDID,BaseBlock,CheckSum";

            // Only the stored checksum byte is decoded; no sum is computed here.
            CheckSum information = CheckSum.Create(value);
            var data = new APIData(path, information);
            Dispatcher.Dispatch(data);
        }

    }
}
