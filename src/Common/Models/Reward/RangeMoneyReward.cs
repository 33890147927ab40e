/*
 * Range reward that writes to purses under money/{Kind}.
 */
namespace Common.Models.Reward
{
    public class RangeMoneyReward : RangeResourceReward
    {
        public RangeMoneyReward()
        {
            
        }

        protected override string GetResource()
        {
            return "money";
        }
    }
}
