/*
 * Deinitializes the observe camera, then finishes the command immediately.
 */
using Common;

namespace DrataVia {
	public class DeinitCameraCommand : Command {
		public override void DoCommand() {
			App.ObserveCamera.Deinit();
			OnDoneCommand();
		}
	}
}
