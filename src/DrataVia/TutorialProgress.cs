/*
 * Keeps the tutorial's current step and the list of passed step numbers in PlayerPrefs as one JSON
 * object with keys "current" and "passed". The constructor reads that object back. Setting
 * CurrentStep or marking a step passed rewrites and saves it at once, and marking a step passed
 * also raises ProgressChanged.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace DrataVia
{
    public class TutorialProgress : ITutorialProgress
    {
        private const string KEY_TUTORIAL_PROGRESS = "TUTORIAL_PROGRESS";

        private TutorialEnums _currentStep;
        private List<int> _passedSteps = new List<int>();

        public event EventHandler ProgressChanged;

        public TutorialEnums CurrentStep
        {
            get
            {
                return _currentStep;
            }

            set
            {
                _currentStep = value;
                Save();
            }
        }

        public TutorialProgress()
        {
            string json = PlayerPrefs.GetString(KEY_TUTORIAL_PROGRESS, string.Empty);

            if (string.IsNullOrEmpty(json))
            {
                // Assigned through the property, so a first run saves Undefined immediately; the
                // branch below sets fields directly and saves nothing.
                CurrentStep = TutorialEnums.Undefined;
            }
            else
            {
                Dictionary<string, object> dictionary = FromJson(json);

                if (dictionary.ContainsKey("current"))
                {
                    // Convert.ToInt32 accepts whatever numeric type the JSON parser produced for
                    // the number.
                    int val = Convert.ToInt32(dictionary["current"]);
                    _currentStep = (TutorialEnums)val;
                }

                if (dictionary.ContainsKey("passed"))
                {
                    _passedSteps.Clear();
                    List<object> list = (List<object>)dictionary["passed"];

                    foreach (var item in list)
                    {
                        _passedSteps.Add(Convert.ToInt32(item));
                    }
                }
            }
        }

        public void UpdateProgress(string data)
        {
        }

        public void SetStepPassed(TutorialEnums step)
        {
            // Adds without checking for duplicates; IsStepPasssed uses Contains, so a repeated
            // entry changes no result.
            _passedSteps.Add((int)step);
            Save();

            ProgressChanged.SafeRaise(this, EventArgs.Empty);
        }

        public bool IsStepPasssed(TutorialEnums step)
        {
            return _passedSteps.Contains((int)step);
        }

        private void Save()
        {
            string jsonString = ToJson();

            PlayerPrefs.SetString(KEY_TUTORIAL_PROGRESS, jsonString);
            PlayerPrefs.Save();
        }

        private string ToJson()
        {
            // Passed steps are stored as an int array and read back as a list of objects in the
            // constructor.
            var progressData = new Dictionary<string, object>()
            {
                { "current", (int)CurrentStep },
                { "passed", _passedSteps.ToArray() }
            };

            return Json.Serialize(progressData);
        }

        private Dictionary<string, object> FromJson(string json)
        {
            return Json.Deserialize(json) as Dictionary<string, object>;
        }
    }
}
