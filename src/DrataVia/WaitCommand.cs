/*
 * Completes after the given seconds via Boot.WaitTime; zero or negative seconds complete
 * synchronously.
 */
using Action = System.Action;
using Common;

namespace DrataVia
{
	public class WaitCommand : Command
	{
		private float _seconds;

		public WaitCommand(float seconds)
		{
			_seconds = seconds;
		}

		public override void DoCommand()
		{
			// Values at or below zero skip the timer and complete synchronously.
			if (_seconds > 0) {
				Boot.WaitTime (_seconds, OnDoneCommand);
			} else {
				OnDoneCommand ();
			}
		}
	}
}
