/*
 * Builds one 128-byte EDID extension block inside a caller-supplied EDID byte array from an
 * EDIDParameter set. GenerateEdidExtensionBlock clears the block and writes a four-byte header. It
 * then appends data blocks one after another: video, optionally audio and speaker allocation, the
 * HDMI 1.4 vendor block, and further blocks chosen by resolution and HDR settings. Each data-block
 * method writes into a span starting at the running write position and returns how many bytes it
 * used. The final position becomes the descriptor offset, detailed timing descriptors fill the
 * space left, and a checksum goes in the last byte. All template bytes, VIC codes and timings come
 * from the EdidData instance the class holds.
 */
using System;
using System.Linq;

namespace BRIVIRIO.IDKEDID
{
    /// <summary>
    /// Works on a span over the caller's array, so every write lands directly in that array.
    /// CalculateEDIDCheckSum is not declared here and comes from the base type.
    /// </summary>
    class EdidExtensionBlock : EdidBlockBase
    {
        /// <summary>
        /// Offset of Descriptor
        /// </summary>
        private const int DESCRIPTOR_OFFSET_ADDR = 0x02;
        /// <summary>
        /// Video Data Block Address
        /// </summary>
        private const int VIDEO_DATA_ADDR = 0x04;
        /// <summary>
        /// Per-instance source of every table copied into the block (headers, VIC codes, audio
        /// descriptors, vendor templates, timings), created together with the object.
        /// </summary>
        private EdidData EdidData { get; set; } = new EdidData();      
        /// <summary>
        /// Construct Extension Block
        /// </summary>
        public void GenerateEdidExtensionBlock(ref byte[] edid, EDIDParameter edidParameter, byte block_no)
        {
            //Extension Block 0 is invalid.
            if (block_no == 0) block_no = 1;

            // Block numbers are remapped so block 0, the base block, is never overwritten. The
            // span starts at 128 * block_no, e.g. byte 128 for block 1, so edid must hold at least
            // 128 * (block_no + 1) bytes or the fill and the writes throw. write_position is the
            // running offset inside this block; each returned size is added so the next data block
            // starts right after the previous one.
            byte write_position;
            //Address to write (Declared as reference)
            Span<byte> edid_extblock = edid.AsSpan(128 * block_no);
            // Clear the block in advance.
            ByteArrayHelper.Fill(edid_extblock, 0x00, 128);

            //Copy CEA Header
            if (edidParameter.audio_support == 1)//audio available
            {
                // CEA Extension Header
                ByteArrayHelper.Copy(edid_extblock, EdidData.kEdid_CEA_Header, 4);

            }
            else
            {  //Audio Not Supported
               // CEA Extension Header Not Supported
                ByteArrayHelper.Copy(edid_extblock, EdidData.kEdid_CEA_Header_AudioNS, 4);

            }
            // The header occupies offsets 0 to 3, so data blocks start at 4. Offset 2 of the
            // header is overwritten further down with the final write position, which marks where
            // detailed descriptors begin.
            write_position = 4;

            //Set Video Data Block
            write_position += SetVideoDataBlock(edid_extblock[4..], edidParameter);
            // Audio and speaker allocation blocks are added under the same audio_support == 1 test
            // that chose the header, so the not-supported header variant is never followed by
            // audio content.
            if (edidParameter.audio_support == 1)
            {
                //Set Audio Data Block
                write_position += SetAudioDataBlock(edid_extblock[write_position..], edidParameter.audio_param);
                //Set Speaker Assign Block
                write_position += SetSpeakerAllocationBlock(edid_extblock[write_position..], edidParameter.audio_param.audio_speaker);
            }

            // Written for every resolution; only the blocks after it depend on the resolution or
            // on HDR.
            write_position += SetVendorSpecificBlock14(edid_extblock[write_position..], edidParameter);

            // The comparison uses the numeric values of the EdidPixelClock constants, so which
            // rate groups from GetMaximumPixelRate pass depends on how those values are ordered.
            if (GetMaximumPixelRate(edidParameter.resolution) > EdidPixelClock.PIXEL_RATE_300MHZ)
            {
                // HDMI AVID VSDB
                write_position += SetVendorSpecificBlock20(edid_extblock[write_position..], edidParameter);
            }

            // The capability map gets a copy of everything from offset 4 onward, where the video
            // data block starts, so it can find the position of each VIC there. It therefore has
            // to run after SetVideoDataBlock has written that block.
            if (edidParameter.resolution == EdidResolution.EDID_2160p_60_444 ||
                edidParameter.resolution == EdidResolution.EDID_4096x2160_60_444)
            {
                //YCbCr420 Capability Map Data Block
                write_position += SetYcbcr420CapabilityMap(edid_extblock[write_position..], edid_extblock[4..].ToArray(), edidParameter);
            }

            // Only the three 420 resolutions get the YCbCr420 video data block; for any other
            // resolution the method would return 0 anyway.
            if (edidParameter.resolution == EdidResolution.EDID_2160p_60_420 ||
                edidParameter.resolution == EdidResolution.EDID_4096x2160_60_420 ||
                edidParameter.resolution == EdidResolution.EDID_5120x2160_60_420)
            {
                //YCbCr420 Video Data Block
                write_position += SetYcbcr420VideoDataBlock(edid_extblock[write_position..], edidParameter);
            }

            // Any positive hdr_support adds the same fixed block; its value beyond nonzero does
            // not change the content.
            if (0 < edidParameter.hdr_support)
            {
                //HDR Static Metadata Data Block
                write_position += SetHDRStaticMetadataBlock(edid_extblock[write_position..], edidParameter);
            }

            // Register Offset
            edid_extblock[DESCRIPTOR_OFFSET_ADDR] = write_position;

            //Set Detailed Timing 
            SetExtensionDetailedTiming(edid, edid_extblock, write_position, edidParameter);

            // Calculate checksum
            edid_extblock[127] = CalculateEDIDCheckSum(edid_extblock.ToArray());
        }

