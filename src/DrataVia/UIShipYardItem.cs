/*
 * Drives one tile in the shipyard list. Init stores the ship id, builds a UIShipInfo for it, binds
 * the tile's click and subscribes the tile to the static UIShipYardStats.ShipYardStatsUpdate
 * event. Clicking a tile raises that event, so every tile redraws or clears its highlight and the
 * stats panel shows the clicked ship. VisualizeShip chooses what the tile shows from the ship's
 * fake, owned and premium flags. SetArrows and CheckArrowAnim draw the unlock arrow from the ship
 * this one requires; SetArrows needs Init and SetRootShipYard to have run first, and
 * CheckArrowAnim only acts once SetArrows has chosen an arrow.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIShipYardItem : BaseUI
    {
        #region Public fields

        public string shipType = "standart";

        public UIShipYard SetRootShipYard { set { rootShipYard = value; } }

        #endregion

        #region SerializedFields
        [Header("Setup Ship")]
        [Space(2)]
        [SerializeField] [ShowOnly]
        int _shipID;
        [SerializeField]
        Image PlayerOwnerColor;
        [SerializeField]
        Image standartFrame;
        [SerializeField]
        Image activeShip;
        [SerializeField]
        Text nameOfShip;
        [SerializeField]
        Image rankIcon;
        [SerializeField]
        Image shipIcon;
        [SerializeField]
        Image lockIcon;

        [Header("Overall Info")]
        [SerializeField]
        Text price;
        [SerializeField]
        Image priceIcon;

        [Header("PremiumSection")]
        [SerializeField]
        Image premiumIcon;
        [SerializeField]
        Text premiumPrice;
        public Image premiumFrame;
        public Sprite premiumDefault;
        public Sprite premiumOwnerFrame;
        public Sprite premiumActive;
        public Image VipChestShip;


        [Header("Button")]
        [SerializeField]
        Tapper clickOnShip;

        [Header("Arrows")]
        public GameObject arrowSlot;
        /// <summary>
        /// Arrow chosen by SetArrows. It stays null until then, and CheckArrowAnim does nothing
        /// while it is null.
        /// </summary>
        GameObject thisArrow;
        public GameObject arrowLeft;
        public GameObject arrowUP;
        public GameObject arrowDown;

        [Header("Icons for Arrows")]
        public GameObject hullCondIcon;
        public GameObject sailCondIcon;

        public GameObject upgradeBar;
        [SerializeField]
        Image maximumUpgrade;
        [SerializeField]
        Image currentUpgrade;

        [Header("Icons")]
        [SerializeField]
        List<Sprite> classOfShip;
        [Header("Icons")]
        [SerializeField]
        List<Sprite> kindOfMoney;

        [Header("Soon Section")]
        [SerializeField]
        Image _soonImage;
        [SerializeField]
        Text _soonText;


        #endregion

        #region privateFields 

        /// <summary>
        /// Per-ship data read by every drawing method. It is created in Init and replaced by
        /// CheckCurrentShip, so drawing calls made before Init have nothing to read.
        /// </summary>
        UIShipInfo shipYardItemC;

        /// <summary>
        /// Set through SetRootShipYard and used only by SetArrows to look up the required ship's
        /// data.
        /// </summary>
        UIShipYard rootShipYard;

        /// <summary>
        /// Divisor for the upgrade bar fills: a level of 4 fills 4 / 10 = 0.4 of the bar.
        /// </summary>
        int maximumUpgradeValue = 10;

        #endregion

        #region pbulicFields
        public RectTransform rectTransform;
        public UIStartCounter data;
        #endregion

        #region OldCode

        /// <summary>
        /// When the id is negative, hides the active, lock, premium, price and owner elements and
        /// makes the tile transparent and non-interactive. A zero or positive id leaves the tile
        /// unchanged.
        /// </summary>
        private void EmptyObject()
        {
            if (_shipID < 0)
            {
                activeShip.gameObject.SetActive(false);
                lockIcon.gameObject.SetActive(false);
                premiumIcon.gameObject.SetActive(false);
                price.gameObject.SetActive(false);
                priceIcon.gameObject.SetActive(false);
                PlayerOwnerColor.gameObject.SetActive(false);
                gameObject.GetComponent<CanvasGroup>().alpha = 0f;
                gameObject.GetComponent<CanvasGroup>().interactable = false;
            }
        }

        /// <summary>
        /// Redraws the tile from shipYardItemC. It runs again whenever this ship's id is raised on
        /// the stats event.
        /// </summary>
        private void VisualizeShip()
        {
            // Fake entries show the soon image and text, cannot be clicked, and return before any
            // icon, name or price is set.
            if(shipYardItemC.IsFake)
            {
                shipIcon.gameObject.SetActive(false);
                nameOfShip.text = string.Empty;
                _soonImage.gameObject.SetActive(true);
                _soonText.gameObject.SetActive(true);
                clickOnShip.interactable = false;
                rankIcon.gameObject.SetActive(false);
                activeShip.gameObject.SetActive(false);

                if(shipYardItemC.premium)
                {
                    premiumPrice.text = string.Empty;
                    premiumIcon.gameObject.SetActive(true);
                    // Only the alpha changes, to 0.2; the frame keeps its RGB.
                    premiumFrame.color = new Color(premiumFrame.color.r, premiumFrame.color.g, premiumFrame.color.b, 0.2f);
                    VipChestShip.gameObject.SetActive(false);
                }
                else
                {
                    PlayerOwnerColor.gameObject.SetActive(true);
                    price.gameObject.SetActive(false);
                    priceIcon.gameObject.SetActive(false);
                    lockIcon.gameObject.SetActive(false);

                }
                return;
            }

            shipIcon.gameObject.SetActive(true);
            shipIcon.sprite = App.ViewData.ShipIconItem(_shipID);
            nameOfShip.gameObject.SetActive(true);
            nameOfShip.text = shipYardItemC.nameOfShip;
            _soonImage.gameObject.SetActive(false);
            _soonText.gameObject.SetActive(false);
            clickOnShip.interactable = true;

            rankIcon.gameObject.SetActive(true);
            // Categories 0 to 2 index classOfShip; any other category leaves the rank sprite as it
            // was.
            if (shipYardItemC.category == 0)
                rankIcon.sprite = classOfShip[0];
            if (shipYardItemC.category == 1)
                rankIcon.sprite = classOfShip[1];
            if (shipYardItemC.category == 2)
                rankIcon.sprite = classOfShip[2];

            // Owned ships hide the highlight and the price. Non-premium owned ships show the lock
            // only while unLockedShip is false.
            if (shipYardItemC.PlayerHaveThisShip(_shipID))
            {
                //Own Ship
                PlayerOwnerColor.gameObject.SetActive(true);

                if (shipYardItemC.premium)
                {
                    standartFrame.enabled = false;
                    premiumFrame.gameObject.SetActive(true);
                    premiumFrame.color = new Color(premiumFrame.color.r, premiumFrame.color.g, premiumFrame.color.b, 1f);
                    premiumFrame.sprite = premiumOwnerFrame;

                    activeShip.gameObject.SetActive(false);
                    premiumIcon.gameObject.SetActive(true);
                    premiumPrice.gameObject.SetActive(false);

                    VipChestsViz();
                }
                else
                {
                    activeShip.gameObject.SetActive(false);
                    price.gameObject.SetActive(false);
                    priceIcon.gameObject.SetActive(false);
                    lockIcon.gameObject.SetActive(!shipYardItemC.unLockedShip);
                }
            }
            else
            {
                PlayerOwnerColor.gameObject.SetActive(false);

                if (shipYardItemC.premium)
                {
                    VipChestsViz();
                    premiumPrice.text = shipYardItemC.shipPremiumPrice;
                    standartFrame.enabled = false;
                    premiumFrame.gameObject.SetActive(true);
                    premiumFrame.color = new Color(premiumFrame.color.r, premiumFrame.color.g, premiumFrame.color.b, 1f);
                    activeShip.gameObject.SetActive(false);
                    premiumIcon.gameObject.SetActive(true);
                    premiumPrice.gameObject.SetActive(true);
                    PlayerOwnerColor.gameObject.SetActive(false);
                }
                else
                {
                    price.text = shipYardItemC.shipPrice.ToString();
                    // Silver uses kindOfMoney[1] and gold uses kindOfMoney[0]; any other price
                    // type keeps the current icon sprite.
                    if (shipYardItemC.shipPriceType == "silver")
                    {
                        priceIcon.sprite = kindOfMoney[1];
                    }
                    else if (shipYardItemC.shipPriceType == "gold")
                    {
                        priceIcon.sprite = kindOfMoney[0];
                    }
                }
            }
        }

        /// <summary>
        /// Shows the VIP chest marker only for ships the player does not own that are listed in
        /// data.VipShips, and hides the premium price in that case.
        /// </summary>
        private void VipChestsViz()
        {
            if(shipYardItemC.playerOwnThisShip)
            {
                VipChestShip.gameObject.SetActive(false);
            }
            else if(data.VipShips.Contains(_shipID))
            {
                VipChestShip.gameObject.SetActive(true);
                premiumPrice.gameObject.SetActive(false);
            }
            else
            {
                VipChestShip.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Handler for the stats event. The matching tile turns its highlight on: the active image
        /// for standard ships or the premiumActive frame for premium ones. Every other tile hides
        /// its active image, and premium tiles put back premiumDefault and redraw.
        /// </summary>
        private void SetThisActive(int id)
        {
            if(this == null)
                Debug.Log($">>>>>>>> ");
            
            if (id == _shipID)
            {
                if (activeShip.gameObject != null && !shipYardItemC.premium)
                {
                    activeShip.gameObject.SetActive(true);
                }
                if(activeShip.gameObject != null && shipYardItemC.premium)
                {
                    premiumFrame.sprite = premiumActive;
                }
            }
            else
            {
                if (activeShip.gameObject != null && activeShip.gameObject.activeSelf)
                {
                    activeShip.gameObject.SetActive(false);
                }
                if(shipYardItemC.premium)
                {
                    premiumFrame.sprite = premiumDefault;
                    VisualizeShip();
                }  
            }
        }

        /// <summary>
        /// Raising the static stats event reaches every subscribed tile and the stats panel. The
        /// ClickShip event carries the id as the first element of an object array.
        /// </summary>
        void Clicked()
        {
            UIShipYardStats.OnShipYardStatsUpdateTrigger(_shipID);
            App.EventsManager.Raise(EventLogic.ClickShip, new EventArgsGeneric<object[]>(new object[] { _shipID }));                        
        }

        /// <summary>
        /// Premium ships get no arrow. If the condition ship id is negative, or rootShipYard has no
        /// data for it, every arrow, both condition icons and the upgrade bar are hidden.
        /// </summary>
        public void SetArrows()
        {
            if(shipYardItemC.premium)
                return;

            if (shipYardItemC.conditionShipID >= 0)
            {
                Warship.Models.Data.Ship.WarshipData youShip = rootShipYard.GetDataById(shipYardItemC.conditionShipID);

                if (youShip != null)
                {
                    int youMaxLevel = shipYardItemC.conditionLevel;
                    int you = 0;

                    // A required ship in the same category uses the left arrow, a lower category
                    // the up arrow and a higher one the down arrow; the other two arrows are
                    // hidden.
                    if ((int)youShip.Category == shipYardItemC.category)
                    {
                        thisArrow = arrowLeft;
                        arrowDown.gameObject.SetActive(false);
                        arrowUP.gameObject.SetActive(false);
                    }
                    else if ((int)youShip.Category < shipYardItemC.category)
                    {
                        thisArrow = arrowUP;
                        arrowLeft.gameObject.SetActive(false);
                        arrowDown.gameObject.SetActive(false);
                    }
                    else if ((int)youShip.Category > shipYardItemC.category)
                    {
                        thisArrow = arrowDown;
                        arrowLeft.gameObject.SetActive(false);
                        arrowUP.gameObject.SetActive(false);
                    }


                    thisArrow.SetActive(true);

                    if (shipYardItemC.IsFake)
                    {
                        hullCondIcon.SetActive(false);
                        sailCondIcon.SetActive(false);
                        upgradeBar.SetActive(false);
                    }
                    else
                    {
                        upgradeBar.SetActive(true);
                        // The bar and the condition icon are reparented under the chosen arrow and
                        // centred, so they follow whichever arrow is visible.
                        upgradeBar.transform.SetParent(thisArrow.transform);
                        (upgradeBar.transform as RectTransform).anchoredPosition = Vector2.zero;

                        // A condition type of "hull" reads the player's hull level on the required
                        // ship; any other value uses the sail. The level stays 0 if the player
                        // does not have that ship.
                        if (shipYardItemC.conditionType == "hull")
                        {
                            hullCondIcon.transform.SetParent(thisArrow.transform);
                            (hullCondIcon.transform as RectTransform).anchoredPosition = Vector2.zero;
                            hullCondIcon.SetActive(true);
                            sailCondIcon.SetActive(false);

                            if (App.Backend.PlayerData.Player.Ships.ContainsKey(youShip.Id))
                                you = App.Backend.PlayerData.Player.Ships[youShip.Id].Hull.GetLevel(App.Backend.PlayerData);

                        }
                        else
                        {
                            sailCondIcon.transform.SetParent(thisArrow.transform);
                            (sailCondIcon.transform as RectTransform).anchoredPosition = Vector2.zero;
                            hullCondIcon.SetActive(false);
                            sailCondIcon.SetActive(true);

                            if (App.Backend.PlayerData.Player.Ships.ContainsKey(youShip.Id))
                                you = App.Backend.PlayerData.Player.Ships[youShip.Id].Sail.GetLevel(App.Backend.PlayerData);
                        }
                    }

                    // The maximum fill shows the required level, and the current fill is capped at
                    // it. With level 4 required and the player at 6, both fills are 0.4. Fills are
                    // set for fake ships too, though the bar is hidden.
                    maximumUpgrade.fillAmount = ((float)youMaxLevel / maximumUpgradeValue);
                    you = you > youMaxLevel ? youMaxLevel : you;
                    float currentUpdateValue = ((float)you / maximumUpgradeValue);
                    currentUpgrade.fillAmount = currentUpdateValue;

                }
                else
                {
                    arrowUP.gameObject.SetActive(false);
                    arrowLeft.gameObject.SetActive(false);
                    arrowDown.gameObject.SetActive(false);
                    hullCondIcon.gameObject.SetActive(false);
                    sailCondIcon.gameObject.SetActive(false);
                    upgradeBar.SetActive(false);
                }
            }
            else
            {
                arrowUP.gameObject.SetActive(false);
                arrowLeft.gameObject.SetActive(false);
                arrowDown.gameObject.SetActive(false);
                hullCondIcon.gameObject.SetActive(false);
                sailCondIcon.gameObject.SetActive(false);
                upgradeBar.SetActive(false);
            }
        }

        /// <summary>
        /// Looks up the shipyard entry keyed "ship_{id}_buy" (id 3 gives "ship_3_buy") and checks
        /// its condition against the player's data. An entry without a condition counts as
        /// unlocked.
        /// </summary>
        public bool ParentShipUnLocked(int id)
        {
            string shipIbuyID = $"ship_{id}_buy";
            var item = App.Backend.Shipyard[shipIbuyID];
            bool result;

            if(item.Condition != null)
                result = item.Condition.Check(App.Backend.PlayerData);
            else
                result = true;

            return result;
        }

        /// <summary>
        /// Sets the chosen arrow's state: 1 for fake ships, 3 when this ship is unlocked, 2 when
        /// the required ship's buy condition passes, and 1 otherwise. A negative required id leaves
        /// the state as it was.
        /// </summary>
        public void CheckArrowAnim()
        {
            if (thisArrow != null )
            {
                if(shipYardItemC.IsFake)
                {
                    thisArrow.GetComponent<arrowScript>().ChangeArrowState(1);
                    return;
                }

                // Refreshes unLockedShip before it is read below.
                CheckLocked();
                var arrowAnimScript = thisArrow.GetComponent<arrowScript>();
                int parentShipID = shipYardItemC.conditionShipID;

                if (parentShipID >=0)
                {
                    if (shipYardItemC.unLockedShip)
                        arrowAnimScript.ChangeArrowState(3);
                    else if(ParentShipUnLocked(parentShipID) && parentShipID >= 0)
                        arrowAnimScript.ChangeArrowState(2);
                    else
                        arrowAnimScript.ChangeArrowState(1);

                }
            }
        }

        /// <summary>
        /// Re-evaluates price and condition for the ship and syncs the lock icon. Fake ships are
        /// skipped, and premium ships never get a lock icon from here.
        /// </summary>
        public void CheckLocked()
        {
            if(shipYardItemC.IsFake)
            {
                return;
            }

            shipYardItemC.CheckShipPriceAndCondition(_shipID);
            if (!shipYardItemC.premium)
                lockIcon.gameObject.SetActive(!shipYardItemC.unLockedShip);
        }

        /// <summary>
        /// Redraws only when the raised id is this tile's.
        /// </summary>
        public void UpdateFromEvent(int id)
        {
            if (id == _shipID)
            {
                VisualizeShip();
            }
        }

        #endregion

        #region BaseUI
        /// <summary>
        /// Builds the tile for a ship id. On a first Init no arrow is chosen yet, so the
        /// CheckArrowAnim call at the end does nothing until SetArrows has run.
        /// </summary>
        public void Init(int shipId)
        {
            _shipID = shipId;
            shipIcon.sprite = App.ViewData.ShipIconItem(shipId);

            EnableDisplay();

            shipYardItemC = new UIShipInfo();
            rectTransform = transform as RectTransform;
            shipYardItemC.SetShipForUI(_shipID);

            App.UIManager.Bind(
                clickOnShip,
                UIEnums.UIShipYardItem_clickOnShip,
                Clicked, null, shipId, true
            );

            // Removed first, so a tile initialised again keeps one handler of each.
            UIShipYardStats.ShipYardStatsUpdate -= UpdateFromEvent;
            UIShipYardStats.ShipYardStatsUpdate -= SetThisActive;
            UIShipYardStats.ShipYardStatsUpdate += UpdateFromEvent;
            UIShipYardStats.ShipYardStatsUpdate += SetThisActive;

            CheckArrowAnim();
        }

        /// <summary>
        /// Replaces shipYardItemC with a fresh UIShipInfo so the redraw reads current ship and
        /// player data.
        /// </summary>
        public void CheckCurrentShip()
        {
            shipYardItemC = new UIShipInfo();
            shipYardItemC.SetShipForUI(_shipID);
            VisualizeShip();
        }

        /// <summary>
        /// Both methods need a CanvasGroup on this object. They toggle visibility and input without
        /// deactivating the GameObject.
        /// </summary>
        public void EnableDisplay()
        {
            gameObject.GetComponent<CanvasGroup>().alpha = 1f;
            gameObject.GetComponent<CanvasGroup>().interactable = true;
        }

        public void DisableDisplay()
        {
            gameObject.GetComponent<CanvasGroup>().alpha = 0f;
            gameObject.GetComponent<CanvasGroup>().interactable = false; 
        }

        #endregion

    }
}
