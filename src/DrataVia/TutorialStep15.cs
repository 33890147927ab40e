/*
 * Logs its start and completes the step when the InMenu event arrives, unsubscribing before
 * calling Done so a repeated event does not complete it twice.
 */
using System;
using UnityEngine;

namespace DrataVia
{
    public class TutorialStep15 : TutorialStep
    {
        public override void Initialize(TutorialStepData data)
        {
            Debug.Log($">>>>>>>>>>>>> STEP 15 ");
            base.Initialize(data);

            App.EventsManager.Subscribe(EventLogic.InMenu, OnInMenu);
        }
        
        private void OnInMenu(object sender, EventArgs e)
        {
            Debug.Log($">>>>>>>>>>>>> MENU DONE ");
            App.EventsManager.UnSubscribe(EventLogic.InMenu, OnInMenu);

            Done();
        }
    }
}
