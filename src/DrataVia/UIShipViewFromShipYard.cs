/*
 * For a ship selected in the shipyard, shows which other ship must be upgraded to unlock it and
 * how far that upgrade has come. SetupViewShipYard runs on each UIExtensions.SendIdOfShip
 * broadcast. It points the map at the ship, loads it into the UIShipInfo created in OnSpawn, and
 * reads the condition ship into parentShipID. TuneProgressBar then fills the bar from the
 * condition ship's sail or hull level and records which workshop tab the go-to-workshop button
 * opens. The localized alert formats are cached and re-read whenever the language changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    [Serializable]
    public class UIShipViewFromShipYard : BaseUI
    {

        [Header("Info and Progress Bar")]
        public Image progressBar;
        public Text upgradeTxt;
        public Text nameOfShip;
        public GameObject bottomPanel;

        [Header("Ship Icon")]
        public Image shipIcon;

        [Header("Buttons")]
        public Tapper goToWorkShip;
        public Tapper previewParentShip;
        public Button backButton;

        [Header("IDs")]
        public int shipID;
        public int parentShipID;

        private UIShipInfo shipForView;
        private Localization _localization;
        private string _alertHullLoc;
        private string _alertSailLoc;

        private void ChangeToWorkship(int id)
        {
            UIExtensions.ChangeCurrentShip(id);
            // wsState holds whatever TuneProgressBar last set. If the condition type was neither
            // sail nor hull, it keeps an earlier value.
            App.UI.ShowWorkshop(wsState);
        }

        private void TuneProgressBar()
        {
            if (shipForView.conditionType == "sail")
            {
                // The fill is the current level over (max level − 1). Example: maxLvlSail 5 gives
                // 4, so level 2 fills half the bar, and at level 4 the bottom panel hides.
                var currentLvl = UIExtensions.GetCurrentSailLvl(shipForView.conditionShipID);
                var maxlvl = shipForView.maxLvlSail - 1;
                progressBar.fillAmount = (float)currentLvl / maxlvl;
                // The localized format receives the condition ship's name and the required level,
                // in that order.
                upgradeTxt.text = string.Format(_alertSailLoc, shipForView.SetName(parentShipID), shipForView.conditionLevel);

                bottomPanel.SetActive(currentLvl != maxlvl);
                wsState = CrutchWorkshopState.Sail;


            }
            else if (shipForView.conditionType == "hull")
            {

                var currentLvl = UIExtensions.GetCurrentHullLvl(shipForView.conditionShipID);
                var maxlvl = shipForView.maxLvlHull - 1;
                progressBar.fillAmount = (float)currentLvl / maxlvl;
                upgradeTxt.text = string.Format(_alertHullLoc, shipForView.SetName(parentShipID), shipForView.conditionLevel);
                bottomPanel.SetActive(currentLvl != maxlvl);
                wsState = CrutchWorkshopState.Hull;
            }
            else
            {
                progressBar.fillAmount = 0;
            }
        }

        public void SetupViewShipYard(int id)
        {
            if (this == null)
            {
                return;
            }

            App.MapMenu.ViewShip(id);

            // The panel is re-enabled on every call because an earlier ship may have hidden it.
            if (!bottomPanel.activeSelf)
            {
                bottomPanel.SetActive(true);
            }

            shipForView.SetShipForUI(id);

            parentShipID = shipForView.conditionShipID;

            // Premium ships, and ships with no condition ship (-1), show no upgrade panel.
            if (shipForView.premium || parentShipID == -1)
            {
                bottomPanel.SetActive(false);
            }
            else
            {
                if (parentShipID != -1)
                {
                    nameOfShip.text = shipForView.SetName(parentShipID);
                    TuneProgressBar();

                    shipIcon.sprite = App.ViewData.ShipIconHD(parentShipID);
                }

                // If the player owns the condition ship, its workshop is offered; otherwise a
                // preview of it is offered.
                if (App.Backend.HasShip(parentShipID))
                {
                    goToWorkShip.gameObject.SetActive(true);
                    previewParentShip.gameObject.SetActive(false);
                }
                else
                {
                    goToWorkShip.gameObject.SetActive(false);
                    previewParentShip.gameObject.SetActive(true);
                }
            }
        }

        private void PreviewClick(int id)
        {
            // An owned ship becomes current and the harbor opens. Otherwise the condition ship's
            // id is handed to EventSendIDofCurrentShip.
            if (App.Backend.HasShip(id))
            {
                UIExtensions.ChangeCurrentShip(id);
                App.UI.ShowHarbor();
            }
            else
                UIExtensions.EventSendIDofCurrentShip(parentShipID);
        }
        private CrutchWorkshopState wsState;

        /// <summary>
        /// Returns to the shipyard list, points the map back at UIShipInfo's current ship, and
        /// restores the last viewed entry in ShipYardStats.
        /// </summary>
        private void BackFromShipView()
        {
            App.UI.ShowShipYard();
            App.MapMenu.ViewShip(shipForView.CurrentID());
            App.UI.ShipYardStats.SetLastViewedShip();
        }

        protected override void OnSpawn()
        {
            _localization = Boot.Localization;
            _localization.OnChanged += UpdateLocalization;
            UpdateLocalization();
            
            // This single instance is reused by every SetupViewShipYard call, so it must exist
            // before any SendIdOfShip broadcast arrives.
            shipForView = new UIShipInfo();

            // The lambdas read parentShipID at click time, so they follow whichever ship was set
            // up last.
            App.UIManager.Bind(goToWorkShip, UIEnums.UIShipViewFromShipYard_goToWorkShip, () => ChangeToWorkship(parentShipID));
            App.UIManager.Bind(previewParentShip, UIEnums.UIShipViewFromShipYard_previewParentShip, () => PreviewClick(parentShipID));
            App.UIManager.Bind(backButton, UIEnums.UIShipViewFromShipYard_backButton, BackFromShipView);

            UIExtensions.SendIdOfShip += SetupViewShipYard;
        }

        private void UpdateLocalization()
        {
            _alertHullLoc = _localization.Get("ship_view_alert_hull");
            _alertSailLoc = _localization.Get("ship_view_alert_sail");
        }
    }
}
