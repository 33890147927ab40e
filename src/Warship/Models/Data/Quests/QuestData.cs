/*
 * Defines a quest and drives its lifecycle through player data under Trigger.Path: Initialize
 * stores a fresh state, Check and Execute test and complete it, and Clear removes it. An /active
 * entry under that path gates progress; Activate and Deactivate set it, and Execute deactivates
 * before awarding.
 */
namespace Warship.Models.Data.Quests
{
    using System.Collections.Generic;
    
    using Common.Models.Condition;
    using Common.Models.Data;
    using Common.Models.Reward;
    using Common.Models.Results;
    using Warship.Models.Data.Triggers;
    using Warship.Models.State.Quests;
    
    public class QuestData
    {
        public QuestData()
        {
            this.Labels = new List<string>();
        }
    
        public string Name { get; set; }
         
        public List<string> Labels { get; set; }

        public Condition Condition { get; set; }
        public DynamicTrigger Trigger { get; set; }
        public Reward Reward { get; set; }
        
        /// <summary>
        /// Path and Reference come from Trigger, so a Trigger must be set before any quest method
        /// is used.
        /// </summary>
        public string Path => Trigger.Path;
        public string Reference => Trigger.Reference;

        /// <summary>
        /// The state starts active only if Condition is absent or passes; the trigger records its
        /// starting point on the state before the state is stored at the trigger path.
        /// </summary>
        public virtual QuestState Initialize(IPlayerData player)
        {
            var state = new QuestState
            {
                Active = this.Condition == null || this.Condition.Check(player)
            };
            
            this.Trigger.Initialize(player, state);
            
            player.Update(this.Trigger.Path, state);
            
            return state;
        }
        
        public void Activate(IPlayerData player)
        {
            player.Update(this.Trigger.Path + "/active", true);
        }
        
        public bool Check(IPlayerData player)
        {
            var active = player.Read<bool>(this.Trigger.Path + "/active");

            return active && Trigger.Check(player);
        }
        
        public bool Active(IPlayerData player)
        {
            return player.Read<bool>(this.Trigger.Path + "/active");
        }
        
        /// <summary>
        /// An inactive quest reports its target Value instead of live progress.
        /// </summary>
        public int Current(IPlayerData player)
        {
            var active = player.Read<bool>(this.Trigger.Path + "/active");

            return active ? Trigger.GetCurrent(player) : Trigger.Value;
        }
        
        public ITransactionResult Execute(IPlayerData player)
        {
            if (!this.Check(player))
            {
                return (TransactionResult)false;
            }
            
            // Deactivating first makes a second Execute fail the Check; if the award fails, the
            // quest stays deactivated.
            this.Deactivate(player);

            return this.Reward.Award(player);
        }
        
        public void Deactivate(IPlayerData player)
        {
            player.Update(this.Trigger.Path + "/active", false);
        }
        
        public void Clear(IPlayerData player)
        {
            player.Update(this.Trigger.Path, null as QuestState);
        }
    }
}
