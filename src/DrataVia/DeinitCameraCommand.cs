using Common;
using Common.Models.Plain;

namespace DrataVia {
	public class DeinitCameraCommand : Command {
		public override void DoCommand() {
			App.ObserveCamera.Deinit();
			OnDoneCommand();
		}
	}
}
