using Common.Models.Counter;

namespace Warship.Models.Data.Awards
{
    /// <summary>
    /// Счётчики донатного кристалла
    /// </summary>
    public class CommercialCounters
    {
        /// <summary>
        /// Счётчик за период
        /// </summary>
        public TimerCounter PerPeriod { get; set; }
    }

    /// <summary>
    /// Описание награды донатного кристалла
    /// </summary>
    public class CommercialRewardData : BaseAwardData
    {
        /// <summary>
        /// Per-period counter kept alongside the price and reward inherited from BaseAwardData.
        /// </summary>
        public CommercialCounters Counters { get; set; }
    }
}
