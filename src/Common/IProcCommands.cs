/*
 * Collects ICommand objects to run on StartExecute, with Clear and an AllCommandsDone event.
 */
using System;

namespace Common
{
    public interface IProcCommands
    {
        event EventHandler AllCommandsDone;

        void AddCommand(ICommand cmd);

        void StartExecute();

        void Clear();

    }
}
