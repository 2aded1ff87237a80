/*
 * Holds one known EDID together with the resolution, HDMI mode and vertical frequency it stands
 * for. Callers can match either a decoded parameter set or a raw EDID against it.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRIVIRIO.IDKEDID
{
    /// <summary>
    /// NoSupportExteinsionBlock
    /// </summary>
    internal class EdidPattern
    {
        /// <summary>
        /// Each offset is the first index of a range, and each length is its byte count. For
        /// example, 8 and 10 skip indexes 8 to 17.
        /// </summary>
        const int BaseBlockLength = 128;
        const int VendorOffset = 8;
        const int VendorLength = 10;
        const int MonitorNameOffset = 90;
        const int MonitorNameLength = 18;
        const int ScreenSizeOffset = 21;
        const int ScreenSizeLength = 2;

        public byte Resolution { get; private set; }
        public byte HdmiMode { get; private set; }
        public short V_Freq { get; private set; }

        public byte[] Edid { get; private set; }

        public EdidPattern(byte resolution, byte hdmiMode, short v_Freq, byte[] edid)
        {
            this.Resolution = resolution;
            this.HdmiMode = hdmiMode;
            this.V_Freq = v_Freq;
            this.Edid = edid;
        }

        /// <summary>
        /// Checks HDMI mode and frequency before the byte comparison. The stored Resolution is not
        /// checked here, so the caller reads it from the pattern after a match.
        /// </summary>
        public bool Validate(byte hdmiMode, short v_Freq, byte[] edid)
        {
            if (HdmiMode != hdmiMode)
                return false;
            if (V_Freq != v_Freq)
                return false;
            if (!EqualsEdidBaseBlock(edid))
                return false;
            return true;
        }

        /// <summary>
        /// Matches on the three stored values alone and never looks at the EDID bytes.
        /// </summary>
        public bool Validate(byte resolution, byte hdmiMode, short v_Freq)
        {
            if (HdmiMode != hdmiMode)
                return false;
            if (V_Freq != v_Freq)
                return false;
            if (Resolution == resolution)
                return true;
            return false;
        }

        /// <summary>
        /// Compares bytes 0 to 126, skipping the vendor range 8 to 17, the screen size 21 to 22 and
        /// the monitor-name range 90 to 107 inclusive, so the checksum at 127, naming and screen
        /// size do not matter. Lengths must match.
        /// </summary>
        public bool EqualsEdidBaseBlock(byte[] edid)
        {
            // Equal lengths are not enough by themselves. The loop indexes 0 to 126 of both
            // arrays, so each array needs at least 127 bytes.
            if (this.Edid.Length != edid.Length)
                return false;
            for (int i = 0; i <= 126; i++)
            {
                if (VendorOffset <= i && i < VendorOffset + VendorLength)
                    continue;
                if (MonitorNameOffset <= i && i < MonitorNameOffset + MonitorNameLength)
                    continue;
                if (ScreenSizeOffset <= i && i < ScreenSizeOffset + ScreenSizeLength)
                    continue;
                if (Edid[i] != edid[i])
                {
                    return false;
                }
            }

            return true;
        }

        
    }
}
