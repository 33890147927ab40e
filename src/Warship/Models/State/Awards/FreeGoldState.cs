/*
 * Holds period counters for free gold views and for daily use.
 */
using Common.Models.Counter;

namespace Warship.Models.State.Awards
{
    public class FreeGoldState
    {
        public PeriodCounterValue Views { get; set; }
        public PeriodCounterValue PerDay { get; set; }
    }
}
