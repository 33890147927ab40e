/*
 * Completes at once unless the UI is in Spectator state. Otherwise it waits for the first of four
 * signals: the UI leaving Spectator, either battle-exit event, or a Photon disconnect.
 */
using System;
using Common;

namespace DrataVia
{
	public class ShowSpectatorCommand: Command
	{
		public ShowSpectatorCommand()
		{
		}

		public override void DoCommand()
		{
			// The state is read once; later changes are handled by OnStateChanged.
			if (App.UI.State == UIRoot.UIState.Spectator) {
				App.UI.StateChanged += OnStateChanged;
				App.EventsManager.Subscribe (EventLogic.ExitFromBattle, Done);
				App.EventsManager.Subscribe (EventLogic.ExitFromBattleByGameClose, Done);
				App.Net.DisconnectedFromPhoton += OnDisconnected;
			} else {
				// Done ignores its arguments, so null is passed from the non-event paths.
				Done (null, null);
			}
		}

		private void OnStateChanged(object sender, EventArgsGeneric<UIRoot.UIState> e)
		{
			// A change that stays in Spectator does not finish the command.
			if (e.Object1 != UIRoot.UIState.Spectator) {
				Done (null, null);
			}
		}

		private void OnDisconnected(object sender, EventArgs e)
		{
			Done (null, null);
		}

		/// <summary>
		/// Removes every handler DoCommand added, so a later battle exit cannot finish the
		/// command again.
		/// </summary>
		private void Done(object sender, EventArgsGeneric<object []> e)
		{
			App.UI.StateChanged -= OnStateChanged;
			App.Net.DisconnectedFromPhoton -= OnDisconnected;
			App.EventsManager.UnSubscribe (EventLogic.ExitFromBattle, Done);
			App.EventsManager.UnSubscribe (EventLogic.ExitFromBattleByGameClose, Done);
			OnDoneCommand ();
		}
	}
}
