/*
 * Purchase popup that treats the purchaser's first two corsair products as the 7-day and 21-day
 * patents. Start loads the localized strings, binds the buttons through the UI manager and fills
 * the period, price, gold offer and bonus labels. A buy button stores the chosen product, hands it
 * to the purchaser with a success callback and closes the popup at once. BuySuccess later reports
 * the product's day count to analytics.
 */
namespace DrataVia
{
    using UnityEngine;
    using UnityEngine.UI;
    using Common;
    using Common.Models.Reward;

    public class CorsairBuyPopUp : MonoBehaviour
    {
        [Header("PanelToDestroy")]
        public GameObject thisPanel;

        [Header("Buttons")]
        public Tapper _7DaysBuy;
        public Tapper _21DaysBuy;
        public Text _7DaysBuyTxt;
        public Text _21DaysBuyTxt;

        [Header("Offer Text")]
        public Text _7DaysPeriod;
        public Text _21DaysPeriod;
        public Text _7DaysOffer;
        public Text _21DaysOffer;
        public Text firstPriceBonus;
        public Text secondPriceBonus;

        [Header("BackButton")]
        public Button backButton;
        public Button closeButton;

        private Localization _localization;
        private string daysLoc;
        private string descriptionLoc;
        private string headerLoc;
        /// <summary>
        /// Set just before each purchase so that BuySuccess, which runs later, can read the bought
        /// product's counter.
        /// </summary>
        private ProductData productData;

        private void Start()
        {
            _localization = Boot.Localization;
            _localization.OnChanged += UpdateLocalization;
            UpdateLocalization();
            App.UIManager.Bind(_7DaysBuy, UIEnums.CorsairBuyPopUp_7DaysBuy, Buy7Days);
            App.UIManager.Bind(_21DaysBuy, UIEnums.CorsairBuyPopUp_Buy21Days, Buy21Days);
            App.UIManager.Bind(backButton, UIEnums.CorsairBuyPopUp_CleanPopUp, CleanPopUp);
            // The close button shares the back button's key, told apart by the trailing 1;
            // CleanPopUp passes the same 1 again when it unbinds.
            App.UIManager.Bind(closeButton, UIEnums.CorsairBuyPopUp_CleanPopUp, CleanPopUp, null, 1);

            UpdateTxt();
        }

        private void UpdateLocalization()
        {
            daysLoc = _localization.Get("popup_patent_time");
            descriptionLoc = _localization.Get("popup_patent_item_description");
        }

        private void CleanPopUp()
        {
            // Destroys the panel and then removes every binding made in Start, including the
            // second CleanPopUp binding at index 1.
            Destroy(thisPanel);
            App.UIManager.UnBind(UIEnums.CorsairBuyPopUp_7DaysBuy);
            App.UIManager.UnBind(UIEnums.CorsairBuyPopUp_Buy21Days);
            App.UIManager.UnBind(UIEnums.CorsairBuyPopUp_CleanPopUp);
            App.UIManager.UnBind(UIEnums.CorsairBuyPopUp_CleanPopUp, 1);
        }

        private void Buy7Days()
        {
            productData = App.Purchaser.Corsairs[0];
            App.Purchaser.Buy(productData, BuySuccess);
            // The popup closes right after the purchase starts, so nothing here waits for the
            // outcome; only BuySuccess reacts to it.
            CleanPopUp();
        }

        private void Buy21Days()
        {
            productData = App.Purchaser.Corsairs[1];
            App.Purchaser.Buy(productData, BuySuccess);
            CleanPopUp();
        }

        private void BuySuccess()
        {
            var patentDays = productData.GetCounter();
            AnalyticsData.CorsairPatentAdd(patentDays);
        }

        private void UpdateTxt()
        {
            // Index 0 is shown as the 7-day offer and index 1 as the 21-day offer, matching
            // Buy7Days and Buy21Days.
            _7DaysPeriod.text = $"{App.Purchaser.Corsairs[0].GetCounter()} {daysLoc}";
            _21DaysPeriod.text = $"{App.Purchaser.Corsairs[1].GetCounter()} {daysLoc}";

            _7DaysBuyTxt.text = App.Purchaser.Corsairs[0].localizedPriceString;
            _21DaysBuyTxt.text = App.Purchaser.Corsairs[1].localizedPriceString;

            // The gold shown is the Value of the backend award's reward, cast to MoneyReward.
            _7DaysOffer.text = $"{(App.Backend.Awards.Corsair7.Reward as MoneyReward).Value} {descriptionLoc}";
            _21DaysOffer.text = $"{(App.Backend.Awards.Corsair21.Reward as MoneyReward).Value} {descriptionLoc}";

            // The price is truncated to int before CalculateBonus, so 4.99 becomes 4.
            firstPriceBonus.text = ((int)App.Purchaser.Corsairs[0].localizedPrice).CalculateBonus(App.Purchaser.Corsairs[0].GetBonus()) + "";
            secondPriceBonus.text = ((int)App.Purchaser.Corsairs[1].localizedPrice).CalculateBonus(App.Purchaser.Corsairs[1].GetBonus()) + "";
        }

        private void OnDestroy()
        {
            _7DaysBuy.onClick.RemoveAllListeners();
            _21DaysBuy.onClick.RemoveAllListeners();
            backButton.onClick.RemoveAllListeners();
            // The check is needed because the object can be destroyed before Start has run, and
            // then _localization is still null.
            if (_localization != null)
                _localization.OnChanged -= UpdateLocalization;
        }
    }
}
