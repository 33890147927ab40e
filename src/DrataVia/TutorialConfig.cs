/*
 * Looks up tutorial steps and their owning segments from serialized segments. The first
 * GetDataByStep call that finds the step table empty runs Initialize, which indexes each step, and
 * the segment holding it, by its step enum. Integer steps are cast to TutorialEnums, so a value
 * with no matching member simply finds nothing. GetSegmentByStep never initializes, so it returns
 * null until GetDataByStep has run once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrataVia
{
    public class TutorialConfig : ScriptableObject , ITutorialConfig
    {
        [SerializeField] private List<TutorialSegment> _segments = new List<TutorialSegment>();

        private Dictionary<TutorialEnums, TutorialStepData> _steps = new Dictionary<TutorialEnums, TutorialStepData>();

        private Dictionary<TutorialEnums, TutorialSegment> _segmentsData =
            new Dictionary<TutorialEnums, TutorialSegment>();

        public TutorialStepData GetDataByStep(int step)
        {
            // Every request is logged, including repeats.
            Debug.Log($"STEP {step}");
            // If no segment holds any steps, the table stays empty and Initialize reruns on each
            // call.
            if (_steps.Count == 0)
            {
                Initialize();
            }

            if (_steps.ContainsKey((TutorialEnums) step))
            {
                return _steps[(TutorialEnums) step];
            }

            return null;
        }

        public TutorialSegment GetSegmentByStep(int step)
        {
            if (_segmentsData.ContainsKey((TutorialEnums) step))
            {
                return _segmentsData[(TutorialEnums) step];
            }

            return null;
        }

        private void Initialize()
        {
            _segmentsData.Clear();
            _steps.Clear();
            foreach (var segment in _segments)
            {
                segment.Initialize();
                foreach (var s in segment._steps)
                {
                    // Dictionary.Add throws ArgumentException if two steps share a _typeStep, even
                    // across different segments.
                    _steps.Add(s._typeStep, s);
                    _segmentsData.Add(s._typeStep, segment);
                }
            }
        }
    }
}
