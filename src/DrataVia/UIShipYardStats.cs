/*
 * Shows the stats panel for one shipyard ship and runs its buy, VIP chest, upgrade and preview
 * buttons. The static ShipYardStatsUpdate event is the shared channel: tiles and purchases raise
 * it with a ship id. While shown, the panel answers through UpDateShipYardStatsFunc, which reloads
 * a UIShipInfo and refills text, buttons, premium panel and price. OnSpawn binds the buttons,
 * records the last clicked ship and measures the back panel. Silver and gold purchases go through
 * Backend.BuyShip, while "real" prices go through App.Purchaser with SuccessPremiumBuy as the
 * callback.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIShipYardStats : BaseUI
    {
        #region Public Events
        /// <summary>
        /// Starts as an empty delegate, so raising it with no subscribers does nothing. OnDestroy
        /// sets it to null, which drops every subscriber, including the tiles.
        /// </summary>
        public static event Action<int> ShipYardStatsUpdate = delegate { };
        #endregion

        #region Public Fields
        [Header("Text Fields")]
        public Text nameOfShip;
        public Text numberOfMainGuns;
        public Text numberOfSupportGuns;
        public Text hullStrength;
        public Text dmg;
        public Text speed;
        public Text handWheel;

        [Space(15)]
        public Text shipPrice;
        public Image MoneyIcon;
      
        [Space(15)]
        [SerializeField] private Text _premBonusAmount;
        
        [Header("Buttons")]
        public Tapper buyButton;
        public Tapper previewButton;
        public Tapper notAvailableButton;
        public Tapper upgradeButton;
        public Tapper buyVipButton;
        public Image ChestIcon;
        public Sprite SilverChestSprite;
        public Sprite GoldChestSprite;
        public Sprite VipChestSprite;

        [Header("PopUps")]
        [SerializeField]
        private GameObject noMoneyPopUp;
        [SerializeField]
        private GameObject successBuy;
        #endregion

        #region Private fields

        [SerializeField]
        private RectTransform _backPanel;
        [SerializeField]
        private RectTransform _premPanel;

        /// <summary>
        /// Back panel height measured in OnSpawn. Premium ships add the premium panel's height to
        /// this base rather than to the current height, so switching ships never stacks sizes.
        /// </summary>
        private float _initialBackPanelSize;

        int shipID;
        /// <summary>
        /// Index into App.Purchaser.Ships, chosen by BuyPremium.
        /// </summary>
        int premiumBuyID;

        UIShipInfo shipinfo;

        /// <summary>
        /// Last ship id carried by a ClickShip event; SetLastViewedShip raises it again.
        /// </summary>
        int lastShipID;

        #endregion

        #region Public Fields
        public UIStartCounter data;
        #endregion

        #region SerilizedFields
        [SerializeField]
        private Animator statAnimate;
        #endregion

        #region Behaviour

        /// <summary>
        /// Handler for the stats event. Stores id in shipID, which the buttons then act on, and
        /// refills the panel from a new UIShipInfo.
        /// </summary>
        public void UpDateShipYardStatsFunc(int id)
        {
            shipID = id;
            shipinfo = new UIShipInfo();
            shipinfo.SetShipForUI(id);
            shipinfo.CurrentDmg(id);

            _premBonusAmount.text = $"+{BackendEx.GetPremiumShipSilverPercentBonus(id)}%";

            nameOfShip.text = shipinfo.nameOfShip;
            numberOfMainGuns.text = shipinfo.countOfCannons.ToString();
            numberOfSupportGuns.text = shipinfo.numberOfSupportGuns.ToString();
            hullStrength.text = shipinfo.hullStrenght.ToString();
            dmg.text = shipinfo.dmgSummary.ToString();
            speed.text = shipinfo.maxSpeed.ToString();
            handWheel.text = shipinfo.handWheel.ToString();

            if (shipinfo.premium)
            {
                // With a base height of 300 and a premium panel 80 high, premium ships get 380 and
                // other ships go back to 300.
                _backPanel.sizeDelta = new Vector2(_backPanel.sizeDelta.x, _initialBackPanelSize + _premPanel.rect.height);
                _premPanel.gameObject.SetActive(true);
            }
            else
            {
                _backPanel.sizeDelta = new Vector2(_backPanel.sizeDelta.x, _initialBackPanelSize);
                _premPanel.gameObject.SetActive(false);
            }

            UpdateVizualElements(id);

            // Silver and gold show the numeric price with the currency icon at width 57. "real"
            // shows the premium price string without the icon at width 95. Other types leave the
            // price text and icon as they were.
            if (shipinfo.shipPriceType == "silver" || shipinfo.shipPriceType == "gold")
            {
                shipPrice.text = shipinfo.shipPrice.ToString();
                MoneyIcon.gameObject.SetActive(true);

                RectTransform PriceRT = shipPrice.gameObject.GetComponent<Transform>() as RectTransform;
                //фикс блока цены
                if(PriceRT.sizeDelta.x != 57f)
                {
                    PriceRT.sizeDelta = new Vector2(57f, PriceRT.sizeDelta.y);
                }
            }
            else if (shipinfo.shipPriceType == "real")
            {
                shipPrice.text = shipinfo.shipPremiumPrice;
                MoneyIcon.gameObject.SetActive(false);

                RectTransform PriceRT = shipPrice.gameObject.GetComponent<Transform>() as RectTransform;           
                PriceRT.sizeDelta = new Vector2(95f, PriceRT.sizeDelta.y);
            }
            // A non-negative id triggers the animator's "active" state; a negative id triggers
            // "normal".
            if(id >= 0)
            {
                statAnimate.SetTrigger("active");
            }
            else
            {
                statAnimate.SetTrigger("normal");
            }
        }

        /// <summary>
        /// Owned ships show only the upgrade button. Locked ships the player does not own show only
        /// the not-available button. Unlocked unowned ships show the buy button, plus the VIP
        /// button for VIP ships.
        /// </summary>
        private void UpdateVizualElements(int id)
        {
            if (shipinfo.playerOwnThisShip)
            {
                buyButton.gameObject.SetActive(false);
                buyVipButton.gameObject.SetActive(false);
                notAvailableButton.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(true);
            }
            else
            {
                upgradeButton.gameObject.SetActive(false);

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
        }

        /// <summary>
        /// Picks the last index in App.Purchaser.Ships whose ship id matches. With no match,
        /// premiumBuyID keeps its earlier value, which starts at 0.
        /// </summary>
        void BuyPremium()
        {
            if (shipinfo.shipPriceType == "real")
            {
                for (int i = 0; i < App.Purchaser.Ships.Count; i++)
                {
                    if (shipinfo.shipID == App.Purchaser.Ships[i].GetShipId())
                        premiumBuyID = i;
                }
            }
        }

        /// <summary>
        /// Ship ids 16, 17 and 18 map to the VIP, silver and gold chest sprites; any other id
        /// listed in data.VipShips throws.
        /// </summary>
        private void VipBuyButtonActive()
        {
            bool a = data.VipShips.Contains(shipID);
            buyVipButton.gameObject.SetActive(a);

            if (a)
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

        void UpgradeButtonFunc()
        {
            // The current ship is switched before the workshop opens, so the workshop shows this
            // ship.
            Backend.ChangeCurrentShipID(shipID);
            App.UI.ShowWorkshop();
        }

        /// <summary>
        /// The null check matters after OnDestroy has set the event to null.
        /// </summary>
        public static void OnShipYardStatsUpdateTrigger(int id)
        {
            ShipYardStatsUpdate?.Invoke(id);
        }

        /// <summary>
        /// Opens the bank's chest page, then raises the chest event and initialises the chest view
        /// for the chest matching the ship id. Ids other than 16 to 18 throw after the bank is
        /// already shown.
        /// </summary>
        void BuyVipFunc()
        {
            App.UI.ShowBank("chest");

            switch (shipID)
            {
                case 16:
                    UIExtensions.ShowVipChestForBuyEventCall();
                    App.UI.ChestView.Init(ChestsType.vip, false);
                    break;
                case 17:
                    UIExtensions.ShowSilverChestForBuyEventCall();
                    App.UI.ChestView.Init(ChestsType.silver, false);
                    break;
                case 18:
                    UIExtensions.ShowGoldChestForBuyEventCall();
                    App.UI.ChestView.Init(ChestsType.gold, false);
                    break;
                default:
                    throw new Exception($"Unknown Ship \"{shipID}\" For BuyVipFunc");
            }
        }

        /// <summary>
        /// Each in-game currency branch compares the player's balance with the price. Too little
        /// opens a dialog whose link goes to that currency's bank page. Enough calls
        /// Backend.BuyShip, records analytics only on success, shows the success pop-up under the
        /// parent Canvas, and raises the stats and BuyShip events.
        /// </summary>
        void BuyShipFunc()
        {
            string currency = shipinfo.shipPriceType;

            Transform _parent = this.GetComponentInParent<Canvas>().transform;

            if (currency == "silver")
            {
                if (App.Backend.PlayerData.Player.Money.Silver < shipinfo.shipPrice)
                {
                    App.UI.DialogWindow.ShowMessageLink(Boot.Localization.Get("popup_nomoney_description"), Boot.Localization.Get("popup_nomoney_ref"),
                           () =>
                           {
                               App.UI.ShowBank("silver");
                           });
                }
                else
                {
                    string place = $"buy/ship/{shipinfo.nameOfShip}";
                    var price = new Common.Models.Price.MoneyPrice { Kind = currency, Value = shipinfo.shipPrice, Type = "money" };
                    var result = Backend.BuyShip(shipID);

                    if (result.Success)
                        AnalyticsData.ChangeMoney(place, "buy", price, this.name);

                    UIExtensions.InstanceForUI(successBuy, _parent).GetComponent<UIPopUpBuyShipSuccess>().Init(shipID);
                    OnShipYardStatsUpdateTrigger(shipID);
                    App.EventsManager.Raise(EventLogic.BuyShip, new EventArgsGeneric<object[]>(new object[] { shipID }));
                    Debug.Log("########### BUY SHIP RESULT :  " + result);
                }
            }
            if (currency == "gold")
            {
                if (App.Backend.PlayerData.Player.Money.Gold < shipinfo.shipPrice)
                {
                    App.UI.DialogWindow.ShowMessageLink(Boot.Localization.Get("popup_nomoney_description"), Boot.Localization.Get("popup_nomoney_ref"),
                            () =>
                            {
                                App.UI.ShowBank("gold");
                            });
                }
                else
                {
                    string place = $"buy/ship/{shipinfo.nameOfShip}";
                    var price = new Common.Models.Price.MoneyPrice { Kind = currency, Value = shipinfo.shipPrice, Type = "money" };
                    var result = Backend.BuyShip(shipID);

                    if (result.Success)
                        AnalyticsData.ChangeMoney(place, "buy", price, this.name);

                    UIExtensions.InstanceForUI(successBuy, _parent).GetComponent<UIPopUpBuyShipSuccess>().Init(shipID);
                    OnShipYardStatsUpdateTrigger(shipID);
                    App.EventsManager.Raise(EventLogic.BuyShip, new EventArgsGeneric<object[]>(new object[] { shipID }));
                    Debug.Log("########### BUY SHIP RESULT :  " + result);
                }
            }

            // Real-money purchases resolve the store product index first, with SuccessPremiumBuy
            // as the purchase callback.
            if (currency == "real")
            {
                BuyPremium();
                App.Purchaser.Buy(App.Purchaser.Ships[premiumBuyID], SuccessPremiumBuy, null);
            }
        }

        public void SuccessPremiumBuy()
        {
            // Skips a ship id outside App.Backend.Ships, or one with a null entry, before showing
            // the pop-up and raising the stats event.
            if (App.Backend.Ships.Count <= shipID || shipID < 0) return;
            if (App.Backend.Ships[shipID] == null) return;

            Transform _parent = this.GetComponentInParent<Canvas>().transform;
            UIExtensions.InstanceForUI(successBuy, _parent).GetComponent<UIPopUpBuyShipSuccess>().Init(shipID);
            OnShipYardStatsUpdateTrigger(shipID);
        }
        /// <summary>
        /// Owned ships become the current ship and open the harbour view. Other ships open the
        /// shipyard ship view and then have their id sent to it.
        /// </summary>
        private void PreviewShip(int id)
        {
            if (shipinfo.PlayerHaveThisShip(id))
            {
                UIExtensions.ChangeCurrentShip(id);
                App.UI.ShowHarborShipViewFromShipYard();
            }
            else
            {
                App.UI.ShowShipViewFromShipYard();
                UIExtensions.EventSendIDofCurrentShip(id);
            }        
        }

        public void SetLastViewedShip()
        {
            OnShipYardStatsUpdateTrigger(lastShipID);
        }
        #endregion

        #region Unity lifecycle
        protected override void OnSpawn()
        {
            // Records the id from each ClickShip event, taken from the first element of its object
            // array.
            App.EventsManager.Subscribe(EventLogic.ClickShip, (sender, args) => lastShipID = (int)args.Object1[0]);

            App.UIManager.Bind(
                upgradeButton,
                UIEnums.UIShipYardStats_upgradeButton,
                UpgradeButtonFunc
            );

            App.UIManager.Bind(
                buyButton,
                UIEnums.UIShipYardStats_buyButton,
                BuyShipFunc
            );

            App.UIManager.Bind(
                previewButton,
                UIEnums.UIShipYardStats_previewButton,
                () => PreviewShip(shipID)
            );

            App.UIManager.Bind(
                buyVipButton,
                UIEnums.UIShipYardStats_buyVipButton,
                 BuyVipFunc
                );
           
            // Measured once here; UpDateShipYardStatsFunc sizes the back panel from this value.
            _initialBackPanelSize = _backPanel.rect.height;
        }

        protected override void OnShow()
        {
            // Subscribes while shown. OnDisable removes the handler, so a hidden panel does not
            // redraw.
            ShipYardStatsUpdate += UpDateShipYardStatsFunc;
        }

        private void OnDisable()
        {
            ShipYardStatsUpdate -= UpDateShipYardStatsFunc;
        }


        private void OnDestroy()
        {
            ShipYardStatsUpdate = null;
        }
        #endregion
    }
}
