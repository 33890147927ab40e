/*
 * Runs every queued command in turn on the calling thread without waiting for their completion
 * events, then raises AllCommandsDone once Dequeue reports an empty queue.
 */
namespace Common
{
    public class ProcBatchCommands : ProcCommands
    {
        protected override void ExecuteCommands()
        {
            while (true)
            {
                ICommand cmd = Dequeue();
                if (cmd == null)
                {
                    break;
                }

                cmd.DoCommand();
            }

            OnAllCommandsDone();
        }
    }
}
