/*
 * Static set of UI helpers. It holds events that other UI listens to for ship selection, daily
 * panel refresh, stats refresh and chest purchase offers. It also provides small lookups of the
 * player's ship levels and ship unlock state, and a bonus-price calculation.
 */
using UnityEngine;

namespace DrataVia
{
    public static class UIExtensions
    {
        /// <summary>
        /// Replaces SendIdOfShip with an empty handler, which drops all of its subscribers. The
        /// other events keep theirs.
        /// </summary>
        public static void Clean()
        {
            SendIdOfShip = (a) => { };
        }

        /// <summary>
        /// Each event starts with an empty handler, so invoking it with no subscribers does not
        /// throw.
        /// </summary>
        public static event System.Action<int> SendIdOfShip = (a) => { };
        public static event System.Action UpDateDailyUIEvent = () => { };
        public static event System.Action UpDateStatsEvent = () => { };

        public static event System.Action ShowSilverChestForBuyEvent = () => { };

        public static event System.Action ShowGoldChestForBuyEvent = () => { };

        public static event System.Action ShowVipChestForBuyEvent = () => { };

        public static void ShowSilverChestForBuyEventCall()
        {
            ShowSilverChestForBuyEvent.Invoke();
        }

        public static void ShowGoldChestForBuyEventCall()
        {
            ShowGoldChestForBuyEvent.Invoke();
        }

        public static void ShowVipChestForBuyEventCall()
        {
            ShowVipChestForBuyEvent.Invoke();
        }

        public static void SendUpDateDailyEvent()
        {
            if (UpDateDailyUIEvent != null)
                UpDateDailyUIEvent.Invoke();
        }

        public static void EventSendIDofCurrentShip(int id)
        {
            SendIdOfShip.Invoke(id);
        }

        /// <summary>
        /// Sets the current ship in the backend first, then shows that ship's model on the map
        /// menu.
        /// </summary>
        public static void ChangeCurrentShip(int id)
        {
            Backend.ChangeCurrentShipID(id);
            App.MapMenu.ViewShip(id);
        }

        /// <summary>
        /// Shows the stored current ship again, for example after another one was previewed.
        /// </summary>
        public static void ChangeModelBackToCurrentID()
        {
            App.MapMenu.ViewShip(App.Backend.PlayerData.Player.CurrentShip);
        }

        /// <summary>
        /// Returns 0 for a ship the player does not own.
        /// </summary>
        public static int GetCurrentHullLvl(int shipID)
        {
            //Hull
            if (App.Backend.HasShip(shipID))
            {
                return App.Backend.PlayerData.Player.Ships[shipID].Hull.GetLevel(App.Backend.PlayerData);
            }
            return 0;
        }

        /// <summary>
        /// Looks up the shipyard entry named ship_&lt;id&gt;_buy. An entry with no condition counts
        /// as unlocked.
        /// </summary>
        public static bool CheckUnlockedShip(int shipID)
        {
            var shipPath = App.Backend.Shipyard;
            var shipString = $"ship_{shipID}_buy";
            var shipItem = shipPath[shipString];
            var checkOpen = shipItem.Condition;

            if (checkOpen != null)
                return checkOpen.Check(App.Backend.PlayerData);

            return true;
        }

        public static int GetCurrentSailLvl(int shipID)
        {
            //Sail
            if (App.Backend.HasShip(shipID))
            {
                return App.Backend.PlayerData.Player.Ships[shipID].Sail.GetLevel(App.Backend.PlayerData);
            }
            return 0;
        }

        /// <summary>
        /// The clone is activated even when the prefab was saved inactive.
        /// </summary>
        public static GameObject InstanceForUI(GameObject call, Transform callT)
        {
            var instantiate = Object.Instantiate(call, callT);
            if (instantiate.activeSelf == false)
                instantiate.SetActive(true);
            return instantiate;
        }

        /// <summary>
        /// Bonus is a percentage: a price of 200 with a bonus of 15 gives 200 × 1.15 = 230, rounded
        /// to the nearest integer.
        /// </summary>
        public static int CalculateBonus(this int Price, int Bonus)
        {
            var resultBonus = Price * (1.0f + Bonus * 0.01f);
            return (int)System.Math.Round(resultBonus);
        }

    }
}
