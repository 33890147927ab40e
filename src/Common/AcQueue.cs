/*
 * Keeps actions in first-in, first-out order. Each NextAction call runs at most one action, the
 * oldest, and does nothing when the list is empty.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public class AcQueue : IAcQueue
    {
        private List<Action> _actionsQueue = new List<Action>();

        public void AddAction(Action action)
        {
            _actionsQueue.Add(action);
        }

        public void ClearActions()
        {
            _actionsQueue.Clear();
        }

        public void NextAction()
        {
            if (_actionsQueue.Count > 0)
            {
                var action = _actionsQueue[0];
                // The action is removed before it is invoked, so an action that adds or clears
                // actions works on a list that no longer holds it.
                _actionsQueue.RemoveAt(0);
                action.Invoke();
            }
        }

        public bool IsEmptyActions()
        {
            return _actionsQueue.Count == 0;
        }
    }
}
