/*
 * Holds Action delegates that callers add, step through, clear or check for emptiness.
 */
using System;

namespace Common
{
    public interface IAcQueue
    {
        void AddAction(Action action);

        void ClearActions();

        void NextAction();

        bool IsEmptyActions();
    }
}
