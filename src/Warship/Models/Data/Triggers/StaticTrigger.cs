/*
 * Fires once the integer stored at the Reference path reaches Value; a missing value never fires.
 */
using Common.Models.Data;

namespace Warship.Models.Data.Triggers
{
    public class StaticTrigger : ReferenceTrigger
    {
        public override bool Check(IPlayerData player)
        {
            int? value = player.Read<int?>(Reference);
            return value.HasValue && value >= Value;
        }
    }
}
