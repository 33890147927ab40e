/*
 * Adds a description text to the chest content entry. Init sets the icon and width through the
 * base and then the text, and despawn clears the sprite and the text. The Description setter is
 * empty, so it is effectively read-only.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIChestContentPreviewPrfb : UIChestContentPrfb
    {
        [SerializeField]
        private Text _description;

        public string Description
        {
            get
            {
                return _description.text;
            }
            private set { }
        }

        protected override void OnDespawn()
        {
            base.OnDespawn();
            _description.text = string.Empty;
        }

        public void Init(Sprite icon, string description, float width)
        {
            base.Init(icon, width);

            _description.text = description;
        }
    }
}
