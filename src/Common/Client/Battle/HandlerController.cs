/*
 * Decodes raw gameplay messages into typed battle events and routes each one to a handler by its
 * event code. Register ties a code both to an event type in the EventFactory and to a handler, so
 * the factory can build the event and ExecuteEvent can dispatch it. The constructor registers the
 * pass-through events, which mostly forward their fields to the dispatcher. BattleController adds
 * its own codes afterwards through the same Register.
 */
using System;
using System.Collections.Generic;
using Warship.Runtime.Controllers;
using Warship.Runtime.Entity;
using Warship.Runtime.Events;
using Warship.Runtime.Events.Start;

namespace Common.Client.Battle
{
    public class HandlerController
    {
        public readonly IClientEventDispatcher Dispatcher;
        private readonly WorldEntity _world;
        /// <summary>
        /// Keyed by the event code cast to short, the same key used in the factory registration.
        /// </summary>
        private readonly Dictionary<short, Action<BattleEvent>> _handlers;
        private readonly EventFactory _eventFactory;

        public HandlerController(
            WorldEntity world,
            IClientEventDispatcher dispatcher
        ) {
            _world = world;
            Dispatcher = dispatcher;
            _eventFactory = new EventFactory();
            _handlers = new Dictionary<short, Action<BattleEvent>>();

            Register<GatheringEvent>(Warship.Runtime.GameplayEvents.Gathering, OnGathering);
            Register<LoadingEvent>(Warship.Runtime.GameplayEvents.Loading, OnLoading);
            Register<HealthEvent>(Warship.Runtime.GameplayEvents.HealthEvent, OnHealth);
            Register<StatsEvent>(Warship.Runtime.GameplayEvents.StatsEvent, OnStats);
            Register<DestroyEvent>(Warship.Runtime.GameplayEvents.DestroyEvent, OnDestroy);
            Register<OnConsumeEvent>(Warship.Runtime.GameplayEvents.OnConsumeEvent, OnRestore);
            Register<LeaveEvent>(Warship.Runtime.GameplayEvents.LeaveEvent, OnLeave);
        }

        private void OnLeave(BattleEvent obj)
        {
            var spec = obj as LeaveEvent;
            Dispatcher.Leave(spec.PlayerId);
        }

        private void OnDestroy(BattleEvent data)
        {
            var spec = data as DestroyEvent;
            Dispatcher.Destroy(spec.PlayerId, spec.TargetPlayerId);
        }

        private void OnLoading(BattleEvent data)
        {
            var spec = data as LoadingEvent;
            Dispatcher.Loading(spec.Ships, spec.LeftTime);
        }

        private void OnGathering(BattleEvent data)
        {
            var spec = data as GatheringEvent;
            Dispatcher.Gathering(spec.PlayerId, spec.LeftTime);
        }

        private void OnRestore(BattleEvent data)
        {
            var spec = data as OnConsumeEvent;
            Dispatcher.OnConsume(spec.PlayerId, spec.StartTime, spec.ConsumeType);
        }

        /// <summary>
        /// Copies the server's damage and kill counts into the world player's statistics when that
        /// player is present, so BattleController.Finish later reads the latest values; the
        /// dispatcher is told in either case.
        /// </summary>
        private void OnStats(BattleEvent data)
        {
            var spec = data as StatsEvent;
            var player = _world.GetPlayer(spec.PlayerId);
            if (player != null)
            {
                player.Statistics.Damage = spec.Damage;
                player.Statistics.Kills = spec.Kills;
            }

            Dispatcher.Stats(spec.PlayerId, spec.Damage, spec.Kills);
        }

        private void OnHealth(BattleEvent data)
        {
            var spec = data as HealthEvent;
            Dispatcher.Health(spec.PlayerId, spec.TargetPlayerId, spec.Part, spec.Health);
        }

        public BattleEvent ExecuteEvent(byte[] data)
        {
            var ev = _eventFactory.Build(data);

            Action<BattleEvent> action;
            // An event whose code has no handler throws here, so it is never returned to the
            // caller.
            if (_handlers.TryGetValue((short)ev.EventCode, out action))
                action.Invoke(ev);
            else
                throw new Exception("Unhandled event: " + ev.EventCode);

            return ev;
        }

        /// <summary>
        /// Adds the code to the factory and to the handler table together; registering a code twice
        /// makes the handler Dictionary.Add throw. T must be a BattleEvent with a parameterless
        /// constructor.
        /// </summary>
        public void Register<T>(Warship.Runtime.GameplayEvents code, Action<BattleEvent> handler)
            where T : BattleEvent, new()
        {
            _eventFactory.Register<T>((short)code);
            _handlers.Add((short)code, handler);
        }
    }
}
