/*
 * Describes achievements as ordered lists of levels, each with a trigger and a reward. Check moves
 * a player's stored achievement level forward through consecutive levels whose triggers pass,
 * grants each reward, and saves the new level at Path.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Results;
using Warship.Models.Data.Triggers;
using Warship.Models.State.Achievements;

namespace Warship.Models.Data.Achievements
{
    /// <summary>
    /// Коллекция описания достижений
    /// </summary>
    public class AchievementsData : Dictionary<string, AchievementData>
    {
    }


    /// <summary>
    /// Описание достижения
    /// </summary>
    public class AchievementData
    {
        /// <summary>
        /// Уровни достижения
        /// </summary>
        public List<AchievementDataLevel> Levels { get; set; }

        public string Path { get; set; }
        public string Name { get; set; }

        public ITransactionResult Check(IPlayerData player)
        {
            // A player with no saved state starts at level 0.
            var state = player.Read<AchievementState>(Path) ?? new AchievementState {Level = 0};

            // Once every level is reached, this reports failure without writing any state.
            if (state.Level >= Levels.Count) return new TransactionResult(false, "You reach hight level");

            TransactionResult result = null;
            while (state.Level < Levels.Count)
            {
                var level = Levels[state.Level];
                // Stops at the first trigger that fails, so a later level can never be granted
                // before an earlier one.
                if (!level.Trigger.Check(player))break;
                result += level.Reward.Award(player);
                state.Level++;
            }

            // The state is written even when no level was gained; in that case the result is a
            // plain false.
            player.Update(Path, state);
            return result ?? (TransactionResult) false;
        }
    }

    /// <summary>
    /// Уровень достижения
    /// </summary>
    public class AchievementDataLevel
    {
        /// <summary>
        /// Условие выполнения
        /// </summary>
        public ReferenceTrigger Trigger { get; set; }

        /// <summary>
        /// Награда
        /// </summary>
        public Reward Reward { get; set; }
    }
}
