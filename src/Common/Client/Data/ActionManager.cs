using System;
using System.Collections.Generic;
using System.Linq;
using Warship.Models.Actions;
using Warship.Models.Event;
using Warship.Models.IO;
using Common.Client.Controllers;
using Common.Client.Serializers;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Client.Data
{
    /// <summary>
    /// Queues every action event raised locally and posts them to the server in batches.
    /// </summary>
    public class ActionManager : IActionManager
    {
        private readonly RootActions _rootActions;
        private readonly RootActions _serverActions = new RootActions(true);

        private readonly Queue<ActionRequest> _requestQueue;
        private readonly ApiController _api;

        public ActionManager(ApiController api)
        {
            _api = api;
            // Events raised by the root action tree feed the request queue.
            _rootActions = new RootActions(false);
            _rootActions.Source.RaiseEvent += OnRaiseEvent;
            _requestQueue = new Queue<ActionRequest>();
        }

        public IActionNode Root
        {
            get { return _rootActions; }
        }

        public void Sync(Action onSync=null)
        {
            ServerSync(onSync);
        }

        private void ServerSync(Action onSync=null)
        {
            List<ActionRequest> requests;
            lock (_requestQueue)
            {
                if (_requestQueue.Count == 0)
                {
                    if (onSync != null)
                    {
                        onSync();
                    }

                    return;
                }
                // The queue is snapshotted, so events raised during the post stay queued for the
                // next sync.
                requests = _requestQueue.ToList();
            }

            _api.PostActions(requests,
                (count) =>
                {
                    lock (_requestQueue)
                    {
                        // Only as many requests as the server reports are removed from the front,
                        // and only those this post sent. Unconfirmed requests stay queued and are sent
                        // again.
                        for (var i = 0; i < count && i < requests.Count && _requestQueue.Count > 0; i++)
                        {
                            if (ReferenceEquals(_requestQueue.Peek(), requests[i]))
                            {
                                _requestQueue.Dequeue();
                            }
                        }
                    }

                    if (onSync != null)
                    {
                        onSync();
                    }
                }, null);
        }

        /// <summary>
        /// Replays an action as the client sent it: the path starts with the root's empty name
        /// ("" for the root, "/skins" or "/awards/daily" below it) and numbers in args arrive as
        /// Int64. It runs on a server-side tree, so nothing is queued again.
        /// </summary>
        public ITransactionResult Execute(IPlayerData player, string path, string eventName, params object[] args)
        {
            var node = _serverActions.GetNode(new DataPath(path.TrimStart('/')));
            if (node == null)
                return new TransactionResult(false, "No action path: " + path);

            return node.CallAction(player, eventName, args);
        }

        private void OnRaiseEvent(DataPath dataPath, string eventName, object[] args)
        {
            var request = new ActionRequest
            {
                path = dataPath.ToPath(),
                event_name = eventName,
                parameters = args.ToList()
            };

            lock (_requestQueue)
            {
                _requestQueue.Enqueue(request);
            }
        }
    }
}
