/*
 * Refills the named recovery resource from the handbook up to its Maximum by changing it by the
 * gap; a resource at 3 of 10 changes by 7.
 */
using Common.Models.CommonResources;
using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Results;

namespace Warship.Models.Rewards
{
    public class RestoreResourceReward : Reward
    {
        public string Resource { get; set; }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            var resource = player.Handbook.Read<RecoveryResource>(string.Format("resources/{0}", Resource));
            int restore = resource.Maximum - resource.GetValue(player);
            return resource.Change(player, restore);
        }
    }
}
