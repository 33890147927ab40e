/*
 * One value-and-icon slot: Init writes the text and sprite and activates the object, and DeInit
 * empties both and deactivates it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIResourceViewItem : MonoBehaviour
    {
        [SerializeField] private Text    _value;
        [SerializeField] private Image   _icon;

        public void Init(string value, Sprite icon)
        {
            _value.text = value;
            _icon.sprite = icon;
            
            this.gameObject.SetActive(true);
        }

        public void DeInit()
        {
            _value.text = String.Empty;
            _icon.sprite = null;
            
            
            this.gameObject.SetActive(false);
        }
    }
}
