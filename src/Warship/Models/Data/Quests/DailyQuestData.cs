/*
 * Daily quest definition with a default Weight of 1; Initialize ignores Condition, creates an
 * active TimeQuestState stamped with player.Now and lets the trigger store it.
 */
namespace Warship.Models.Data.Quests
{
    using Common.Models.Data;
    using Warship.Models.State.Quests;

    public class DailyQuestData : QuestData
    {
        public DailyQuestData()
        {
            this.Weight = 1;
        }
    
        public int Weight { get; set; }
        
        public override QuestState Initialize(IPlayerData player)
        {
            var state = new TimeQuestState { Active = true, Time = player.Now };
        
            Trigger.Initialize(player, state);

            return state;
        }
    }
}
