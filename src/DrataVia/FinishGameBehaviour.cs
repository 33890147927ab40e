/*
 * Runs the end-of-game sequence: the ship death animation, a short wait and hiding the ships. Then
 * comes the reward on victory or the death screen on defeat, with neither for other results. The
 * sequence ends with any level up and the menu.
 */
using Common;

namespace DrataVia
{
	public class FinishGameBehaviour : IBehaviour
	{
		public FinishGameBehaviour()
		{
		}

		public void Handle()
		{
			ProcSequenceCommands proc = new ProcSequenceCommands();

			proc.AddCommand (new ShowAnimationShipDead ());

			proc.AddCommand (new WaitCommand (0.2f));

			// Hide ships
			proc.AddCommand (new HideAllShipsCommand ());

			// Show reward or death
			if (App.Match.Result == BattleResult.Victory) {
				proc.AddCommand(new ShowRewardCommand());
			}
			else if (App.Match.Result == BattleResult.Defeat) {
				proc.AddCommand(new ShowDeathCommand());
			}

			//new level
			proc.AddCommand(new ShowLevelUpCommand());

			// Go to Menu
			proc.AddCommand(new GotoMenuCommand());	

			// start
			proc.StartExecute();
			
		}
	}
}
