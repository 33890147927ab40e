using System;

namespace Common
{
    public class ProcSequenceCommands : ProcCommands
    {
        /// <summary>
        /// Runs the queued commands one after another: each starts when the previous one raises
        /// DoneComand. AllCommandsDone is raised after the last one, or at once when the queue is
        /// empty.
        /// </summary>
        protected override void ExecuteCommands()
        {
            ICommand cmd = Dequeue();
            if (cmd == null)
            {
                OnAllCommandsDone();
                return;
            }

            EventHandler onDone = null;
            onDone = (sender, args) =>
            {
                // Unsubscribed first, so a command that reports done twice moves the sequence on
                // only once.
                cmd.DoneComand -= onDone;
                ExecuteCommands();
            };
            cmd.DoneComand += onDone;
            cmd.DoCommand();
        }
    }
}
