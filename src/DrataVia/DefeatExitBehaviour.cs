using Common;

namespace DrataVia
{
	/// <summary>
	/// Defeat without the death screens: reward and level-up are shown before leaving for the menu.
	/// </summary>
	public class DefeatExitBehaviour : IBehaviour
	{
		private ProcSequenceCommands _proc;

		public DefeatExitBehaviour()
		{
		}

		public void Handle()
		{
			_proc = new ProcSequenceCommands();
			
			// Hide ships
			_proc.AddCommand (new HideAllShipsCommand ());
			
			// Show reward
			_proc.AddCommand(new ShowRewardCommand());
			
			// delay
			_proc.AddCommand (new WaitCommand(1f));
			
			//new level
			_proc.AddCommand(new ShowLevelUpCommand());
			
			// Unsubscribe camera
			_proc.AddCommand(new DeinitCameraCommand());
			
			// Go to Menu
			_proc.AddCommand(new GotoMenuCommand());	
			
			// start
			_proc.StartExecute();
		}
	}
}
