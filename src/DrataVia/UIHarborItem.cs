/*
 * Shows one ship as an entry in the harbor list: its name, rank, nation flag, icon, class icon and
 * a marker that is lit only while it is the player's current ship. Init fills the entry from a
 * UIShipInfo built for the given index, and later Init calls refresh the texts and icons from that
 * same data. OnEnable binds the frame button and subscribes the marker check to two events, so the
 * marker follows selections made elsewhere. Tapping the frame makes this ship current, shows it on
 * the map menu and asks UIHarbor to recheck its items.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIHarborItem : BaseUIBehaviour
    {
        #region Info Fields

        [Header("Info fields")]
        [SerializeField] Image activeShip;
        [SerializeField] Image originCountryFlag;
        [SerializeField] Text nameOfShip;
        [SerializeField] Text rank;
        [SerializeField] Image rankIcon;
        [SerializeField] Image shipIcon;

        [Header("Tapper")]
        [SerializeField] Button thisShipFrame;

        #endregion


        #region Script settings

        /// <summary>
        /// Shared by every harbor item and incremented on each OnEnable before it is passed to
        /// Bind, so successive bindings receive 1, 2, 3 and so on.
        /// </summary>
        private static int _cointer = 0;
        private UIShipInfo shipData;
        /// <summary>
        /// False until the first Init has built shipData; later Init calls take the refresh branch.
        /// </summary>
        private bool generated = false;
        [Header("Icon list")]
        [SerializeField] Sprite[] classOfShip;

        #endregion

        #region for HarborMenu

        [SerializeField] public int ShipIndex;

        #endregion

        private void ActiveHarborItem()
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so an
            // event arriving after destruction returns here instead of touching activeShip.
            if (this == null)
                return;
            activeShip.gameObject.SetActive(App.Backend.PlayerData.Player.CurrentShip == ShipIndex);
        }
        //add sprite for class of ship
        private void ClassShipSet()
        {
            // classOfShip needs at least three sprites, in Light, Medium, Heavy order; any other
            // category leaves the current sprite unchanged.
            if (shipData.category == (int)Warship.Runtime.Data.Ship.ShipCategory.Light)
                rankIcon.sprite = classOfShip[0];
            if (shipData.category == (int)Warship.Runtime.Data.Ship.ShipCategory.Medium)
                rankIcon.sprite = classOfShip[1];
            if (shipData.category == (int)Warship.Runtime.Data.Ship.ShipCategory.Heavy)
                rankIcon.sprite = classOfShip[2];
        }
        //is repeat based on events
        private void CheckActiveFromEvent(int id)
        {
            ActiveHarborItem();
        }

        private void ChangeCurrentHarborShip()
        {
            Backend.ChangeCurrentShipID(shipData.shipID);
            App.MapMenu.ViewShip(shipData.shipID);
            UIHarbor.CheckHarborItem();
        }

        #region Event Setup
        private void OnEnable()
        {
            App.UIManager.Bind(thisShipFrame, UIEnums.UIHarborItem_ThisShipFrame, delegate ()
            {
                ChangeCurrentHarborShip();
            }, null, ++_cointer);
            //need for turn off gameObject when player press button from Map or etc.
            UIHarbor.CheckActiveHarborItem += ActiveHarborItem;
            UIExtensions.SendIdOfShip += CheckActiveFromEvent;
        }
        #endregion

        public UIHarborItem Init(int shipIndex)
        {
            Enable();
            if (generated == false)
            {
                ShipIndex = shipIndex;
                ActiveHarborItem();
                GetUIShipInfo(shipIndex);
                rank.text = shipData.rank.ToString();
                nameOfShip.text = shipData.nameOfShip;
                if (shipData.OriginCountry == ShipNationsData.OriginCountry.NoCountry)
                    originCountryFlag.gameObject.SetActive(false);
                else
                {
                    originCountryFlag.gameObject.SetActive(true);
                    originCountryFlag.sprite = App.ViewData.GetNationFlag(shipData.OriginCountry);
                }
                // The HD icon is only assigned when one exists, so otherwise the prefab's sprite
                // stays.
                if (App.ViewData.ShipIconHD(shipIndex) != null)
                    shipIcon.sprite = App.ViewData.ShipIconHD(shipIndex);
                ClassShipSet();
                generated = true;
            }
            else
            {
                Enable();
                rank.text = shipData.rank.ToString();
                nameOfShip.text = shipData.nameOfShip;
                shipIcon.sprite = App.ViewData.ShipIconHD(shipIndex);
                ClassShipSet();
                ActiveHarborItem();
            }
            return this;
        }

        #region Get UI Ship Info
        private void GetUIShipInfo(int id)
        {
            shipData = new UIShipInfo();
            shipData.SetShipForUI(id);
        }
        #endregion
    }
}
