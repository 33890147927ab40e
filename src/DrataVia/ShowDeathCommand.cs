/*
 * Shows the death UI and completes only when DefeatBattleResult is raised. The handler
 * unsubscribes first, so a repeated event cannot complete the command twice.
 */
using System;
using Common;
using Action = System.Action;

namespace DrataVia
{
	public class ShowDeathCommand: Command
	{
		public ShowDeathCommand()
		{
		}

		public override void DoCommand()
		{
			UnityEngine.Debug.Log ("ShowDeathCommand");

			// The subscription comes before ShowDeath, so a result raised while the UI opens is
			// still caught.
			App.EventsManager.Subscribe(EventLogic.DefeatBattleResult, OnDefeatBattleResult);
			App.UI.ShowDeath();
		}

		private void OnDefeatBattleResult(object sender, EventArgs e)
		{
			App.EventsManager.UnSubscribe(EventLogic.DefeatBattleResult, OnDefeatBattleResult);
			OnDoneCommand ();
		}
	}
}
