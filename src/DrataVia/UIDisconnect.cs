/*
 * Pulses an image's alpha along an animation curve, looping the curve while the component is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIDisconnect : BaseUI
    {
        [SerializeField]
        private Image _image;

        [SerializeField]
        private AnimationCurve _curve;
        private float _currTime;

        [SerializeField]
        [Range(0.001f, 10f)]
        private float _timeScale = 1f;

        private Color _color = Color.white;

        private void OnEnable()
        {
            ResetTime();
        }

        private void ResetTime()
        {
            _currTime = Time.time;
        }

        private void Update()
        {
            // ev runs from 0 to 1 over _timeScale seconds. With _timeScale 2, one second in gives
            // 0.5.
            var ev = (Time.time - _currTime) / _timeScale;

            _color.a = _curve.Evaluate(ev);
            _image.color = _color;

            // Once ev passes 1 the start time resets, so the curve starts again from its
            // beginning.
            if (ev > 1)
            {
                ResetTime();
            }
        }
    }

}
