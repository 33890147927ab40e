/*
 * Holds one time counter for commercial awards.
 */
using Common.Models.Counter;

namespace Warship.Models.State.Awards
{
    public class CommercialState
    {
        public TimeCounterValue PerPeriod { get; set; }
    }
}
