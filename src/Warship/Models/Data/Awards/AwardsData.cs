namespace Warship.Models.Data.Awards
{
    /// <summary>
    /// Описание наград
    /// </summary>
    public class AwardsData
    {
        /// <summary>
        /// Бесплатный кристалл
        /// </summary>
        public FreeGoldRewardData FreeGold { get; set; }

        /// <summary>
        /// Донатный кристалл
        /// </summary>
        public CommercialRewardData Commercial { get; set; }
        
        /// <summary>
        /// Ежедневная награда
        /// </summary>
        public DailyGiftData Daily { get; set; }

        /// <summary>
        /// Two separate entries of the same CorsairData type, read independently.
        /// </summary>
        public CorsairData Corsair7 { get; set; }

        public CorsairData Corsair21 { get; set; }
    }
}
