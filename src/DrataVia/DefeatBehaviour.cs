/*
 * Runs the defeat sequence. With withdead, it first plays the ship death animation, the death
 * screen and the spectator view. It then hides the ships, shows the reward, waits, deinitialises
 * the camera, goes to the menu, waits again and shows any level up.
 */
using Common;

namespace DrataVia
{
	public class DefeatBehaviour : IBehaviour
	{
		private bool _withdead;

		private ProcSequenceCommands _proc;

		public DefeatBehaviour(bool withdead)
		{
			_withdead = withdead;
		}

		#region IBehaviour implementation

		public void Handle()
		{
			// Each Handle builds a fresh sequence and replaces the stored one.
			_proc = new ProcSequenceCommands();

			if (_withdead) {
				_proc.AddCommand (new ShowAnimationShipDead ());

				_proc.AddCommand (new ShowDeathCommand ());

				_proc.AddCommand(new ShowSpectatorCommand());
			}

			// Hide ships
			_proc.AddCommand (new HideAllShipsCommand ());

			// Show reward
			_proc.AddCommand(new ShowRewardCommand());

			// Two delay
			_proc.AddCommand (new WaitCommand(0.1f));

			// Unsubscribe camera
			_proc.AddCommand(new DeinitCameraCommand());

			// Go to Menu
			_proc.AddCommand(new GotoMenuCommand());	

			// delay
			_proc.AddCommand (new WaitCommand(1f));

			//new level
			_proc.AddCommand(new ShowLevelUpCommand());

			// start
			_proc.StartExecute();
		}

		#endregion
	}
}
