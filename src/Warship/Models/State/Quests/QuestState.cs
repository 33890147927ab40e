using Warship.Models.Data;
using Common.Models.Data;
using Common.Models.Counter;
using System;


namespace Warship.Models.State.Quests {
	/// <summary>
	/// Quest state.
	/// </summary>
	public class QuestState : TriggerState {
		/// <summary>
		/// Active is kept apart from the counter inherited from TriggerState, so a quest can hold
		/// progress while it is switched off.
		/// </summary>
		public bool Active { get; set; }
	}

	/// <summary>
	/// Time quest state.
	/// </summary>
	public class TimeQuestState : QuestState {
		/// <summary>
		/// The parameterless constructor leaves Time at its default. It is used for object creation
		/// without arguments.
		/// </summary>
		public TimeQuestState() {}
		
		/// <summary>
		/// Sets the time, the active flag and the inherited counter in one step.
		/// </summary>
		public TimeQuestState(DateTime time, bool active, int value) {
			Time = time;
			Active = active;
			Value = value;
		}
		
		/// <summary>
		/// Gets or sets the time.
		/// </summary>
		/// <value>The time.</value>
		public DateTime Time { get; set; }
	}
}
