/*
 * Message that grants a prize from a top. Reward reads the TopData for Top from the handbook and
 * picks the reward at index Prize. Apply awards that reward to the player.
 */
using Common.Models.Results;
using Warship.Models.Data.Awards;
using Warship.Models.Tops;

namespace Warship.Models.Messages
{
    public class TopAwardMessage : Message, IRewardable
    {
        public TopAwardMessage()
        {
            Type = "top_award";
        }

        public string Top { get; set; }
        public int Prize { get; set; }

        public Common.Models.Reward.Reward Reward(Common.Models.Data.IPlayerData player, params object[] options)
        {
            TopData data = player.Handbook.Read<TopData>(string.Format("tops/{0}", Top));
            // A Prize past the end falls back to the last reward; with 3 rewards, Prize 5 gives
            // the reward at index 2.
            return Prize < data.Rewards.Count ? data.Rewards[Prize] : data.Rewards[data.Rewards.Count - 1];
        }

        public override ITransactionResult Apply(Common.Models.Data.IPlayerData player, object[] options)
        {
            var reward = Reward(player);
            return reward.Award(player);
        }
    }
}
