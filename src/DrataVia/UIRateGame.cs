/*
 * Rating prompt with two buttons, both bound once on spawn and both hiding the prompt. The
 * one-to-four-stars button opens the star picking screen. The five-stars button reports the click
 * to analytics and opens the store page.
 */
using DrataVia;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIRateGame : BaseUI
    {
        [SerializeField] private Button stars14;
        [SerializeField] private Button stars5;

        protected override void OnSpawn()
        {
            App.UIManager.Bind(stars14, UIEnums.UIRateGame_Stars14, () =>
            {
                Hide();
                App.UI.ShowRateStars();
            }); 
            
            App.UIManager.Bind(stars5, UIEnums.UIRateGame_Stars5, () =>
            {
                Hide();
                App.Analytics.SendStarsClicked5();
                App.OpenStoreAppPage();
            });
        }
    }
}
