using Common;
using Action = System.Action;


namespace DrataVia
{
	/// <summary>
	/// Ends a won battle: reward, hide ships, release the camera, go to the menu and then show any
	/// level-up.
	/// </summary>
	public class VictoryBehaviour : IBehaviour
	{
		private ProcSequenceCommands _proc;

		public VictoryBehaviour()
		{
		}

		public void Handle()
		{
			_proc = new ProcSequenceCommands();

			// Show reward
			_proc.AddCommand(new ShowRewardCommand());
			// Hide ships
			_proc.AddCommand (new HideAllShipsCommand ());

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

			_proc.StartExecute();
		}
	}
}
