/*
 * Represents the EDID video input definition byte in one of two forms. Analog input carries a
 * signal level and five setup or sync flags; digital input carries only the DFP 1.x compatibility
 * flag. Instances come from CreateAnalog, CreateDigital or Create, which decodes a byte, and
 * ToByte encodes them back. Bit 7 chooses the form: 0 for analog, 1 for digital. For analog input,
 * bits 6 and 5 select the signal level, and bits 4 to 0 hold setup, separate sync, composite sync,
 * sync on green and serration of Vsync.
 */
using ValnoLio;
using System;
using System.Linq;
using System.Text;

namespace BRIVIRIO.EDIDUnsafe
{
    public class VideoInputDefinition
    {
        public SignalType Type { get; private set; }
        public SignalLevelStandard SignalLevelStandard { get; private set; }
        public bool IsSetup { get; private set; }
        public bool IsSupportSeparateSync { get; private set; }
        public bool IsSupportCompositeSync { get; private set; }
        public bool IsSupportSyncOnGreen { get; private set; }
        public bool IsSupportSerrationOfVsync { get; private set; }
        public bool IsCompatibleDFP1_x { get; private set; }
        /// <summary>
        /// Private so instances only come from CreateAnalog or CreateDigital, keeping analog-only
        /// fields false for digital input.
        /// </summary>
        private VideoInputDefinition(
            SignalType type, 
            SignalLevelStandard signalLevelStandard, 
            bool isSetup, 
            bool isSupportSeparateSync, 
            bool isSupportCompositeSync, 
            bool isSupportSyncOnGreen, 
            bool isSupportSerrationOfVsync,
            bool isCompatibleDFP1_x
        )
        {
            Type = type;
            this.SignalLevelStandard = signalLevelStandard;
            IsSetup = isSetup;
            IsSupportSeparateSync = isSupportSeparateSync;
            IsSupportCompositeSync = isSupportCompositeSync;
            IsSupportSyncOnGreen = isSupportSyncOnGreen;
            IsSupportSerrationOfVsync = isSupportSerrationOfVsync;
            IsCompatibleDFP1_x = isCompatibleDFP1_x;
        }

        public static VideoInputDefinition CreateAnalog(
            SignalLevelStandard signalLevelStandard,
            bool isSetup,
            bool isSupportSeparateSync,
            bool isSupportCompositeSync,
            bool isSupportSyncOnGreen,
            bool isSupportSerrationOfVsync
            )
        {
            return new VideoInputDefinition(
                SignalType.Analog, signalLevelStandard, isSetup, isSupportSeparateSync, isSupportCompositeSync, isSupportSyncOnGreen, isSupportSerrationOfVsync, false);
        }
        /// <summary>
        /// Digital input fixes the analog fields to level Operation700_300 with every flag false;
        /// ToByte does not write the level for digital input.
        /// </summary>
        public static VideoInputDefinition CreateDigital(bool isCompatibleDFP1_x)
        {
            return new VideoInputDefinition(
                SignalType.Digital, SignalLevelStandard.Operation700_300, false, false, false, false, false, isCompatibleDFP1_x);
        }
        /// <summary>
        /// Digital input with no DFP flag, which ToByte encodes as 0x80.
        /// </summary>
        public static VideoInputDefinition Empty => CreateDigital(false);

        public byte ToByte()
        {
            // bits[i] holds bit i, and reversing the array puts the most significant bit first for
            // the base-2 parse. Example: analog, Operation714_286, with setup and separate sync
            // set, gives 00111000 = 0x38.
            var bits = new string[8];
            if (Type == SignalType.Analog)
            {
                bits[7] = "0";
                switch (SignalLevelStandard)
                {
                    case SignalLevelStandard.Operation700_300: { bits[6] = "0"; bits[5] = "0"; break; }
                    case SignalLevelStandard.Operation714_286: { bits[6] = "0"; bits[5] = "1"; break; }
                    case SignalLevelStandard.Operation100_040: { bits[6] = "1"; bits[5] = "0"; break; }
                    case SignalLevelStandard.Operation700: { bits[6] = "1"; bits[5] = "1"; break; }
                    // An undefined SignalLevelStandard value cannot be encoded and throws.
                    default: throw new InvalidOperationException();
                }
                bits[4] = IsSetup ? "1" : "0";
                bits[3] = IsSupportSeparateSync ? "1" : "0";
                bits[2] = IsSupportCompositeSync ? "1" : "0";
                bits[1] = IsSupportSyncOnGreen ? "1" : "0";
                bits[0] = IsSupportSerrationOfVsync ? "1" : "0";
            }
            else
            {
                // Digital input writes only bit 0; bits 6 to 1 are always 0.
                bits[7] = "1";
                bits[6] = "0";
                bits[5] = "0";
                bits[4] = "0";
                bits[3] = "0";
                bits[2] = "0";
                bits[1] = "0";
                bits[0] = IsCompatibleDFP1_x ? "1" : "0";
            }
            // BitConverter's first byte of the parsed long is its low-order byte on little-endian
            // machines, which holds all eight parsed bits.
            var value = Convert.ToInt64(string.Join("", bits.Reverse()),2  );
            return BitConverter.GetBytes(value).First();
        }
        /// <summary>
        /// Decodes analog bytes as the exact inverse of ToByte. For digital bytes only bit 0 is
        /// read, so any other set bits are dropped: 0x81 and 0xFF both give digital input with the
        /// DFP flag set, and both re-encode as 0x81.
        /// </summary>
        public static VideoInputDefinition Create(byte value)
        {
            switch(value & 0b_1000_0000)
            {
                case 0b_0000_0000:
                    {
                        var digi = (value & 0b_100_0000) != 0;
                        var ve = (value & 0b_10_0000) != 0;
                        var slevel = SignalLevelStandard.Operation700_300;
                        // Bits 6 and 5 map to the same four levels as ToByte, taking 00, 01, 10
                        // and 11 in the order listed.
                        if (digi == false && ve == false) { slevel = SignalLevelStandard.Operation700_300; }
                        else if (digi == false && ve == true) { slevel = SignalLevelStandard.Operation714_286; }
                        else if(digi == true && ve == false) { slevel = SignalLevelStandard.Operation100_040; }
                        else if(digi == true && ve == true) { slevel = SignalLevelStandard.Operation700; }

                        var setup = (value & 0b_1_0000) != 0;
                        var sep = (value & 0b_1000) !=0;
                        var compo = (value & 0b_100) != 0;
                        var green = (value & 0b_10) != 0;
                        var serra = (value & 0b_1) != 0;

                        return CreateAnalog(slevel, setup, sep, compo, green, serra);
                    }
                default:
                    {
                        var dfp1_x = (value & 0b_1) != 0;
                        return CreateDigital(dfp1_x);
                    }
            }
        }
    }
}
