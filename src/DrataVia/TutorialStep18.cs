/*
 * Completes on the UpStaff event. When the skipTutor preference equals 1, it completes immediately
 * instead and never subscribes.
 */
using System;
using UnityEngine;

namespace DrataVia
{
    public class TutorialStep18 : TutorialStep
    {
        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);
            if (PlayerPrefs.GetInt("skipTutor", 0) == 1)
            {
                Done();
                return;
            }
            App.EventsManager.Subscribe(EventLogic.UpStaff, OnUpStaff);
        }

        private void OnUpStaff(object sender, EventArgs e)
        {
            App.EventsManager.UnSubscribe(EventLogic.UpStaff, OnUpStaff);

            Done();
        }
    }
}
