/*
 * Despawns all player ships and completes the command immediately.
 */
using Common;

namespace DrataVia {
	public class HideAllShipsCommand : Command {
		public override void DoCommand() {
			App.PlayersHolder.DespawnAllShips();
			OnDoneCommand();
		}
	}
}
