/*
 * Window for the time-limited offer. OnShow refuses to open without an available offer, then fills
 * a reward list, the offer image, the old and current prices and the stats of the ship included in
 * the offer. A one-second tick refreshes the remaining time and hides the window once the offer is
 * gone; OnHide drops the tick and destroys the reward items. Buying goes through the purchaser,
 * and on success each money reward is reported to analytics before the window closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Warship.Models;
using Warship.Models.Data.Ship;
using Warship.Models.Rewards;

namespace DrataVia
{
    public class UIOffer : BaseUI
    {
        [Header("Text Fields")] public Text OfferTxt;

        public Text PriceTxt, OldPriceTxt;

        [Header("Offers Items")] public GameObject StartKitItem;

        public Transform ScrollItems;

        [Header("Buttons")] public Tapper BuyButton;

        public Button BackButton, CloseButton;

        [Header("Ship Info")] public Text ShipName,
            ShipRank,
            MainWeaponText,
            SupportWeaponText,
            StrenghtText,
            DamageText,
            SpeedText,
            HandlingText;

        public Image offerImage;

        public List<Sprite> listImages;
        private WarshipData _offerShipData;
        private Localization _localization;
        private string _descriptionLoc;
        private List<GameObject> _offerItems;
        /// <summary>
        /// Set by UpdateOffer and read by OnSuccesfulPurchase, so the purchase handler depends on
        /// OnShow having run first.
        /// </summary>
        private ProductData offer;

        /// <summary>
        /// Sprites from listImages keyed by asset name and filled in OnSpawn; two sprites with the
        /// same name would make Dictionary.Add throw.
        /// </summary>
        public Dictionary<string, Sprite> mapImages = new Dictionary<string, Sprite>();

        protected override void OnSpawn()
        {
            foreach (var sprite in listImages)
            {
                mapImages.Add(sprite.name, sprite);
            }

            _localization = Boot.Localization;
            _localization.OnChanged += UpdateLocalization;
            UpdateLocalization();

            App.UIManager.Bind(BackButton, UIEnums.UIOffer_BackButton, App.UI.HideOffer);
            App.UIManager.Bind(CloseButton, UIEnums.UIOffer_CloseButton, App.UI.HideOffer);

            App.UIManager.Bind(BuyButton, UIEnums.UIOffer_OnBuy, OnBuy);
            _offerItems = new List<GameObject>();
        }

        private void OnBuy()
        {
            App.Purchaser.Buy(BackendEx.GetOffer(), OnSuccesfulPurchase);
        }

        private void OnSuccesfulPurchase()
        {
            FacebookSDK.Purchased(offer);

            var rewards = (offer.GetReward() as Common.Models.Reward.AndReward)?.Rewards;
            int count = rewards.Count;
            for (var i = 0; i < count; i++)
            {
                if (rewards[i].Type == "money")
                {
                    Common.Models.Reward.MoneyReward temp = (Common.Models.Reward.MoneyReward) rewards[i];
                    // The money reward is reported as a MoneyPrice with its value negated.
                    Common.Models.Price.MoneyPrice item = new Common.Models.Price.MoneyPrice {Kind = temp.Kind, Value = -temp.Value, Type = temp.Type};
                    string source = $"inapp/{offer.id}";
                    string trigger = "inapp";
                    AnalyticsData.ChangeMoney(source, trigger, item, name);
                }
            }
            App.UI.HideOffer();
        }
        
        /// <summary>
        /// Looks up the offer's template name; a missing sprite throws instead of leaving the image
        /// empty.
        /// </summary>
        private Sprite GetOfferImage(string name)
        {
            if (!mapImages.TryGetValue(name, out Sprite image))
            {
                throw new Exception($"Offer Image \"{name}\" Not Found");
            }
            return image;
        }

        private void UpdateLocalization()
        {
            _descriptionLoc = _localization.Get("starter_kit_description_time");
        }

        private void UpdateOffer()
        {
            // Old reward items are destroyed first so repeated opens don't pile up entries.
            ClearItems();
            offer = BackendEx.GetOffer();
            List<Common.Models.Reward.Reward> rewards = (offer.GetReward() as Common.Models.Reward.AndReward)?.Rewards;
            int count = rewards.Count;
            
            offerImage.sprite = GetOfferImage(offer.GetTemplate());
            
            // Money and consumable rewards each get a list entry with their icon and amount; a
            // ship reward only selects the ship whose stats fill the panel below.
            for (int i = 0; i < count; i++)
            {
                if (rewards[i].Type == "money")
                {
                    var moneyType = ((Common.Models.Reward.MoneyReward) (rewards[i])).Kind;
                    var moneyValue = ((Common.Models.Reward.MoneyReward) (rewards[i])).Value;
                    var offerMoney = Instantiate(StartKitItem, ScrollItems);
                    _offerItems.Add(offerMoney);
                    var newMoney = offerMoney.GetComponent<StarterKitUnit>();
                    newMoney.Init(App.ViewData.GetNamedIcon(moneyType), moneyValue);
                }

                if (rewards[i].Type == "consumable")
                {
                    var consumableType = ((ConsumableReward) (rewards[i])).Kind;
                    var consumableValue = ((ConsumableReward) (rewards[i])).Value;
                    var offerConsumable = Instantiate(StartKitItem, ScrollItems);
                    _offerItems.Add(offerConsumable);
                    var newMoney = offerConsumable.GetComponent<StarterKitUnit>();
                    newMoney.Init(App.ViewData.GetNamedIcon(consumableType), consumableValue);
                }

                if (rewards[i].Type == "ship")
                {
                    _offerShipData = App.Backend.Ships[((ShipBuyReward)rewards[i]).Model];
                }
            }

            // The old price is the localized price truncated to int and passed through
            // CalculateBonus with the offer's bonus; the current price uses the store's localized
            // string.
            OldPriceTxt.text = ((int) offer.localizedPrice).CalculateBonus(offer.GetBonus()).ToString();
            PriceTxt.text = offer.localizedPriceString;

            ShipName.text = _offerShipData.Name;
            ShipRank.text = Utils.GetRankText(_offerShipData.Rank);
            // Main weapons are the cannon total over all four firing sectors.
            MainWeaponText.text = (_offerShipData.FiringSectors.Back.CannonCount +
                                   _offerShipData.FiringSectors.Front.CannonCount +
                                   _offerShipData.FiringSectors.Left.CannonCount +
                                   _offerShipData.FiringSectors.Right.CannonCount).ToString();
            SupportWeaponText.text = _offerShipData.Support.Count.ToString();
            StrenghtText.text = (_offerShipData.Hull.Levels[0].Health).ToString();
            // Damage uses the left sector only: with 6 cannons, first-level damage 20 and reload
            // 4, it is round(6 * 20 * 10 / 6) = 200.
            DamageText.text =
                Mathf.Round(_offerShipData.FiringSectors.Left.CannonCount *
                            (float) _offerShipData.Main.Ft36.Damage[0].Value *
                            10f / ((float) _offerShipData.Main.Ft36.Reload[0].Value + 2f)).ToString();
            SpeedText.text = _offerShipData.Sail[0].MaxSpeed.ToString();
            // Turn time is divided by 1000 and rounded to one decimal, so 12345 shows as 12.3.
            HandlingText.text = Math.Round(_offerShipData.Handweel[0].TurnTime / 1000f, 1).ToString();
            UpdateTime();
        }

        private void UpdateTime()
        {
            // Runs every second; once the offer expires, the window closes itself rather than
            // showing a stale timer.
            if (!BackendEx.IsOfferAvailable())
            {
                Hide();
                return;
            }

            var timeLeft = BackendEx.GetOffer().GetTimeLeft();
            // Remaining time is zero-padded as HH:MM:SS and inserted into the localized
            // description.
            OfferTxt.text = string.Format(_descriptionLoc,
                $"{timeLeft.Hours:D2}:{timeLeft.Minutes:D2}:{timeLeft.Seconds:D2}"
            );
        }

        protected override void OnShow()
        {
            // Opening with no offer is treated as a programming error.
            if (!BackendEx.IsOfferAvailable()) throw new Exception("Showing UIOffer Without Offer");
            UpdateOffer();
            Boot.OnSecondTick += OnSecondTick;
        }

        private void OnSecondTick(int second)
        {
            UpdateTime();
        }

        protected override void OnHide()
        {
            Boot.OnSecondTick -= OnSecondTick;
            ClearItems();
        }

        private void ClearItems()
        {
            // Each spawned item is destroyed, then the list is emptied so the next fill starts
            // from nothing.
            _offerItems.ForEach(Destroy);
            _offerItems.Clear();
        }
    }
}
