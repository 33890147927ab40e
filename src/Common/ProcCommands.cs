/*
 * Base command processor that holds commands in a first-in, first-out queue. Subclasses override
 * ExecuteCommands and pull work through Dequeue; StartExecute only forwards to that override.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public abstract class ProcCommands : IProcCommands
    {
        private Queue<ICommand> _queue = new Queue<ICommand>();

        public int Count => _queue.Count;

        public event EventHandler AllCommandsDone;

        public void AddCommand(ICommand cmd)
        {
            // Null commands are silently skipped, so Count never includes them.
            if (cmd != null)
                _queue.Enqueue(cmd);
        }

        public virtual void Clear()
        {
            _queue.Clear();
        }

        protected ICommand Dequeue()
        {
            if (_queue.Count > 0)
            {
                return _queue.Dequeue();
            }

            // Null stands for an empty queue; the loop in ProcBatchCommands relies on it to stop.
            return null;
        }

        protected virtual void OnAllCommandsDone()
        {
            var eh = AllCommandsDone;
            if (eh != null)
            {
                eh(this, new EventArgs());
            }
        }

        /// <summary>
        /// The base version does nothing, so StartExecute on a processor without an override runs
        /// no commands.
        /// </summary>
        protected virtual void ExecuteCommands()
        {
        }

        public virtual void StartExecute()
        {
            ExecuteCommands();
        }
    }
}
