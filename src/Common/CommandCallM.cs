/*
 * Command wrapping a delegate. DoCommand hands the delegate a callback, and DoneComand fires only
 * when the delegate calls that callback, which may happen later or never.
 */
using System;

namespace Common
{
    public class CommandCallM : Command
    {
        private Action<Action> action = (a) => { };


        public CommandCallM(string keyCommand, Action<Action> ac)
        {
            this.CommandKey = keyCommand;
            this.action = ac;
        }

        public override void DoCommand()
        {
            this.action.Invoke(() =>
            {
                OnDoneCommand();
            });
        }
    }
}
