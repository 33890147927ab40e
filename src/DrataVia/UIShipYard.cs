/*
 * Lays out one nation's ships in a fixed grid of shipyard items. OnSpawn collects the items once
 * and subscribes to the nation panel. Choosing a nation, or showing the view again, reruns
 * OnSetBranch. That method keeps only the nation's ships that have a "ship_{id}_buy" shipyard
 * entry, hides every item, then initializes the item at each ship's grid slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Warship.Models.Data.Ship;
using Warship.Models.State;

namespace DrataVia
{
	public class UIShipYard : BaseUI
	{

        [SerializeField] private Button _backButton;
        [SerializeField] private UINationChoisePanel _nationsPanel;
        [SerializeField] private TweenTool _tweener;
        [SerializeField] private ScrollRect _scrollPanel;
        public List<UIShipYardItem> ShipYardContent { get; private set; }

        private ShipNationsData.OriginCountry _nationBranch;
        private List<WarshipData> _currentBranchShips;

        protected override void OnSpawn()
        {
            App.UIManager.Bind(_backButton, UIEnums.UIShipYard_backButton, App.UI.GoBack);
            // Slot indices follow the hierarchy order returned by GetComponentsInChildren, so the
            // children must be ordered to match the grid formula.
            ShipYardContent = this.transform.GetComponentsInChildren<UIShipYardItem>().ToList();

            _nationsPanel.Init(_tweener);
            _nationsPanel.OnNationChosen += OnSetBranch;
        }

        protected override void OnShow()
        {
            UnLockScroll();
            // Reapplies the last chosen nation. On the first show this is the enum's default
            // value.
            OnSetBranch(_nationBranch);
        }

        private void OnSetBranch(ShipNationsData.OriginCountry nation)
        {
            _nationBranch = nation;
            _currentBranchShips = App.Backend.Ships.FindAll(s => s.NationId == (int)nation && App.Backend.Shipyard.ContainsKey($"ship_{s.Id}_buy"));
            // Every item is cleared first, so slots this nation does not use stay hidden.
            ShipYardContent.ForEach(item => item.DisableDisplay());

            _currentBranchShips.ForEach(shipData =>
            {
                var idx = GetShipYardItemIdx(shipData);
                var item = ShipYardContent[idx];

                // These item calls run in a fixed order: Init with the id, then the root link,
                // then the current-ship, arrow, lock and arrow-animation checks.
                item.Init(shipData.Id);
                item.SetRootShipYard = this;
                item.CheckCurrentShip();
                item.SetArrows();
                item.CheckLocked();
                item.CheckArrowAnim();
            });
        }

        private UIShipYardItem GetShipYardItem(WarshipData ship)
        {
            var rowFromBottomOffset = ship.Premium ? 0 : -(int)ship.Category + 3;
            var itemsPerRowByRank = ship.Rank - 1;

            return ShipYardContent[rowFromBottomOffset * 6 + itemsPerRowByRank];
        }

        /// <summary>
        /// Slots are in rows of six, counted from the bottom. Premium ships use row 0, others row 3
        /// − (int)Category, and the column is Rank − 1. Example: a non-premium ship with category 1
        /// and rank 2 lands at 2 × 6 + 1 = 13. Two ships with the same slot share one item, and the
        /// later one wins.
        /// </summary>
        private int GetShipYardItemIdx(WarshipData ship)
        {
            var rowFromBottomOffset = ship.Premium ? 0 : -(int)ship.Category + 3;
            var itemsPerRowByRank = ship.Rank - 1;

            return rowFromBottomOffset * 6 + itemsPerRowByRank;
        }

        public WarshipData GetDataById(int id)
        {
            // Searches only the current nation's ships, and returns null for ids outside it.
            return _currentBranchShips.Find(s => s.Id == id);
        }

        public void LockScroll()
        {
            _scrollPanel.enabled = false;
        }

        public void UnLockScroll()
        {
            _scrollPanel.enabled = true;
        }
    }
}
