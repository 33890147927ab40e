using Common.Models.Counter;

namespace Warship.Models.Data.Awards
{
    /// <summary>
    /// Счётчики бесплатного кристалла
    /// </summary>
    public class FreeGoldCounters
    {
        /// <summary>
        /// Счётчик за день
        /// </summary>
        public ResetCounter PerDay { get; set; }

        /// <summary>
        /// Счётчик просмотров рекламы
        /// </summary>
        public ResetCounter UserViews { get; set; }
    }

    /// <summary>
    /// Описание награды бесплатного кристалла
    /// </summary>
    public class FreeGoldRewardData : BaseAwardData
    {
        /// <summary>
        /// Счетчики
        /// </summary>
        public FreeGoldCounters Counters { get; set; }
    }
}