        /// <summary>
        /// Set Video Data Block
        /// </summary>
        byte SetVideoDataBlock(Span<byte> edid, EDIDParameter edidParameter)
        {
            // Byte 0 of the span is reserved for the data block header, so codes start at index 1.
            // block_size counts only the payload until the header is added at the end.
            byte block_size = 0;
            byte block_add = 1;

            // block_resolution is the class index from GetExtensionBlockResolution. nativeVIC is
            // an index into kEdid_VIC, not a VIC code itself, and is compared with the loop
            // counter below.
            byte block_resolution = GetExtensionBlockResolution(edidParameter);
            byte nativeVIC = GetExtensionBlockNativeVIC(block_resolution, edidParameter.vertical_freq);
            // kEdid_VIC indices are visited in three passes: 15 to 30, then 5 to 14, then 2 to 4.
            // This fixes the order of codes in the block, which the YCbCr420 capability map later
            // relies on through positions. Indices 0 and 1 are never visited.
            for (byte vic_no = 15; vic_no < 31; vic_no++)
            {
                if (CheckVICisValid(block_resolution, vic_no, edidParameter.vertical_freq) == 1)
                {
                    edid[block_add] = this.EdidData.kEdid_VIC[vic_no];
                    // Only the first pass sets bit 7 on the entry whose index equals nativeVIC.
                    // Native indices below 15 returned by GetExtensionBlockNativeVIC are written
                    // without that bit.
                    if(vic_no > 14 && vic_no == nativeVIC)
                    {
                        edid[block_add] |= 0x80;
                    }
                    block_add++;
                    block_size++;
                }
            }
            for (byte vic_no = 5; vic_no <= 14; vic_no++)
            {
                if (CheckVICisValid(block_resolution, vic_no, edidParameter.vertical_freq) == 1)
                {
                    edid[block_add] = this.EdidData.kEdid_VIC[vic_no];
                    block_add++;
                    block_size++;
                }
            }
            for (byte vic_no = 2; vic_no <= 4; vic_no++)
            {
                if (CheckVICisValid(block_resolution, vic_no, edidParameter.vertical_freq) == 1)
                {
                    edid[block_add] = this.EdidData.kEdid_VIC[vic_no];
                    block_add++;
                    block_size++;
                }
            }
            // Write the header
            if (0 < block_size)
            {
                // Set Header
                edid[0] = (byte)(0x40 | block_size);
                // The header byte ORs the payload length into the low bits, e.g. three valid
                // entries give 0x43 and a returned size of 4 that includes the header. With no
                // valid entry nothing is written and 0 is returned, so the next block starts at
                // offset 4.
                block_size++;
            }
            return block_size;
        }

        /// <summary>
        /// Maximum pixel rate
        /// </summary>
        /// <param name="resolution">Resolution</param>
        /// <returns>Maximum pixel rate</returns>
        static byte GetMaximumPixelRate(byte resolution)
        {
            byte MaximumPixelRate;
            // Groups every known resolution into a pixel-rate class; anything not listed yields
            // PIXEL_RATE_UNKNOWN. The result decides whether the HDMI 2.0 vendor block is written
            // and which byte 7 value the HDMI 1.4 block gets.
            switch (resolution)
            {
                case EdidResolution.EDID_SVGA:
                case EdidResolution.EDID_XGA:
                case EdidResolution.EDID_720p:
                case EdidResolution.EDID_WXGA_1280x768:
                case EdidResolution.EDID_WXGA_1280x800:
                case EdidResolution.EDID_QVGA:
                case EdidResolution.EDID_SXGA:
                case EdidResolution.EDID_WXGA_1360x768:
                case EdidResolution.EDID_WXGA_1366x768:
                case EdidResolution.EDID_SXGAPLUS:
                case EdidResolution.EDID_WXGAPLUS:
                case EdidResolution.EDID_WXGAPLUSPLUS:
                case EdidResolution.EDID_UXGA:
                case EdidResolution.EDID_WSXGAPLUS:
                case EdidResolution.EDID_1080I:
                case EdidResolution.EDID_1080P:
                case EdidResolution.EDID_WUXGA:
                case EdidResolution.EDID_QWXGA:
                case EdidResolution.EDID_VESA_720p:
                case EdidResolution.EDID_VESA_1080p:
                    MaximumPixelRate = EdidPixelClock.PIXEL_RATE_170MHZ;
                    break;
                case EdidResolution.EDID_WQHD:
                case EdidResolution.EDID_WQXGA:
                case EdidResolution.EDID_2160p_30:
                case EdidResolution.EDID_2160p_60_420:
                case EdidResolution.EDID_4096x2160_30:
                case EdidResolution.EDID_4096x2160_60_420:
                case EdidResolution.EDID_UWFHD:
                case EdidResolution.EDID_DFHD:
                case EdidResolution.EDID_3240x1080_3_1:
                    MaximumPixelRate = EdidPixelClock.PIXEL_RATE_300MHZ;
                    break;
                case EdidResolution.EDID_5120x2160_30:
                case EdidResolution.EDID_5120x2160_60_420:
                    MaximumPixelRate = EdidPixelClock.PIXEL_RATE_400MHZ;
                    break;
                case EdidResolution.EDID_2160p_60_444:
                case EdidResolution.EDID_4096x2160_60_444:
                case EdidResolution.EDID_UWQHD:
                case EdidResolution.EDID_UWQHDPLUS:
                    MaximumPixelRate = EdidPixelClock.PIXEL_RATE_600MHZ;
                    break;

                default:
                    MaximumPixelRate = EdidPixelClock.PIXEL_RATE_UNKNOWN;
                    break;
            }

            return MaximumPixelRate;
        }

