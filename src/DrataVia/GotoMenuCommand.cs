/*
 * Goes to the menu, raises InMenu, then finishes at once.
 */
using Common;

namespace DrataVia
{
    public class GotoMenuCommand : Command
    {
        public override void DoCommand() {
			App.GotoMenu();
			App.EventsManager.Raise(EventLogic.InMenu);
			OnDoneCommand();
		}
    }
}
