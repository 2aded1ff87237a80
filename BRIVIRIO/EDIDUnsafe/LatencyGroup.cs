/*
 * Pairs two SignalLatency values, reading them from a two- or four-byte run and writing the used
 * ones back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIVIRIO.EDIDUnsafe
{
    public class LatencyGroup : IBytesConvertible
    {
        public SignalLatency Latency { get; private set; }

        public SignalLatency InterracedLatency { get; private set; }

        /// <summary>
        /// Only the first latency decides IsUsed; the second latency's own flag plays no part here.
        /// </summary>
        public bool IsUsed { get => Latency.IsUsed; }

        public LatencyGroup(SignalLatency latency, SignalLatency interracedLatency)
        {
            Latency = latency;
            InterracedLatency = interracedLatency;
        }

        /// <summary>
        /// Exactly 2 bytes fill only Latency, exactly 4 bytes fill both in order, and any other
        /// length leaves both Empty without an error.
        /// </summary>
        public static LatencyGroup Create(byte[] bytes)
        {
            SignalLatency latency = SignalLatency.Empty;
            SignalLatency interracedLatency = SignalLatency.Empty;
            if (bytes.Length == 2)
            {
                latency = SignalLatency.Create(bytes);
            }
            else if (bytes.Length == 4)
            {
                latency = SignalLatency.Create(bytes.Take(2).ToArray());
                interracedLatency = SignalLatency.Create(bytes.Skip(2).Take(2).ToArray());
            }

            return new LatencyGroup(latency, interracedLatency);
        }

        public static LatencyGroup Empty { get => new LatencyGroup(SignalLatency.Empty, SignalLatency.Empty); }

        /// <summary>
        /// Throws InvalidOperationException when the first latency is unused; the second latency is
        /// appended only when its own IsUsed is set.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> result = new List<byte>();

            if (!IsUsed)
            {
                throw new InvalidOperationException();
            }

            result.AddRange(Latency.ToBytes());
            if (InterracedLatency.IsUsed)
            {
                result.AddRange(InterracedLatency.ToBytes());
            }

            return result.ToArray();
        }
    }
}
