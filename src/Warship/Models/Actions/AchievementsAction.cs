/*
 * Action node that checks an achievement read from the handbook at achievements/{name}.
 */
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Achievements;

namespace Warship.Models.Actions
{
    public class AchievementsAction : ActionNode
    {
        public AchievementsAction() : base(false)
        {
            // The method group resolves to the private params overload, the only one matching
            // ExecuteCallback, so calls through CallAction raise no event.
            AddAction("check", Check);
        }

        private ITransactionResult Check(IPlayerData player, params object[] args)
        {
            var achievementName = (string) args[0];
            return CheckImpl(player, achievementName);
        }

        public ITransactionResult Check(IPlayerData player, string achievementName)
        {
            var result = CheckImpl(player, achievementName);
            if (result.Success)
            {
                // Only a successful local check is reported, as a check event carrying the
                // achievement name.
                RemoteCall("check", achievementName);
            }
            return result;
        }

        private ITransactionResult CheckImpl(IPlayerData player, string achievementName)
        {
            var achievement = player.Handbook.Read<AchievementData>("achievements/" + achievementName);
            return achievement.Check(player);
        }
    }
}
