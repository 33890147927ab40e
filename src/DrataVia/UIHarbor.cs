/*
 * Harbor screen that lists the player's ships. At spawn it creates one item per backend ship, in
 * ship index order. Each time it is shown it turns each item on or off depending on whether the
 * player owns that ship, then raises a static event so the items can refresh themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIHarbor : BaseUI
    {
        [SerializeField]
        private Tapper tapToShipYard;
        [SerializeField]
        private Button backButton;
        [SerializeField]
        private Transform boxItems;

        public GameObject harborItem;

        /// <summary>
        /// The item at position i belongs to ship i, and ShowShips relies on this order.
        /// </summary>
        private List<GameObject> items = new List<GameObject>();

        /// <summary>
        /// Starts with an empty handler, so raising it without subscribers does nothing.
        /// </summary>
        static public event System.Action CheckActiveHarborItem = () => { };
        static public void CheckHarborItem()
        {
            if (CheckActiveHarborItem != null)
            {
                CheckActiveHarborItem();
            }
        }

        protected override void OnSpawn()
        {
            App.UIManager.Bind(backButton, UIEnums.UIHarbor_BackBtn, () =>
            {

                // From the plain harbor, Back returns to the previous screen. When the harbor was
                // opened from the shipyard, Back reopens the shipyard on the last viewed ship. In
                // any other state the button does nothing.
                if (App.UI.State == UIRoot.UIState.Harbor)
                {
                    App.UI.GoBack();
                }
                else if(App.UI.State == UIRoot.UIState.HarborShipViewFromShipYard)
                {
                    App.UI.ShowShipYard();
                    App.UI.ShipYardStats.SetLastViewedShip();
                }

            });

            CreateShips();
        }

        private void CreateShips()
        {
            var itemsCount = App.Backend.Ships.Count;

            for (int i = 0; i < itemsCount; i++)
            {
                var instItemShip = Instantiate(harborItem, boxItems);
                var infoItemShip = instItemShip.GetComponent<UIHarborItem>();
                infoItemShip.Init(i);
                items.Add(instItemShip);
            }
        }

        private void ShowShips()
        {
            var count = App.Backend.Ships.Count;
            for (int i = 0; i < count; i++)
            {
                if (App.Backend.HasShip(i))
                {
                    if (items[i].activeSelf == false)
                        items[i].SetActive(true);
                    continue;
                }

                items[i].SetActive(false);
            }
        }

        protected override void OnShow()
        {
            ShowShips();

            CheckHarborItem();
        }
    }
}
