/*
 * Decodes the sync portion of a detailed timing flags byte. Bits 4 and 3 select one of four sync
 * types, and bits 2 and 1 become Parameter1 and Parameter2. This is the inverse of the sync part
 * of DetailedTimingDefinition.CalculateFlagsByte. All other bits of the byte are ignored.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    public class SyncSignal
    {
        public SyncSignalType Type { get; private set; }
        public bool Parameter1 { get; private set; }
        public bool Parameter2 { get; private set; }

        public SyncSignal(SyncSignalType type, bool parameter1, bool parameter2)
        {
            Type = type;
            Parameter1 = parameter1;
            Parameter2 = parameter2;
        }

        public static SyncSignal Create(byte value)
        {
            bool bit1 = (value & 0b0001_0000) != 0;
            bool bit2 = (value & 0b0000_1000) != 0;

            // The four branches below cover every combination of the two bits, so this initial
            // value is always replaced.
            SyncSignalType type = SyncSignalType.AnalogComposite;
            if (!bit1 && !bit2)
            {
                type = SyncSignalType.AnalogComposite;
            }
            else if (!bit1 && bit2)
            {
                type = SyncSignalType.BipolarAnalogComposite;
            }
            else if (bit1 && !bit2)
            {
                type = SyncSignalType.DigitalComposite;
            }
            else if (bit1 && bit2)
            {
                type = SyncSignalType.DigitalSeparate;
            }

            // Example: 0x1E has bits 4, 3, 2 and 1 set, which gives DigitalSeparate with both
            // parameters true.
            bool bit3 = (value & 0b0000_0100) != 0;
            bool bit4 = (value & 0b0000_0010) != 0;

            return new SyncSignal(type, bit3, bit4);
        }

        public static SyncSignal Empty => new(SyncSignalType.AnalogComposite, false, false);
    }
}
