/*
 * Base trigger type: Check returns false and Initialize does nothing unless a subclass overrides
 * them, as StaticTrigger overrides Check.
 */
using Common.Models.Data;
using Warship.Models.State.Quests;

namespace Warship.Models.Data.Triggers
{
    public class Trigger
    {
        public string Type { get; set; }

        public virtual bool Check(IPlayerData player)
        {
            return false;
        }

        public virtual void Initialize(IPlayerData player, TriggerState state)
        {
            
        }
    }
}
