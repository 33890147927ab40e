/*
 * Pulses an Image's alpha along an animation curve while keeping the colour it had when it was
 * enabled. One cycle lasts _timeScale seconds and restarts once that time has passed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIBlink : MonoBehaviour
    {
        [SerializeField]
        private Image _image;

        [SerializeField]
        [Range(0.001f, 10f)]
        private float _timeScale = 1f;

        [SerializeField]
        private AnimationCurve _curve;

        private float _currTime;
        private Color _color = Color.white;

        private void OnEnable()
        {
            _color = _image.color;
            ResetTime();
        }

        private void ResetTime()
        {
            _currTime = Time.time;
        }

        private void Update()
        {
            // Normalised cycle time: with _timeScale 2, one second elapsed gives 0.5; the Range
            // attribute keeps the divisor above zero.
            var lerp = (Time.time - _currTime) / _timeScale;

            _color.a = _curve.Evaluate(lerp);
            _image.color = _color;

            // The reset happens only after lerp exceeds 1, so the curve is evaluated slightly past
            // its end for one frame per cycle.
            if (lerp > 1f)
            {
                ResetTime();
            }
        }
    }
}
