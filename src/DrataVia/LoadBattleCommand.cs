/*
 * Loads the battle map and finishes the command from the load callback.
 */
using Common;
using UnityEngine.SceneManagement;

namespace DrataVia {
	public class LoadBattleCommand : Command {
		public override void DoCommand() {
			App.LoadMapBattle(OnDoneCommand);
		}
	}
}
