/*
 * Holds the six timing values for one direction, horizontal or vertical, of a detailed timing.
 * DetailedTiming packs these values into bit fields. ValidateValid and IllegalProperties share the
 * same private range checks: ValidateValid stops at the first failure, and IllegalProperties runs
 * every check and collects the names. The ranges match the horizontal bit widths used by
 * DetailedTiming: 12 bits for Active, Blanking and ImageSize, 10 bits for the sync fields, and 8
 * bits for the border.
 */
namespace BRIVIRIO.EDIDUnsafe
{
    public class DetailedTimingOfDirection : IValidatableValid
    {
        public int Active { get; private set; }
        public int Blanking { get; private set; }
        public int SyncOffset { get; private set; }
        public int SyncPulseWidth { get; private set; }
        public int ImageSize { get; private set; }
        public int Boader { get; private set; }

        public DetailedTimingOfDirection(int active, int blanking, int syncOffset, int syncPulseWidth, int imageSize, int boader)
        {
            Active = active;
            Blanking = blanking;
            SyncOffset = syncOffset;
            SyncPulseWidth = syncPulseWidth;
            ImageSize = imageSize;
            Boader = boader;
        }

        /// <summary>
        /// Every access returns a new all-zero instance, which passes every range check.
        /// </summary>
        public static DetailedTimingOfDirection Empty => new(0, 0, 0, 0, 0, 0);

        /// <summary>
        /// Checks fields in declaration order and returns false at the first value out of range.
        /// </summary>
        public bool ValidateValid()
        {
            if (!ValidateActive())
            {
                return false;
            }

            if (!ValidateBlanking())
            {
                return false;
            }

            if (!ValidateSyncOffset())
            {
                return false;
            }

            if (!ValidateSyncPulseWidth())
            {
                return false;
            }

            if (!ValidateImageSize())
            {
                return false;
            }

            if (!ValidateBoader())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike ValidateValid, runs all six checks and lists every failing property name in
        /// declaration order. The list is empty when the values are valid.
        /// </summary>
        public IEnumerable<string> IllegalProperties()
        {
            var illegalProperties = new List<string>();

            if (!ValidateActive())
            {
                illegalProperties.Add(nameof(Active));
            }

            if (!ValidateBlanking())
            {
                illegalProperties.Add(nameof(Blanking));
            }

            if (!ValidateSyncOffset())
            {
                illegalProperties.Add(nameof(SyncOffset));
            }

            if (!ValidateSyncPulseWidth())
            {
                illegalProperties.Add(nameof(SyncPulseWidth));
            }

            if (!ValidateImageSize())
            {
                illegalProperties.Add(nameof(ImageSize));
            }

            if (!ValidateBoader())
            {
                illegalProperties.Add(nameof(Boader));
            }

            return illegalProperties;
        }

        /// <summary>
        /// Active must be between 0 and 4095, the range of a 12-bit field. Blanking and ImageSize
        /// below use the same bounds.
        /// </summary>
        private bool ValidateActive()
        {
            if (Active < 0)
            {
                return false;
            }

            if (4095 < Active)
            {
                return false;
            }

            return true;
        }

        private bool ValidateBlanking()
        {
            if (Blanking < 0)
            {
                return false;
            }

            if (4095 < Blanking)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The sync fields must be between 0 and 1023, the range of a 10-bit field.
        /// </summary>
        private bool ValidateSyncOffset()
        {
            if (SyncOffset < 0)
            {
                return false;
            }

            if (1023 < SyncOffset)
            {
                return false;
            }

            return true;
        }

        private bool ValidateSyncPulseWidth()
        {
            if (SyncPulseWidth < 0)
            {
                return false;
            }

            if (1023 < SyncPulseWidth)
            {
                return false;
            }

            return true;
        }

        private bool ValidateImageSize()
        {
            if (ImageSize < 0)
            {
                return false;
            }

            if (4095 < ImageSize)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Border must be between 0 and 255, because it is written as a single byte.
        /// </summary>
        private bool ValidateBoader()
        {
            if (Boader < 0)
            {
                return false;
            }

            if (255 < Boader)
            {
                return false;
            }

            return true;
        }
    }
}
