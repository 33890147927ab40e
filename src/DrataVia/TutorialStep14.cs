/*
 * Unlocks the ship camera that TutorialStep1 locks, then completes the step when the StartBattle
 * event arrives, unsubscribing first so Done runs only once.
 */
using System;
using UnityEngine;

namespace DrataVia
{
    public class TutorialStep14 : TutorialStep
    {
        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            App.ShipCamera.Unlock();
            
            App.EventsManager.Subscribe(EventLogic.StartBattle, OnStartBattle);
        }
        
        private void OnStartBattle(object sender, EventArgs e)
        {
            App.EventsManager.UnSubscribe(EventLogic.StartBattle, OnStartBattle);

            Done();
        }
    }
}
