/*
 * A read-only collection of SamplingRate values, copied into a private list at construction so
 * later additions to the source sequence do not appear in it.
 */
using System.Collections;
using System.Collections.Generic;

namespace BRIVIRIO
{
    public class SamplingRateGroup :IReadOnlyCollection<SamplingRate>
    {
        private List<SamplingRate> SamplingRates { get; set; }
        public int Count => ((IReadOnlyCollection<SamplingRate>)SamplingRates).Count;

        public SamplingRateGroup(IEnumerable<SamplingRate> samplingRates)
        {
            SamplingRates = new List<SamplingRate>();
            // A null argument yields an empty group instead of throwing.
            if(samplingRates == null) { return; }
            SamplingRates.AddRange(samplingRates);
        }

        public IEnumerator<SamplingRate> GetEnumerator() => ((IEnumerable<SamplingRate>)SamplingRates).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => ((IEnumerable<SamplingRate>)SamplingRates).GetEnumerator();
    }
}
