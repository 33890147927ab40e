/*
 * Pooled chest content entry that shows an icon at a given width. Awake caches the RectTransform
 * that Init resizes, so Init must run after Awake, and despawn clears the sprite before reuse.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIChestContentPrfb : BaseObj
    {
        [SerializeField]
        protected Image _icon;
        protected RectTransform _rt;

        public Vector2 SizeDelta
        {
            get
            {
                return _rt.sizeDelta;
            }
            // The setter is empty, so assigning SizeDelta has no effect; the same holds for Icon.
            private set { }
        }

        public Sprite Icon
        {
            get
            {
                return _icon.sprite;
            }
            private set { }
        }

        private void Awake()
        {
            _rt = GetComponent<RectTransform>();
        }

        protected override void OnDespawn()
        {
            _icon.sprite = null;
        }

        public virtual void Init(Sprite icon, float width)
        {
            _icon.sprite = icon;

            // Only the width changes; the current height is kept.
            _rt.sizeDelta = new Vector2(width, _rt.sizeDelta.y);
        }
    }
}
