/*
 * Shows a shipyard ship's base stats and price, and handles buying it. UpDateShipYardStatsFunc
 * runs whenever UIExtensions.SendIdOfShip fires. It records the id, fills the fields from a fresh
 * UIShipInfo, chooses which of the buy, VIP-buy and not-available buttons appear, and formats the
 * price by currency type. Unlike UIShipStats, values are shown unrounded and without skin bonuses.
 * Silver purchases go through Backend.BuyShip and "real" prices through App.Purchaser, while the
 * VIP button opens the bank's chest view. If the shown ship is owned, the view switches to the
 * harbor.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Common.Models.Results;

namespace DrataVia
{
    public class UIShipStatsShipView : BaseUI
    {
        [Header("Text Fields")]
        public Text nameOfShip;
        public Text numberOfMainGuns;
        public Text numberOfSupportGuns;
        public Text hullStrength;
        public Text dmg;
        public Text speed;
        public Text handWheel;

        [Space(10f)]
        public Text shipPrice;

        [Space(2f)]
        [Header("Buttons")]
        public Tapper buyButton;
        public Image MoneyIcon;
        public Tapper notAvailableButton;
        public Tapper buyVipButton;
        public Image ChestIcon;
        public Sprite SilverChestSprite;
        public Sprite GoldChestSprite;
        public Sprite VipChestSprite;
        public UIStartCounter data;
        [Header("PopUps")]
        [SerializeField] private GameObject noMoneyPopUp;
        [SerializeField] private GameObject successBuy;

        private int shipID;
        

        /// <summary>
        /// Index into App.Purchaser.Ships of the last premium purchase started.
        /// </summary>
        private int premiumBuyID;
        private UIShipInfo shipinfo;

        public void UpDateShipYardStatsFunc(int id)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null. So a
            // SendIdOfShip broadcast that reaches a destroyed view returns here instead of
            // touching its fields.
            if (this == null)
            {
                return;
            }

            // shipID must be set before UpdateVizualElements runs, because VipBuyButtonActive
            // reads this field rather than the id argument.
            shipID = id;
            shipinfo = new UIShipInfo();
            shipinfo.SetShipForUI(id);

            nameOfShip.text = shipinfo.nameOfShip;
            numberOfMainGuns.text = shipinfo.countOfCannons.ToString();
            numberOfSupportGuns.text = shipinfo.numberOfSupportGuns.ToString();
            hullStrength.text = shipinfo.hullStrenght.ToString();
            dmg.text = shipinfo.dmgSummary.ToString();
            speed.text = shipinfo.maxSpeed.ToString();
            handWheel.text = shipinfo.handWheel.ToString();
            UpdateVizualElements(id);

            // This covers price types other than silver, gold and real. Those leave the icon and
            // the label width as they were.
            shipPrice.text = shipinfo.shipPrice.ToString();

            if (shipinfo.shipPriceType == "silver" || shipinfo.shipPriceType == "gold")
            {
                shipPrice.text = shipinfo.shipPrice.ToString();
                MoneyIcon.gameObject.SetActive(true);

                // Numeric prices get a label 57 units wide. "real" prices, shown from the premium
                // price string, get 95.
                var rectTc = shipPrice.gameObject.GetComponent<Transform>() as RectTransform;

                if (rectTc.sizeDelta.x != 57)
                {
                    rectTc.sizeDelta = new Vector2(57, rectTc.sizeDelta.y);
                }
            }
            else if (shipinfo.shipPriceType == "real")
            {
                shipPrice.text = shipinfo.shipPremiumPrice;
                MoneyIcon.gameObject.SetActive(false);
                var rectTc = shipPrice.gameObject.GetComponent<Transform>() as RectTransform;
                rectTc.sizeDelta = new Vector2(95, rectTc.sizeDelta.y);
            }


            // Viewing an owned ship does not stay here: the ship becomes current and the harbor
            // opens. SuccessPremiumBuy calls back into this method, so this step also runs after a
            // purchase if the ship then counts as owned.
            if (shipinfo.PlayerHaveThisShip(id))
            {
                UIExtensions.ChangeCurrentShip(id);
                App.UI.ShowHarbor();
            }
        }

        private void UpdateVizualElements(int id)
        {
            // Owned ships hide all three buttons. Locked ones show only the not-available button.
            // Unlocked ones show either buy or VIP-buy.
            if (shipinfo.playerOwnThisShip)
            {
                buyButton.gameObject.SetActive(false);
                buyVipButton.gameObject.SetActive(false);
                notAvailableButton.gameObject.SetActive(false);
                return;
            }

            if (!shipinfo.unLockedShip)
            {
                notAvailableButton.gameObject.SetActive(true);
                buyButton.gameObject.SetActive(false);
                buyVipButton.gameObject.SetActive(false);
            }
            else
            {
                notAvailableButton.gameObject.SetActive(false);
                buyButton.gameObject.SetActive(true);
                VipBuyButtonActive();
            }
        }

        void VipBuyButtonActive()
        {
            // Membership in VipShips decides which purchase button shows. Each VIP id needs a
            // chest sprite below: 16, 17 and 18 are mapped, and any other id in VipShips throws.
            var isVipShip = data.VipShips.Contains(shipID);
            
            buyVipButton.gameObject.SetActive(isVipShip);
            buyButton.gameObject.SetActive(!isVipShip);

            if (isVipShip)
            {
                switch (shipID)
                {
                    case 16:
                        ChestIcon.sprite = VipChestSprite;
                        break;
                    case 17:
                        ChestIcon.sprite = SilverChestSprite;

                        break;
                    case 18:
                        ChestIcon.sprite = GoldChestSprite;

                        break;
                    default:
                        throw new Exception($"Unknown Ship \"{shipID}\" For VipBuyButtonActive");

                }

            }

        }

        private void BuyShipFunc()
        {
            Debug.Log("HERE >>>>>");
            var price = shipinfo.shipPriceType;
            // The Canvas is looked up before the price check. So the view needs a Canvas ancestor
            // even when the purchase stops at the no-money dialog.
            var canvasTransform = this.GetComponentInParent<Canvas>().transform;

            if (price == "silver")
            {
                // Too little silver shows a dialog whose link opens the bank on the silver tab.
                if (App.Backend.PlayerData.Player.Money.Silver < shipinfo.shipPrice)
                {
                    App.UI.DialogWindow.ShowMessageLink(Boot.Localization.Get("popup_nomoney_description"), Boot.Localization.Get("popup_nomoney_ref"), 
                        ()=>App.UI.ShowBank("silver"));
                }
                else
                {
               
                    // After the purchase, the BuyShip event is raised and the success popup is
                    // spawned under the canvas and initialized with this ship. The id is then
                    // handed to EventSendIDofCurrentShip, and the transaction result is only
                    // logged.
                    ITransactionResult buyVariable = Backend.BuyShip(shipID);
                    App.EventsManager.Raise(EventLogic.BuyShip, new EventArgsGeneric<object[]>(new object[] { shipID }));
                    UIExtensions.InstanceForUI(successBuy, canvasTransform).GetComponent<UIPopUpBuyShipSuccess>().Init(shipID);
                    UIExtensions.EventSendIDofCurrentShip(shipID);
                    Debug.Log("########### BUY SHIP RESULT :  " + buyVariable);
                }
            }

            if (price == "gold")
            {
                // For gold, the balance is checked here, and the no-money dialog linking to the
                // gold tab appears when it is short.
                if (App.Backend.PlayerData.Player.Money.Gold < shipinfo.shipPrice)
                    App.UI.DialogWindow.ShowMessageLink(Boot.Localization.Get("popup_nomoney_description"), Boot.Localization.Get("popup_nomoney_ref"),
                        () => App.UI.ShowBank("gold"));
            }

            if (price == "real")
            {
                BuyPremium();
            }

        }

        /// <summary>
        /// Callback for a completed store purchase. It shows the success popup without calling Init
        /// on it, refreshes this view, then raises BuyShipPremium.
        /// </summary>
        private void SuccessPremiumBuy()
        {
            var canvasTransform = this.GetComponentInParent<Canvas>().transform;
            UIExtensions.InstanceForUI(successBuy, canvasTransform);

            UpDateShipYardStatsFunc(shipID);
            App.EventsManager.Raise(EventLogic.BuyShipPremium, new EventArgsGeneric<object[]>(new object[] { shipID }));
        }

        private void BuyPremium()
        {
            if (shipinfo.shipPriceType == "real")
            {
                // Linear search for the store product whose ship id matches. Only the first match
                // is bought, and with no match nothing happens. The failure callback passed to Buy
                // is null.
                for (int i = 0; i < App.Purchaser.Ships.Count; i++)
                {
                    if (shipinfo.shipID == App.Purchaser.Ships[i].GetShipId())
                    {
                        premiumBuyID = i;
                        App.Purchaser.Buy(App.Purchaser.Ships[premiumBuyID], SuccessPremiumBuy, null);
                        break;
                    }
                }
            }
        }



        private void BuyVipFunc()
        {
            // The bank opens on its chest tab before the switch, so an unknown id throws after the
            // bank is already shown. Ids 16, 17 and 18 select the vip, silver and gold chests,
            // matching the icons in VipBuyButtonActive.
            App.UI.ShowBank("chest");
            switch (shipID)
            {
                case 16:
                    {
                        App.UI.ChestView.Init(ChestsType.vip, false);
                        UIExtensions.ShowVipChestForBuyEventCall();
                        break;
                    }
                case 17:
                    {
                        App.UI.ChestView.Init(ChestsType.silver, false);
                        UIExtensions.ShowSilverChestForBuyEventCall();
                        break;
                    }
                case 18:
                    {
                        App.UI.ChestView.Init(ChestsType.gold, false);
                        UIExtensions.ShowGoldChestForBuyEventCall();
                        break;
                    }

                default:
                    throw new Exception($"Unknown Ship \"{shipID}\" For BuyVipFunc");
            }
        }

        protected override void OnSpawn()
        {
            App.UIManager.Bind(buyButton, UIEnums.UIShipStatsShipView_buyButton, BuyShipFunc);
            App.UIManager.Bind(buyVipButton, UIEnums.UIShipStatsShipView_buyVipButton, BuyVipFunc);
            // Each SendIdOfShip broadcast refreshes this view with the id it carries.
            UIExtensions.SendIdOfShip += UpDateShipYardStatsFunc;
        }
    }
}
