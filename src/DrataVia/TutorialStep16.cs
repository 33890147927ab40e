/*
 * Waits for the UpgradeShip event and completes the step when it arrives, unsubscribing before
 * Done so later upgrades do not call it again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DrataVia
{
    public class TutorialStep16 : TutorialStep
    {
        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);
            
            App.EventsManager.Subscribe(EventLogic.UpgradeShip, OnUpgradeShip);
        }
        
        private void OnUpgradeShip(object sender, EventArgs e)
        {
            App.EventsManager.UnSubscribe(EventLogic.UpgradeShip, OnUpgradeShip);

            Done();
        }
    }
}