        /// <summary>
        /// Get EED Extension Block Resolution
        /// </summary>
        static byte GetExtensionBlockResolution(EDIDParameter edid_param)
        {
            byte block_resolution;

            // An ext_resolution of 1 skips the mapping and returns 1 directly; any other value
            // falls through to the switch on the main resolution.
            if (edid_param.ext_resolution == 1)
            {
                return edid_param.ext_resolution;
            }
            // The EN_ values returned here are compared as plain numbers by CheckVICisValid and
            // SetExtensionDetailedTiming, so their order matters. Resolutions not listed give
            // class 0.
            switch (edid_param.resolution)
            {
                case EdidResolution.EDID_SVGA:
                case EdidResolution.EDID_XGA:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_1;
                    break;
                case EdidResolution.EDID_720p:
                case EdidResolution.EDID_WXGA_1280x768:
                case EdidResolution.EDID_WXGA_1280x800:
                case EdidResolution.EDID_QVGA:
                case EdidResolution.EDID_SXGA:
                case EdidResolution.EDID_WXGA_1360x768:
                case EdidResolution.EDID_WXGA_1366x768:
                case EdidResolution.EDID_SXGAPLUS:
                case EdidResolution.EDID_WXGAPLUS:
                case EdidResolution.EDID_WXGAPLUSPLUS:
                case EdidResolution.EDID_UXGA:
                case EdidResolution.EDID_WSXGAPLUS:
                case EdidResolution.EDID_VESA_720p:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_2;
                    break;
                case EdidResolution.EDID_1080I:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_3;
                    break;
                case EdidResolution.EDID_1080P:
                case EdidResolution.EDID_WUXGA:
                case EdidResolution.EDID_QWXGA:
                case EdidResolution.EDID_WQHD:
                case EdidResolution.EDID_WQXGA:
                case EdidResolution.EDID_VESA_1080p:
                case EdidResolution.EDID_UWFHD:
                case EdidResolution.EDID_UWQHD:
                case EdidResolution.EDID_UWQHDPLUS:
                case EdidResolution.EDID_DFHD:
                case EdidResolution.EDID_3240x1080_3_1:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_4;
                    break;
                case EdidResolution.EDID_2160p_30:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_5;
                    break;
                case EdidResolution.EDID_2160p_60_420:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_6;
                    break;
                case EdidResolution.EDID_2160p_60_444:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_7;
                    break;
                case EdidResolution.EDID_4096x2160_30:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_8;
                    break;
                case EdidResolution.EDID_4096x2160_60_420:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_9;
                    break;
                case EdidResolution.EDID_4096x2160_60_444:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_10;
                    break;
                case EdidResolution.EDID_5120x2160_30:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_11;
                    break;
                case EdidResolution.EDID_5120x2160_60_420:
                    block_resolution = (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_12;
                    break;

                default:
                    block_resolution = 0;
                    break;
            }

            return block_resolution;
        }

        /// <summary>
        ///  Check Block_Resolution Native VIC
        /// </summary>
        byte GetExtensionBlockNativeVIC(byte resolution, short v_freq)
        {
            // At 50 Hz the class is shifted by 100 before the cast, so the lookup lands on the
            // EN_1xx cases instead of the base ones. Every result is a kEdid_VIC index that
            // SetVideoDataBlock compares with its loop counter.
            if (v_freq == CONST.EDID_VERTICAL_FREQ_50HZ)
            {
                resolution += 100;
            }
            byte nativeVIC;
            switch ((EdidConstant_Extension_Resolution_Table)resolution)
            {
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_1:
                    nativeVIC = 22;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_2:
                    nativeVIC = 20;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_3:
                    nativeVIC = 18;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_4:
                    nativeVIC = 15;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_5:
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_6:
                    nativeVIC = 12;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_7:
                    nativeVIC = 10;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_8:
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_9:
                    nativeVIC = 7;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_10:
                    nativeVIC = 5;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_11:
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_12:
                    nativeVIC = 2;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_101:
                    nativeVIC = 26;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_102:
                    nativeVIC = 21;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_103:
                    nativeVIC = 19;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_104:
                    nativeVIC = 16;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_105:
                    nativeVIC = 13;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_106:
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_107:
                    nativeVIC = 11;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_108:
                    nativeVIC = 8;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_109:
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_110:
                    nativeVIC = 6;
                    break;
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_111:
                case EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_112:
                    nativeVIC = 3;
                    break;
                default:
                    //Something wrong. Here normal routine should not pass. Hard coded to some value.
                    nativeVIC = 26;
                    break;
            }
            return nativeVIC;
        }
        /// <summary>
        /// Check VIC is valid or not
        /// </summary>
        byte CheckVICisValid(byte resolution, byte vic, short v_freq)
        {
            // Works inverted: is_not_valid starts at 0 and is set when the class falls outside
            // what a table index allows. The flag is flipped at the end, so the method returns 1
            // for usable indices and 0 otherwise.
            byte is_not_valid = 0;

            // Indices up to 21 each need a minimum class, indices 22 to 29 allow at most class 10,
            // index 30 is valid for every class, and anything above 30 is rejected. Example: index
            // 15 with class 3 fails because 3 < 4, while class 4 passes.
            switch (vic)
            {
                case 0:
                case 1:
                    if (resolution < 12)
                    {
                        is_not_valid = 1;
                    }
                    break;
                case 2:
                case 3:
                case 4:
                    if (resolution < 11)
                    {
                        is_not_valid = 1;
                    }
                    break;
                case 5:
                case 6:
                    if (resolution < 10)
                    {
                        is_not_valid = 1;
                    }
                    break;
                case 7:
                case 8:
                case 9:
                    if (resolution < 8)
                    {
                        is_not_valid = 1;
                    }
                    break;
                case 10:
                case 11:
                    // Indices 10 and 11 need class 7 or higher but also exclude classes 8 and 9,
                    // which leaves 7 and everything from 10 upward.
                    if ((resolution < 7) || (9 == resolution || 8 == resolution))
                    {
                        is_not_valid = 1;
                    }
                    break;
                case 12:
                case 13:
                case 14:
                    if (resolution < 5)
                    {
                        is_not_valid = 1;
                    }
                    break;
                case 15:
                case 16:
                    if (resolution < 4)
                    {
                        is_not_valid = 1;
                    }
                    break;
                case 17:
                    if (resolution < 5)
                    {
                        is_not_valid = 1;
                    }
                    break;
                case 18:
                case 19:
                    if (resolution < 3)
                    {
                        is_not_valid = 1;
                    }
                    break;
                case 20:
                case 21:
                    if (resolution < 2)
                    {
                        is_not_valid = 1;
                    }
                    break;
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                    if (10 < resolution)
                    {
                        is_not_valid = 1;
                    }
                    break;
                case 30:
                    is_not_valid = 0;
                    break;
                default:
                    is_not_valid = 1;
                    break;
            }

            // This frequency test runs after the class check and overrides it. At 50 Hz any index
            // listed by Is60HzVic or Is30HzVic is rejected, even if its class passed.
            if (v_freq == CONST.EDID_VERTICAL_FREQ_50HZ)
            {
                if (Is60HzVic(vic) == 1 || Is30HzVic(vic) == 1)
                {
                    is_not_valid = 1;
                }
            }

            byte is_vic_valid = 0;
            if (is_not_valid == 0)
            {
                is_vic_valid = 1;
            }

            return is_vic_valid;
        }

        // Judgment that resolution is 60Hz
        byte Is60HzVic(byte vic)
        {
            // Returns 1 for the listed kEdid_VIC indices and 0 for any other; Convert.ToByte turns
            // true into 1 and false into 0.
            byte is_60Hz = Convert.ToByte(false);

            bool IsVIC60HZ;

            switch (vic)
            {
                case 5:
                case 10:
                case 15:
                case 18:
                case 20:
                case 22:
                case 23:
                case 24:
                case 25:
                case 30:
                    IsVIC60HZ = true;
                    break;
                default:
                    IsVIC60HZ = false;
                    break;
            }
            if (IsVIC60HZ)
            {
                is_60Hz = Convert.ToByte(true);
            }

            return is_60Hz;
        }

        // Judgment that resolution is 30Hz
        static byte Is30HzVic(byte vic)
        {
            // Same byte convention as Is60HzVic: 1 only for indices 2, 7 and 12, 0 for every other
            // value.
            byte is_30Hz = Convert.ToByte(false);

            switch (vic)
            {
                case 2:
                case 7:
                case 12:
                    is_30Hz = Convert.ToByte(true);
                    break;
                default:
                    break;
            }
            return is_30Hz;
        }
        /// <summary>
        /// Set Audio Data Block
        /// </summary>
        /// <param name="edid">Address to write</param>
        /// <param name="audio_param">Audio Parameter</param>
        /// <returns>Block size</returns>
        byte SetAudioDataBlock(Span<byte> edid, EDIDAudioParameter audio_param)
        {
            byte index;
            // Index 0 is kept for the data block header, so descriptors start at index 1 and
            // block_size counts payload bytes only.
            byte block_size = 0;
            byte block_add = 1;

            // Holds one count per format in a fixed order (pcm, dolby, aac, dolby_plus, dts,
            // dts_hd, dolby_true). The same index selects the matching three-byte template in
            // kEdid_AudioData, and the count is how many rate bits are set.
            byte[] audio_info = new byte[7];

            // Counts are clamped before use: dolby and dolby_plus to at most 3, aac to at most 5.
            if (3 < audio_param.audio_dolby)
            {
                audio_param.audio_dolby = 3;
            }
            if (3 < audio_param.audio_dolby_plus)
            {
                audio_param.audio_dolby_plus = 3;
            }
            if (5 < audio_param.audio_aac)
            {
                audio_param.audio_aac = 5;
            }
            if (3 < audio_param.audio_dts)
            {
                audio_param.audio_dts = 5;
            }
            // A dts_hd or dolby_true count of 1 is raised to 2. Bit 0 is skipped for those formats
            // below, so a count of 1 would set no rate bit, while 2 sets bit 1.
            if ((audio_param.audio_dts_hd < 2) && (audio_param.audio_dts_hd != 0))
            {
                audio_param.audio_dts_hd = 2;
            }
            if ((audio_param.audio_dolby_true < 2) && (audio_param.audio_dolby_true != 0))
            {
                audio_param.audio_dolby_true = 2;
            }

            audio_info[0] = audio_param.audio_pcm;
            audio_info[1] = audio_param.audio_dolby;
            audio_info[2] = audio_param.audio_aac;
            audio_info[3] = audio_param.audio_dolby_plus;
            audio_info[4] = audio_param.audio_dts;
            audio_info[5] = audio_param.audio_dts_hd;
            audio_info[6] = audio_param.audio_dolby_true;


            // Each format with a nonzero count adds one three-byte descriptor. Formats with 0 are
            // left out entirely, so the payload is between 0 and 21 bytes and always fits the
            // five-bit length field.
            for (index = 0; index < 7; index++)
            {
                if (0 < audio_info[index])
                {

                    ByteArrayHelper.Copy(edid[block_add..], EdidData.kEdid_AudioData[index], 3);
                    // audio_channel is stored as channels minus one and ORed into the first
                    // descriptor byte on top of the template value. For example, 2 channels adds
                    // 1, while 0 leaves the template unchanged.
                    if (0 < audio_param.audio_channel)
                    {
                        edid[block_add] |= (byte)(audio_param.audio_channel - 1);
                    }
                    // Sets the low audio_info[index] bits of the second descriptor byte, one per
                    // rate, e.g. a pcm count of 3 ORs in 0x07.
                    for (byte bit_no = 0; bit_no < audio_info[index]; bit_no++)
                    {
                        byte is_unnecessary_sp = 0;
                        //Special case of DTS4 sample rate
                        if (3 == bit_no)
                        {
                            if (4 == index)
                            {
                                is_unnecessary_sp = 1;
                            }
                        }
                        else if (0 == bit_no)
                        {
                            if ((index == 5) || (index == 6))
                            {
                                is_unnecessary_sp = 1;
                            }
                        }
                        if (0 == is_unnecessary_sp)
                        {
                            edid[block_add + 1] |= (byte)(1 << bit_no);
                        }
                    }
                    block_add += 3;
                    block_size += 3;
                }
            }
            // Example: pcm and dolby both present give 6 payload bytes, header 0x26, and a
            // returned size of 7 including the header. With no format nothing is written and 0 is
            // returned.
            if (0 < block_size)
            {
                edid[0] = (byte)(0x20 | block_size);
                block_size++;
            }
            return block_size;
        }
        /// <summary>
        /// Set Speaker Assign Block
        /// </summary>
        /// <param name="edid">Address to write</param>
        /// <param name="speaker">Speaker allocation functions</param>
        /// <returns>Block size</returns>
        byte SetSpeakerAllocationBlock(Span<byte> edid, short speaker)
        {
            Int32 add = 0;
            byte block_add = 0;

            // Copies a four-byte template, then overwrites bytes 1 and 2 with the low and high
            // byte of speaker, e.g. 0x040B becomes 0x0B then 0x04. Byte 3 keeps its template
            // value.
            ByteArrayHelper.Copy(edid, this.EdidData.kEdid_Speaker, 4);
            edid[(block_add + 1)] = (byte)(speaker & 0xFF);
            edid[(block_add + 2)] = (byte)((speaker >> 8) & 0xFF);

            block_add += 4;

            // The reported size is 4 whatever the speaker value, and it matches the four bytes
            // copied.
            return (byte)(add + 4);
        }

        /// <summary>
        /// hdmi vendor specific 1.4 block
        /// </summary>
        /// <param name="edid">Address to write</param>
        /// <param name="edid_param"> EDID parameters</param>
        /// <returns>Block size</returns>
        byte SetVendorSpecificBlock14(Span<byte> edid, EDIDParameter edid_param)
        {
            byte block_add = 0;
            byte block_size = 0;

            // The block is assembled in temp_hdmi14 and copied out afterwards. Bytes 4 and 5 hold
            // physical_address high byte first, e.g. 0x1000 gives 0x10 then 0x00.
            byte[] temp_hdmi14 = new byte[8];
            temp_hdmi14[0x00] = 0x60;
            temp_hdmi14[0x01] = 0x03;
            temp_hdmi14[0x02] = 0x0C;
            temp_hdmi14[0x03] = 0x00;
            temp_hdmi14[0x04] = (byte)(edid_param.physical_address >> 8);
            temp_hdmi14[0x05] = (byte)(edid_param.physical_address);

            ByteArrayHelper.Copy(edid, EdidData.kEdid_HdmiVendor14, 8);

            // color_depth picks bytes 6 and 7. Values 0 and 3 leave both zero, as does any value
            // outside 0 to 3.
            switch (edid_param.color_depth)
            {
                case 0:
                    temp_hdmi14[0x06] = 0x00;
                    temp_hdmi14[0x07] = 0x00;
                    break;
                case 1:
                    temp_hdmi14[0x06] = 0x18;
                    temp_hdmi14[0x07] = 0x26;
                    break;
                case 2:
                    temp_hdmi14[0x06] = 0x38;
                    temp_hdmi14[0x07] = 0x2D;
                    break;
                case 3:
                    temp_hdmi14[0x06] = 0x00;
                    temp_hdmi14[0x07] = 0x00;
                    break;
                default:
                    //Something wrong. Here normal routine should not pass. Hard coded to some value.
                    temp_hdmi14[0x06] = 0x00;
                    temp_hdmi14[0x07] = 0x00;
                    break;
            }
            // Byte 7 is replaced for the rate classes listed here. Only classes that match none of
            // these labels keep the value chosen from color_depth.
            switch (GetMaximumPixelRate(edid_param.resolution))
            {
                case EdidPixelClock.PIXEL_RATE_UNKNOWN:
                case EdidPixelClock.PIXEL_RATE_300MHZ:
                case EdidPixelClock.PIXEL_RATE_400MHZ:
                case EdidPixelClock.PIXEL_RATE_600MHZ:
                    temp_hdmi14[0x07] = 0x3C;
                    break;
                case EdidPixelClock.PIXEL_RATE_320MHZ:
                    temp_hdmi14[0x07] = 0x40;
                    break;
                case EdidPixelClock.PIXEL_RATE_340MHZ:
                    temp_hdmi14[0x07] = 0x44;
                    break;
            }

            // Only the first eight bytes go out here. With no extension below, the size stays 8
            // and the header becomes 0x60 | 7 = 0x67.
            ByteArrayHelper.Copy(edid, temp_hdmi14, 8);
            block_add += 8;
            block_size += 8;

            // The 3840-wide 2160p and the 4096x2160 groups append a tail from the
            // kEdid_HdmiVendor14 tables right after the fixed eight bytes. At 50 Hz that tail is 5
            // or 6 bytes, otherwise 6 or 7. Every other resolution, including the 5120-wide ones,
            // gets no tail.
            if ((EdidResolution.EDID_2160p_30 == edid_param.resolution) ||
                (EdidResolution.EDID_2160p_60_420 == edid_param.resolution) ||
                (EdidResolution.EDID_2160p_60_444 == edid_param.resolution))
            {
                if (edid_param.vertical_freq == CONST.EDID_VERTICAL_FREQ_50HZ)
                {
                    ByteArrayHelper.Copy(edid[block_add..], this.EdidData.kEdid_HdmiVendor14_HdmiVic_50Hz[0], 5);
                    block_add += 5;
                    block_size += 5;
                }
                else
                {
                    ByteArrayHelper.Copy(edid[block_add..], this.EdidData.kEdid_HdmiVendor14_HdmiVic[0], 6);
                    block_add += 6;
                    block_size += 6;
                }
            }
            else if ((EdidResolution.EDID_4096x2160_30 == edid_param.resolution) ||
                     (EdidResolution.EDID_4096x2160_60_420 == edid_param.resolution) ||
                     (EdidResolution.EDID_4096x2160_60_444 == edid_param.resolution))
            {
                if (edid_param.vertical_freq == CONST.EDID_VERTICAL_FREQ_50HZ)
                {
                    ByteArrayHelper.Copy(edid[block_add..], this.EdidData.kEdid_HdmiVendor14_HdmiVic_50Hz[1], 6);
                    block_add += 6;
                    block_size += 6;
                }
                else
                {
                    ByteArrayHelper.Copy(edid[block_add..], this.EdidData.kEdid_HdmiVendor14_HdmiVic[1], 7);
                    block_add += 7;
                    block_size += 7;
                }
            }
            //Register blocks
            edid[0] |= (byte)(block_size - 1);

            return block_size;
        }

        /// <summary>
        /// hdmi vendor specific 2.0 block
        /// </summary>
        /// <param name="edid">Address to write</param>
        /// <param name="edidParameter">EDID parameters</param>
        /// <returns>Block size</returns>
        byte SetVendorSpecificBlock20(Span<byte> edid, EDIDParameter edidParameter)
        {
            byte block_add = 0;
            // Copies an eight-byte template and then replaces only byte 7 from color_depth. The
            // header byte comes unchanged from the template, and the size returned is 8 in every
            // case.
            ByteArrayHelper.Copy(edid, this.EdidData.kEdid_HdmiVendor20, 8);
            block_add += 8;

            switch (edidParameter.color_depth)
            {
                case 0:
                    edid[7] = 0x00;
                    break;
                case 1:
                    edid[7] = 0x01;
                    break;
                case 2:
                    edid[7] = 0x03;
                    break;
                case 3:
                    edid[7] = 0x00;
                    break;
                default:
                    //Something wrong. Here normal routine should not pass. Hard coded to some value. 
                    edid[7] = 0x00;
                    break;
            }
            return block_add;
        }

        /// <summary>
        /// YCbCr420 Capability Map Data Block
        /// </summary>
        /// <param name="edid">Address to write</param>
        /// <param name="p_vic_block">VIC data area</param>
        /// <param name="edidParameter">EDID parameters</param>
        /// <returns>Block size</returns>
        byte SetYcbcr420CapabilityMap(Span<byte> edid, byte[] p_vic_block, EDIDParameter edidParameter)
        {
            // Counts the bitmap bytes in use. Each entry of the video data block has one bit, in
            // entry order, so the highest entry found decides the length.
            byte max_block_size = 0;
            // The bitmap starts at offset 2. Offset 0 takes the header and offset 1 the value
            // written once at least one bit is set.
            byte block_add = 0x02;

            // Entry 10 of kEdid_VIC is mapped only when vertical_freq is at least the 50 Hz
            // constant; entry 11 is always looked up. For 4096x2160 444 the same pattern adds
            // entries 5 and 6.
            if (edidParameter.vertical_freq >= CONST.EDID_VERTICAL_FREQ_50HZ)
            {
                WriteYcbcr420CapabilityMap(edid[block_add..], p_vic_block,
                    EdidData.kEdid_VIC[10],
                    ref max_block_size);
            }
            WriteYcbcr420CapabilityMap(edid[block_add..], p_vic_block,
                EdidData.kEdid_VIC[11],
                ref max_block_size);
            if (edidParameter.resolution == EdidResolution.EDID_4096x2160_60_444)
            {
                if (edidParameter.vertical_freq >= CONST.EDID_VERTICAL_FREQ_50HZ)
                {
                    WriteYcbcr420CapabilityMap(edid[block_add..], p_vic_block,
                        EdidData.kEdid_VIC[5],
                        ref max_block_size);
                }
                WriteYcbcr420CapabilityMap(edid[block_add..], p_vic_block,
                    EdidData.kEdid_VIC[6],
                    ref max_block_size);
            }

            // If none of the looked-up VICs is present in the video data block, nothing is written
            // and 0 is returned.
            if (max_block_size > 0)
            {
                //Register header
                edid[DESCRIPTOR_OFFSET_ADDR - 1] = 0x0F;
                // The length field counts the byte at offset 1 plus the bitmap. One bitmap byte
                // gives 0xE0 | 2 = 0xE2, and the returned 3 also counts the header.
                max_block_size++;
                edid[0] = (byte)(0xE0 | max_block_size);
                max_block_size++;
            }
            return max_block_size;
        }

        /// <summary>
        /// Write the YCbCr420 Capability Map Data Block
        /// </summary>
        /// <param name="edid">Address to write</param>
        /// <param name="p_vic_block">VIC data area</param>
        /// <param name="vic_no">VIC</param>
        /// <param name="max_block_size">Block maximum size</param>
        void WriteYcbcr420CapabilityMap(Span<byte> edid, byte[] p_vic_block, byte vic_no, ref byte max_block_size)
        {
            byte max_block, max_bit;
            // block_no is a 1-based entry position in the video data block, with 0 meaning not
            // found.
            byte block_no = SearchForVicPosition(p_vic_block, vic_no);
            if (0 < block_no)
            {
                // Position n maps to bit (n - 1) % 8 of bitmap byte (n - 1) / 8. For example,
                // position 10 sets bit 1 of byte 1 and raises max_block_size to 2. A position of 0
                // changes nothing.
                max_block = (byte)((block_no - 1) / 8);
                max_bit = (byte)((block_no - 1) % 8);
                edid[max_block] |= (byte)(1 << max_bit);

                if (max_block_size < max_block + 1)
                {
                    max_block_size = (byte)(max_block + 1);
                }
            }
        }

        /// <summary>
        /// Search VIC of video block
        /// </summary>
        /// <param name="p_vic_block">VIC data area</param>
        /// <param name="vic_no">VIC</param>
        /// <returns>Location search</returns>
        byte SearchForVicPosition(byte[] p_vic_block, byte vic_no)
        {
            // p_vic_block[0] is the video data block header, whose low five bits give the payload
            // length used as the loop bound.
            byte max_block = (byte)((p_vic_block[0] & 0x1F));
            byte index;
            byte block_no = 0;

            // Masks off bit 7 so an entry flagged as native still matches its plain VIC code. The
            // result is the matching index, or 0 when the loop runs up to max_block without a hit.
            for (index = 1; index < max_block; index++)
            {
                //Bit6-0 
                if ((p_vic_block[index] & 0x7F) == vic_no)
                {
                    break;
                }
            }
            if (index != max_block)
            {
                block_no = index;
            }
            return block_no;
        }

        /// <summary>
        /// YCbCr420 Video Data Block
        /// </summary>
        /// <param name="edid">Address to write</param>
        /// <param name="edid_param">EDID parameters</param>
        /// <returns>Block size</returns>
        byte SetYcbcr420VideoDataBlock(Span<byte> edid, EDIDParameter edid_param)
        {
            byte block_size = 0;

            // Copies a complete prebuilt block, header included, chosen by resolution and by
            // whether the rate equals the 50 Hz constant. The copied length is the returned size.
            if (edid_param.resolution == EdidResolution.EDID_2160p_60_420)
            {
                if (edid_param.vertical_freq == CONST.EDID_VERTICAL_FREQ_50HZ)
                {
                    ByteArrayHelper.Copy(edid, this.EdidData.kEdid_420VideoData[0], 3);
                    block_size = 0x03;
                }
                else
                {
                    ByteArrayHelper.Copy(edid, this.EdidData.kEdid_420VideoData[1], 4);
                    block_size = 0x04;
                }
            }
            else if (edid_param.resolution == EdidResolution.EDID_4096x2160_60_420)
            {
                if (edid_param.vertical_freq == CONST.EDID_VERTICAL_FREQ_50HZ)
                {
                    ByteArrayHelper.Copy(edid, this.EdidData.kEdid_420VideoData[2], 4);
                    block_size = 0x04;
                }
                else
                {
                    ByteArrayHelper.Copy(edid, this.EdidData.kEdid_420VideoData[3], 6);
                    block_size = 0x06;
                }
            }
            else if (edid_param.resolution == EdidResolution.EDID_5120x2160_60_420)
            {
                if (edid_param.vertical_freq == CONST.EDID_VERTICAL_FREQ_50HZ)
                {
                    ByteArrayHelper.Copy(edid, this.EdidData.kEdid_420VideoData[4], 5);
                    block_size = 0x05;
                }
                else
                {
                    ByteArrayHelper.Copy(edid, this.EdidData.kEdid_420VideoData[5], 8);
                    block_size = 0x08;
                }
            }

            // Any resolution other than the three listed writes nothing and returns 0.
            return block_size;
        }

        /// <summary>
        /// Set HDR Static Metadata data block
        /// </summary>
        /// <param name="edid">Address to write</param>
        /// <param name="edid_param">EDID parameters</param>
        /// <returns>Block size</returns>
        byte SetHDRStaticMetadataBlock(Span<byte> edid, EDIDParameter edid_param)
        {
            // The whole template is copied, its length is the size, and edid_param does not affect
            // the content.
            int block_size = this.EdidData.kEdid_HdmiHDRStaticMetaData.Length;
            ByteArrayHelper.Copy(edid, this.EdidData.kEdid_HdmiHDRStaticMetaData, block_size);
            return (byte)block_size;
        }

        /// <summary>
        /// Detailed timing block set
        /// </summary>
        /// <param name="edid_block0">Address to write block0</param>
        /// <param name="edid_extblock">Address to write block1～</param>
        /// <param name="write_position">Write start position</param>
        /// <param name="edid_param">EDID parameters</param>
        /// <returns>Block size</returns>
        byte SetExtensionDetailedTiming(byte[] edid_block0, Span<byte> edid_extblock, byte write_position, EDIDParameter edid_param)
        {
            // write_position is a by-value copy, so advancing it here does not change the caller's
            // variable. It starts at the offset already stored as the descriptor offset in the
            // header.
            byte block_size = 0;
            byte block_offset;
            byte is_need;
            // Uses the same class index as the video data block, so the timings chosen match the
            // class used for VIC selection.
            byte resolution = GetExtensionBlockResolution(edid_param);
            byte free_block, index;

            // Tries at most nine candidates, in the order given by kEdid_Extension_Detailed_table.
            for (index = 0; index < 9; index++)
            {
                // Stops once 18 or fewer bytes remain, which keeps byte 127 free for the checksum.
                // For example, at position 92 there are 36 free bytes, so one descriptor fits; at
                // 110 only 18 remain and the loop ends.
                free_block = (byte)(128 - write_position);

                if (free_block <= 18)
                {
                    break;
                }

                // block_offset indexes the timing tables. Indices 2 to 5 are always wanted; 8, 20,
                // 21 and 26 need classes of at least EN_2, EN_3, EN_4 and EN_5; 27 is wanted only
                // for EN_7 and EN_10. Any other index is never output.
                block_offset = (byte)EdidData.kEdid_Extension_Detailed_table[index];
                is_need = 0;
                // Checking whether to output
                switch (block_offset)
                {
                    case 27:
                        if (resolution == (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_10 ||
                            resolution == (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_7)
                        {
                            is_need = 1;
                        }
                        break;
                    case 26:
                        if (resolution >= (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_5)
                        {
                            is_need = 1;
                        }
                        break;
                    case 21:
                        if (resolution >= (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_4)
                        {
                            is_need = 1;
                        }
                        break;
                    case 20:
                        if (resolution >= (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_3)
                        {
                            is_need = 1;
                        }
                        break;
                    case 8:
                        if (resolution >= (byte)EdidConstant_Extension_Resolution_Table.EDID_RESOLUTION_EN_2)
                        {
                            is_need = 1;
                        }
                        break;
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        is_need = 1;
                        break;
                    default:
                        break;
                }

                if (is_need == 1)
                {
                    // Check whether it is already
                    byte[] p_edid_d;
                    // The 50 Hz table is used only when vertical_freq equals the 50 Hz constant;
                    // every other value uses the default table.
                    switch (edid_param.vertical_freq)
                    {
                        case CONST.EDID_VERTICAL_FREQ_50HZ:
                            p_edid_d = this.EdidData.kEdid_Detailed_timing_50hz[block_offset];
                            break;
                        default:
                            p_edid_d = this.EdidData.kEdid_Detailed_timing[block_offset];
                            break;
                    }

                    byte is_registered = 0;

                    // Checks the four descriptor slots of the base block at offsets 54, 72, 90 and
                    // 108. A candidate counts as already present when its first 13 bytes and its
                    // last byte match a slot. A candidate equal to entry 0 of the default table is
                    // also treated as present.
                    for (byte xx = 54; xx <= 108; xx += 18)
                    {
                        Span<byte> edid = edid_block0.AsSpan(xx);

                        if (ByteArrayHelper.Compare(edid, p_edid_d, 13) &&
                            edid_block0[xx + 18 - 1] == p_edid_d[17])
                        {
                            is_registered = 1;
                            break;
                        }
                        else if (ByteArrayHelper.Compare(p_edid_d, EdidData.kEdid_Detailed_timing[0], 18))
                        {
                            is_registered = 1;
                            break;
                        }
                    }
                    // Each descriptor not found in the base block is copied in full (18 bytes),
                    // and the next candidate is placed right after it.
                    if (is_registered == 0)
                    {
                        ByteArrayHelper.Copy(edid_extblock[write_position..], p_edid_d, 18);
                        write_position += 18;
                        block_size += 18;
                    }
                }
            }
            // Returns the total bytes of descriptors added, a multiple of 18.
            return block_size;
        }
    }
}
