/*
 * Base command that signals completion through the DoneComand event. CommandKey always returns the
 * runtime type name and its setter discards any value; Release raises completion directly.
 */
using System;

namespace Common
{
    public abstract class Command : ICommand
    {
        public event EventHandler DoneComand;

        public string CommandKey
        {
            get { return GetType().Name; }
            set { }
        }

        public abstract void DoCommand();

        protected virtual void OnDoneCommand()
        {
            EventHandlerExtensions.SafeRaise(DoneComand, this, EventArgs.Empty);
        }

        public virtual void Release()
        {
            OnDoneCommand();
        }
    }
}
