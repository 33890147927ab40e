/*
 * Builds a tree of named action nodes: each node holds callbacks by name, child nodes by name, and
 * on the client an EventSource. CallAction runs a registered callback, GetNode walks a DataPath
 * down through child names, and RemoteCall raises an event that climbs the tree, each parent
 * prefixing its own Name to the path. Server-side nodes have no event source and raise nothing.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Event;

namespace Warship.Models.Actions
{
    public delegate ITransactionResult ExecuteCallback(IPlayerData player, params object[] args);

    public abstract class ActionNode : IEventSource, IActionNode
    {
        protected ActionNode(bool isServerSide = false)
        {
            IsServerSide = isServerSide;
            if (!IsServerSide)
            {
                _eventSource = new EventSource();
            }
            _subnode = new Dictionary<string, ActionNode>();
            _actions = new Dictionary<string, ExecuteCallback>();
        }

        protected string Name { get; set; }
        private bool IsServerSide { get; set; }
        public EventSource Source => _eventSource;

        private readonly Dictionary<string, ActionNode> _subnode;
        private readonly Dictionary<string, ExecuteCallback> _actions;
        private EventSource _eventSource;

        public T AddNode<T>(string name) where T : ActionNode, new()
        {
            var node = new T();
            AddNode(name, node);
            return node;
        }

        public T AddNode<T>(string name, T actionNode) where T : ActionNode
        {
            actionNode.Name = name;
            // A child takes the parent's side, overriding what its own constructor set.
            actionNode.IsServerSide = IsServerSide;
            _subnode.Add(name, actionNode);

            if (!IsServerSide)
            {
                // Covers a child built as server-side and then attached to a client-side parent.
                if (actionNode._eventSource == null)
                    actionNode._eventSource = new EventSource();
                // Subscribing here is what lets a child's events reach this node's own Source.
                actionNode.Source.RaiseEvent += OnRaiseEvent;
            }
            return actionNode;
        }


        public ActionNode GetNode(DataPath path)
        {
            // Example: on AwardsActions the path daily returns the Daily node; an unknown first
            // segment yields null.
            if (path.IsEmpty())
                return this;

            var action = path.First();
            if (!_subnode.ContainsKey(action))
                return null;

            return _subnode[action].GetNode(path.SkipFirst());
        }

        public void AddAction(string name, ExecuteCallback func)
        {
            // A duplicate name throws ArgumentException, as does a duplicate child name in
            // AddNode.
            _actions.Add(name, func);
        }

        public ITransactionResult CallAction(IPlayerData player, string eventName, params object[] args)
        {
            if (!_actions.ContainsKey(eventName))
                return new TransactionResult(false, "No event name: " + eventName);

            return _actions[eventName].Invoke(player, args);
        }

        protected void RemoteCall(string eventName, params object[] args)
        {
            if (IsServerSide)
                return;
            
            Source.Raise(eventName, (DataPath)Name, args);
        }
        
        private void OnRaiseEvent(DataPath path, string eventName, params object[] args)
        {
            if (IsServerSide)
                return;

            Source.Raise(eventName, (DataPath)Name + path, args);
        }
    }
}
