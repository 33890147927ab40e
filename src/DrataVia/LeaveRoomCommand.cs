/*
 * Completes the command as soon as it runs, doing nothing else.
 */
using Common;
using UnityEngine;
using Object = System.Object;

namespace DrataVia {
	public class LeaveRoomCommand : Command {
		private float _seconds = 0f;

		public override void DoCommand() {
			OnDoneCommand();
		}
	}
}
