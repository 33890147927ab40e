/*
 * Represents one pickable ammo type in the pop-up. It holds the slot's Type, whether it can be
 * picked, its count and whether it is the chosen one, and it forwards button clicks as
 * OnSlotClicked with itself as the argument. The owning panel sets this state with
 * SetParamsPreShow before a show, then drives visibility through SetActiveImagesAlpha.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Warship.Runtime.Entity.Plain;


namespace DrataVia
{
    public class UIAmmoTypeSlot : MonoBehaviour
    {
        [SerializeField]
        private Button _button;

        [SerializeField]
        private Image _outlineImage;
        [SerializeField]
        private Image _ammoImage;
        [SerializeField]
        private Text _countText;
        /// <summary>
        /// Public field, so Unity serialises it; the panel compares it with its current type to
        /// decide whether a click changes anything.
        /// </summary>
        public CannonballType Type;

        public event Action<UIAmmoTypeSlot> OnSlotClicked = a => { };

        public bool Available { get; private set; }
        public int Count { get; private set; }
        public bool Chosen { get; private set; }

        public void Init()
        {
            _button.onClick.AddListener(OnClicked);
        }

        public void Deinit()
        {
            _button.onClick.RemoveListener(OnClicked);
        }

        /// <summary>
        /// Only toggles the outline object; its alpha stays at whatever it last had.
        /// </summary>
        public void SetChosen(bool chosen)
        {
            Chosen = chosen;
            _outlineImage.gameObject.SetActive(chosen);
        }
        /// <summary>
        /// Count is left unchanged when the slot has no count text.
        /// </summary>
        public void SetCount(int count)
        {
            if (_countText == null)
            {
                return;
            }

            _countText.text = count.ToString();
            Count = count;
        }

        /// <summary>
        /// Unavailable slots are drawn at half brightness; the current alpha is kept, so a visible
        /// slot doesn't flash.
        /// </summary>
        public void SetAvailable(bool available)
        {
            Available = available;
            float brightness = Available ? 1.0f : 0.5f;

            _ammoImage.color = new Color(brightness, brightness, brightness, _ammoImage.color.a);
        }

        /// <summary>
        /// Resets the slot for a fade-in: the ammo image, the outline and the count text all get
        /// alpha 0, and SetActiveImagesAlpha raises them later. A negative count (the panel passes
        /// -1) hides the number entirely.
        /// </summary>
        public void SetParamsPreShow(bool chosen, bool available, int count = -1)
        {
            Available = available;
            Count = count;
            Chosen = chosen;

            if (_countText != null)
            {
                if (count < 0)
                {
                    _countText.gameObject.SetActive(false);
                }
                
                else
                {
                    _countText.gameObject.SetActive(true);
                    _countText.text = count.ToString();
                    _countText.color = new Color(_countText.color.r, _countText.color.g, _countText.color.b, 0.0f);
                }
            }

            float brightness = Available ? 1.0f : 0.5f;
            _ammoImage.color = new Color(brightness, brightness, brightness, 0.0f);
            if (chosen)
            {
                _outlineImage.gameObject.SetActive(true);
                _outlineImage.color = new Color(brightness, brightness, brightness, 0.0f);
            }
            else
            {
                _outlineImage.gameObject.SetActive(false);
            }
        }

        private void OnClicked()
        {
            OnSlotClicked(this);
        }

        public void SetInteractible(bool val)
        {
            _button.interactable = val;
        }

        /// <summary>
        /// The outline follows only on the chosen slot, and the number only when a count was given,
        /// matching what SetParamsPreShow made visible.
        /// </summary>
        public void SetActiveImagesAlpha(float a)
        {
            _ammoImage.color = new Color(_ammoImage.color.r, _ammoImage.color.g, _ammoImage.color.b, a);
            if (Chosen)
            {
                _outlineImage.color = new Color(_outlineImage.color.r, _outlineImage.color.g, _outlineImage.color.b, a);
            }
            if (Count > -1 && _countText != null)
            {
                _countText.color = new Color(_countText.color.r, _countText.color.g, _countText.color.b, a);
            }
        }
    }
}
