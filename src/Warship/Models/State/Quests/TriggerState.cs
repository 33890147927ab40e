/*
 * Holds one integer Value, which QuestState and TimeQuestState inherit.
 */
using Warship.Models.Data;
using Common.Models.Data;
using Common.Models.Counter;


namespace Warship.Models.State.Quests {
	/// <summary>
	/// Trigger state.
	/// </summary>
	public class TriggerState {
		public int Value { get; set; }
	}
}
