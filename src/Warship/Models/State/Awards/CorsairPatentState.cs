/*
 * Holds a patent amount and a per-day period counter.
 */
using Common.Models.Counter;

namespace Warship.Models.State.Awards
{
    public class CorsairPatentState
    {
        public int Amount { get; set; }
        public PeriodCounterValue PerDay { get; set; }
    }
}
