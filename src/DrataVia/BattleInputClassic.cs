/*
 * Turns the app-wide Speed and Steer events into typed input events. Initialize subscribes both
 * handlers on App.EventsManager and Clear removes them, so the two calls must come in pairs. Each
 * handler reads the event's first array element as a float and raises it again, with the turn's
 * second value always 0.
 */
using System;

namespace DrataVia
{

    public class BattleInputClassic : IBattleInput
    {
        public event EventHandler<EventArgsGeneric<float>> SpeedChanged;
        public event EventHandler<EventArgsGeneric<float, float>> Turn;
        public event EventHandler<EventArgsGeneric<bool>> Activate;

        private IControlRotate _controlRotate;
        private IControlMove _controlSpeed;

        public void Initialize(IControlRotate controlRotate)
        {
            App.EventsManager.Subscribe(EventLogic.Speed, OnSpeedChanged);
            App.EventsManager.Subscribe(EventLogic.Steer, OnTurnChanged);
        }

        public void Clear()
        {
            App.EventsManager.UnSubscribe(EventLogic.Speed, OnSpeedChanged);
            App.EventsManager.UnSubscribe(EventLogic.Steer, OnTurnChanged);
        }

        private void OnTurnChanged(object sender, EventArgsGeneric<object[]> e)
        {
            // The first element must box a float; unboxing anything else, such as a boxed int or
            // double, throws.
            Turn.SafeRaise(this, new EventArgsGeneric<float, float>((float)e.Object1[0], 0));
        }

        private void OnSpeedChanged(object sender, EventArgsGeneric<object[]> e)
        {
            SpeedChanged.SafeRaise(this, new EventArgsGeneric<float>((float)e.Object1[0]));
        }

    }

}
