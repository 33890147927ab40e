/*
 * Lets a button sit inside a ScrollRect by stopping and disabling the scroll while a pointer is
 * held on it, then re-enabling scrolling on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ExitGames.UtilityScripts
{
    public class ButtonInsideScrollList : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private ScrollRect scrollRect;

        private void Start()
        {
            // Looked up once; with no ScrollRect above it, both handlers do nothing.
            this.scrollRect = this.GetComponentInParent<ScrollRect>();
        }

        void IPointerDownHandler.OnPointerDown (PointerEventData eventData) {
            if (this.scrollRect != null) {
                this.scrollRect.StopMovement();
                this.scrollRect.enabled = false;
            }
        }

        void IPointerUpHandler.OnPointerUp (PointerEventData eventData) {
            if (this.scrollRect != null && this.scrollRect.enabled == false) {
                this.scrollRect.enabled = true;
            }
        }
    }
}
