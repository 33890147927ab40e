/*
 * Completes at once when there is no new level. Otherwise it waits for an active tutorial to end,
 * shows the new-level UI and completes when that UI closes, raising NewLevel first.
 */
using System;

namespace DrataVia
{
	public class ShowLevelUpCommand : Common.Command
	{
		public ShowLevelUpCommand()
		{
		}

		public override void DoCommand()
		{
			if (!App.UI.IsNewLevel()) {
				OnDoneCommand ();
				return;
			}

			// Tutorial activity is checked only once; both handlers remove themselves before
			// acting.
			if (App.TutorialHandler.IsActive) {
				App.TutorialHandler.TutorialDone += OnTutorialDone;
			} else {
				TryShowNewLevel ();
			}
		}

		private void TryShowNewLevel()
		{
			EventHandler h = null;
			// The handler is attached before TryShowNewLevel, so a close during the show call is
			// not missed.
			h = (a, b) => {
				App.UI.NewLevel.Closed -= h;

				App.EventsManager.Raise(EventLogic.NewLevel);

				OnDoneCommand ();
			};
			App.UI.NewLevel.Closed += h;
			App.UI.TryShowNewLevel();
		}

		private void OnTutorialDone(object sender, EventArgs e)
		{
			App.TutorialHandler.TutorialDone -= OnTutorialDone;

			TryShowNewLevel ();
		}
	}
}
