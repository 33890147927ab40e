/*
 * Scrolls the RawImage texture horizontally each frame to animate a wait bar. With _moveSpeed 0.5,
 * the UV offset advances half the texture width per second regardless of frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UILoadProgress : MonoBehaviour
    {
        [SerializeField] private RawImage _waitBar;
        [SerializeField] private float _moveSpeed;

        private void Update()
        {
            _waitBar.uvRect = new Rect(
                _waitBar.uvRect.x + _moveSpeed*Time.deltaTime,
                _waitBar.uvRect.y,
                _waitBar.uvRect.width,
                _waitBar.uvRect.height
            );
        }
    }
}
