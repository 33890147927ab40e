/*
 * Star rating screen. On spawn it finds the star items under stars, numbers them in hierarchy
 * order, and maps a click on index i to a rating of i + 1. Send hides the screen, logs the rating
 * and reports it; back only hides the screen. The rating starts at 0.
 */
using DrataVia;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIRateStars : BaseUI
    {
        [SerializeField] private Transform stars;
        [SerializeField] private Button goBack;
        [SerializeField] private Button send;

        private int rate;
        private List<UIRateStarItem> items = new List<UIRateStarItem>();

        protected override void OnSpawn()
        {
            App.UIManager.Bind(goBack, UIEnums.UIRateStars_goBack, Hide);
            App.UIManager.Bind(send, UIEnums.UIRateStars_send, OnSend);

            stars.GetComponentsInChildren(items);

            for (int i = 0; i < items.Count; i++)
            {
                items[i].Init(i).Clicked += index =>
                {
                    SetRate(index + 1);
                };
            }

            // Only spawn resets the rating, so a chosen rating stays selected when the screen is
            // shown again.
            SetRate(0);
        }

        private void SetRate(int val)
        {
            rate = val;

            for (int i = 0; i < items.Count; i++)
            {
                // Lights every star up to the rating; a rate of 3 lights indexes 0, 1 and 2, and a
                // rate of 0 lights none.
                items[i].Set(i <= rate - 1);
            }
        }

        private void OnSend()
        {
            Hide();
            Debug.LogFormat("UIRateStars: Sending {0}", rate);
            App.Analytics.SendStarsRating(rate);
        }
    }
}
