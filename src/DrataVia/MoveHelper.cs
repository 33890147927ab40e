/*
 * Drives a speed slider and a row of level indicators. Each slider move is reported to the
 * app-wide Speed event as the change from the previous value. InitializeSpeed sets the slider
 * without reporting, because it removes the listeners while it sets the value. OnEnable and
 * OnDisable return the slider and the last value to 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class MoveHelper : MonoBehaviour
    {
        [SerializeField] private Slider _slider;
        [SerializeField] private Transform[] _speedVisual;

        private float _last;


        public void Activate()
        {
            _slider.interactable = true;
        }
        public void DeActivate()
        {
            _slider.interactable = false;
        }

        public void InitializeSpeed(float val)
        {
            _last = val;
            // Without removing the listeners first, setting the value would raise a Speed delta
            // and count the same speed twice.
            _slider.onValueChanged.RemoveAllListeners();
            _slider.value = val;
            _slider.onValueChanged.AddListener(OnValueChanged);
            UpdateVisual((int)_last);
        }
        
        private void OnEnable()
        {
            _slider.value = 0;
            _last = 0;
            _slider.onValueChanged.AddListener(OnValueChanged);
            UpdateVisual((int)_last);
        }

        private void OnDisable()
        {
            _slider.onValueChanged.RemoveAllListeners();
            _slider.value = 0;
            _last = 0;
        }

        private void OnValueChanged(float val)
        {
            if (_last != val)
            {
                // Deltas are sent, not absolute values: moving from 1 to 3 raises +2, which
                // BattleInputCommon adds to its stored level.
                float deltaVal = val - _last;

                UpdateVisual((int) val);

                App.EventsManager.Raise(EventLogic.Speed,
                    new EventArgsGeneric<object[]>(new object[] {deltaVal}));
            }

            _last = val;
        }

        private void UpdateVisual(int speedIndex)
        {
            for (int i = 0; i < _speedVisual.Length; i++)
            {
                // Only the indicator at the truncated slider value is shown; an index past the
                // array hides all of them.
                _speedVisual[i].gameObject.SetActive(i == speedIndex);
            }
        }
    }
}
