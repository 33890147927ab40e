/*
 * One star in a rating row. Init stores the star's index and binds its button so that a click
 * raises Clicked with that index. Set switches between the star's on and off objects.
 */
using DrataVia;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIRateStarItem : BaseUIBehaviour
    {
        /// <summary>
        /// The empty default handler lets Invoke run when nothing has subscribed.
        /// </summary>
        public event Action<int> Clicked = delegate { };
        [SerializeField] private GameObject off;
        [SerializeField] private GameObject on;
        [SerializeField] private Button button;

        private int index = -1;

        public UIRateStarItem Init(int _index)
        {
            index = _index;

            App.UIManager.Bind(button, UIEnums.UIRateStarItem_clicked, () =>
            {
                Clicked.Invoke(index);
            }, null, _index);

            return this;
        }

        public void Set(bool val)
        {
            off.SetActive(!val);
            on.SetActive(val);
        }
    }
}
