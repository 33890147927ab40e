/*
 * On a technical disconnect, leaves the room, waits one second, hides the ships and goes to the
 * menu, with no reward or level-up steps.
 */
using Common;
using Action = System.Action;

namespace DrataVia
{
	public class TechnicalDisconnect : IBehaviour
	{
		public TechnicalDisconnect()
		{
		}

		#region IBehaviour implementation

		public void Handle()
		{
			ProcSequenceCommands proc = new ProcSequenceCommands();

			proc.AddCommand(new LeaveRoomCommand());

			proc.AddCommand(new WaitCommand(1f));
			//goto menu scene
			proc.AddCommand(new HideAllShipsCommand());
			proc.AddCommand(new GotoMenuCommand()); 

			proc.StartExecute();
		}

		#endregion
	}
}
