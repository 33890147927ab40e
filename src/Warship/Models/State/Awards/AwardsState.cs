/*
 * Groups the player's award states; the two corsair patent properties share the CorsairPatentState
 * type.
 */
using Common.Models.Counter;

namespace Warship.Models.State.Awards
{
    public class AwardsState
    {
        public CommercialState Commercial { get; set; }
        public FreeGoldState FreeGold { get; set; }
        public DailyState Daily { get; set; }
        public CorsairPatentState Corsair21 { get; set; }
        public CorsairPatentState Corsair7 { get; set; }
    }
}
