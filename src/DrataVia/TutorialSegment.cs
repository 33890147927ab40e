/*
 * A serializable group of tutorial steps with a description and a reset-on-disconnect flag.
 * Initialize copies the first step's type into _startStep, which TutorialHandler.Revert restarts
 * from.
 */
using System.Collections.Generic;

using UnityEngine;

namespace DrataVia
{
    [System.Serializable]
    public class TutorialSegment
    {
        public string description;
        [Header("сброс прогресса в случае дисконнекта")]
        public bool _resetIfDisconnect;

        [HideInInspector]
        public TutorialEnums _startStep;

        public List<TutorialStepData> _steps = new List<TutorialStepData>();

        public void Initialize()
        {
            _startStep = _steps[0]._typeStep;
        }
    }
}
