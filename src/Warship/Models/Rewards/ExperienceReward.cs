/*
 * Adds Value to the player's experience and pays the handbook reward for every level that the gain
 * crosses. The levels come from the handbook LevelsData, and GetLevel maps an experience total to
 * a level.
 */
using System.Collections.Generic;

using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Results;

using Warship.Models.Data.Levels;

namespace Warship.Models.Rewards
{
    public class ExperienceReward : Reward
    {
        public ExperienceReward()
        {
            
        }

        public ExperienceReward(IDictionary<string, object> data) : base(data)
        {
            Value = System.Convert.ToInt32(data["value"]);
        }

        public int Value { get; set; }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            LevelsData levels = player.Handbook.Read<LevelsData>("levels");

            int value = player.Read<int>("experience");
            var currentLevel = LevelsData.GetLevel(value, levels);
            // A player at level Max - 1 or above gets nothing; with Max 50, a level 49 player is
            // refused.
            if (currentLevel >= levels.Max-1)
            {
                return (TransactionResult) false;
            }

            // Applying exp
            value += Value;

            TransactionResult result = (TransactionResult) player.Update("experience", value);


            // Applying awards
            var newLevel = LevelsData.GetLevel(value, levels);
            // Each level from the old one plus one up to the new one pays out, so a gain from
            // level 3 to level 5 awards levels 4 and 5.
            for (var i = currentLevel + 1; i <= newLevel; ++i)
            {
                result += (TransactionResult) levels[i].Reward.Award(player);
            }

            return result;
        }
    }
}
