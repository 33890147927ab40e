/*
 * Tracks the daily award day and a per-day counter that starts at value 0 and period 0.
 */
using Common.Models.Counter;

namespace Warship.Models.State.Awards
{
    public class DailyState
    {
        public DailyState()
        {
            PerDay = new PeriodCounterValue {Value = 0, Period = 0};
        }

        public int Day { get; set; }
        public PeriodCounterValue PerDay { get; set; }
    }
}
