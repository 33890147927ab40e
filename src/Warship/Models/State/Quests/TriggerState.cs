using Warship.Models.Data;
using Common.Models.Data;
using Common.Models.Counter;
using Common.Models.Counter.Reset;


namespace Warship.Models.State.Quests {
	/// <summary>
	/// Trigger state.
	/// </summary>
	public class TriggerState {
		/// <summary>
		/// Progress counter shared by quests and the other trigger-based states.
		/// </summary>
		public int Value { get; set; }
	}
}
