/*
 * Builds and runs the daily gift calendar. On spawn it creates one box for each money or ship
 * reward in the gift table, stores each box's completion image by reward index, and marks the
 * active and completed days from the day and requirement counters. Each time the panel is shown it
 * checks those completion images again and decides whether the take and double-take buttons can be
 * used. Taking a reward, directly or after a finished rewarded ad, fires the daily update event,
 * asks the backend action to grant the reward, reports money rewards to analytics and closes the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIDailyPanel : BaseUI
    {
        [Header("Panel elements")]
        public GameObject dailyPopUp;
        public Transform gridDaily;
        public GameObject dailyAwardBox;
        public GameObject dailyAwardShipBox;

        [Space(2)]
        [Header("Buttons")]
        public Tapper takeIt;
        public Tapper takeItX2;

        public Button buttonBack;
        public Button buttonClose;

        [Space(2)]
        [Header("Sprites")]
        public Sprite[] shipClasses;

        public UIStartCounter DataForUI;
        /// <summary>
        /// Completion images keyed by reward index. OnSpawn fills this and OnShowCheck toggles the
        /// images, so OnSpawn must run before the panel is shown. Rewards that are neither money
        /// nor ship have no entry.
        /// </summary>
        private Dictionary<int, Image> completeDays;
        /// <summary>
        /// Day counter value, read in OnSpawn and read again in OnShowCheck.
        /// </summary>
        private int curDay;

        private void ClickOnBack()
        {
            App.UI.ShowDaily(false);
        }
        
        /// <summary>
        /// Categories 0, 1 and 2 map to the sprite at the same index; any other category falls back
        /// to the first sprite.
        /// </summary>
        private Sprite ClassShipSet(int category)
        {
            if (category == 0)
                return shipClasses[0];
            if (category == 1)
                return shipClasses[1];
            if (category == 2)
                return shipClasses[2];

            return shipClasses[0];
        }

        private void OnEnable()
        {
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each reward index can be added only once
        /// per built calendar.
        /// </summary>
        private void AddToComplete(int key, Image state)
        {
            completeDays.Add(key, state);
        }

        /// <summary>
        /// Shows the completion image for every day before the current reward and hides the rest,
        /// with the requirement counter deciding the boundary day. Example with a day counter of 3:
        /// the current reward is 2, keys 0 and 1 are shown by the first branch, key 2 is shown when
        /// the requirement is 0 or 1, and key 3 is hidden. With a day counter of 0 the current
        /// reward is -1 and every image is hidden.
        /// </summary>
        private void OnShowCheck()
        {
            var playerData = App.Backend.PlayerData;
            var dailies = App.Backend.DailyGifts;

            var req = dailies.RequirementCounter.GetValue(playerData);
            curDay = dailies.DaysCounter.GetValue(playerData);
            var currentReward = curDay - 1;

            foreach (var elem in completeDays)
            {
                if (elem.Key < currentReward && curDay != 0)
                    elem.Value.gameObject.SetActive(true);       //Старые выполненные награды
                else if (elem.Key == currentReward && req == 0)
                    elem.Value.gameObject.SetActive(true);
                else if (elem.Key < curDay && req == 0)
                    elem.Value.gameObject.SetActive(true);
                else if (elem.Key <= currentReward && req == 1)
                    elem.Value.gameObject.SetActive(true);
                else
                    elem.Value.gameObject.SetActive(false);
            }
        }

        protected override void OnShow()
        {
            OnShowCheck();

            var day = App.Backend.DailyGifts.DaysCounter.GetValue(App.Backend.PlayerData);

            // Doubling is offered only when a rewarded ad is ready and today's reward is not a
            // ship; past the rewards table, as in OnTake, there is none.
            takeItX2.gameObject.SetActive(App.Ads.IsReadyRewarded && day < App.Backend.Awards.Daily.Rewards.Count &&
                App.Backend.Awards.Daily.Rewards[day].Type != "ship");
            
            // Both take buttons accept taps only while the requirement counter is positive and the
            // day counter is at most 28. Otherwise they stay visible but are not interactable.
            var req = App.Backend.DailyGifts.RequirementCounter.GetValue(App.Backend.PlayerData);
            if (req > 0 && App.Backend.DailyGifts.DaysCounter.GetValue(App.Backend.PlayerData) <= 28)
            {
                takeIt.interactable = true;
                takeItX2.interactable = true;
            }
            else
            {
                takeIt.interactable = false;
                takeItX2.interactable = false;
            }
        }

        /// <summary>
        /// Binds the buttons and builds the boxes in reward-table order. Reward types other than
        /// money and ship are skipped and get no box.
        /// </summary>
        protected override void OnSpawn()
        {
            completeDays = new Dictionary<int, Image>();

            App.UIManager.Bind(buttonBack, UIEnums.UIDailyPanel_BackButton, ClickOnBack);
            App.UIManager.Bind(buttonClose, UIEnums.UIDailyPanel_CloseButton, ClickOnBack);

            var playerData = App.Backend.PlayerData;
            var dailies = App.Backend.DailyGifts;
            var rewards = dailies.Rewards;

            curDay = dailies.DaysCounter.GetValue(playerData);
            var req = dailies.RequirementCounter.GetValue(playerData);

            App.UIManager.Bind(takeIt, UIEnums.UIDailyPanel_OnTake, OnTake);
            App.UIManager.Bind(takeItX2, UIEnums.UIDailyPanel_OnTakeX2, OnTakeX2);

            var count = rewards.Count;

            for (int i = 0; i < count; i++)
            {
                switch (rewards[i].Type)
                {
                    case "money":
                        var resourceType = (rewards[i] as Common.Models.Reward.MoneyReward).Kind;
                        var total = (rewards[i] as Common.Models.Reward.MoneyReward).Value;

                        var index = i;

                        var itemBox = Instantiate(dailyAwardBox, gridDaily);

                        var info = itemBox.GetComponent<DailyAwardsBox>();
                        info.Init(total, resourceType, index);

                        AddToComplete(index, info.completeDay);

                        // The active day is the counter's day when the requirement is positive,
                        // and the day before it when the requirement is 0. Days below the counter
                        // are complete, and so is the counter's own day when the requirement is 0.
                        // Example: a counter of 2 with requirement 0 highlights box 1 and marks
                        // boxes 0, 1 and 2 complete; with requirement 1 it highlights box 2 and
                        // marks boxes 0 and 1.
                        if(curDay == index && req > 0)
                            info.SetActiveDay();
                        else if(curDay - 1 == index && req == 0)
                            info.SetActiveDay();
                        if (index < curDay)
                            info.SetCompleteDay();
                        if (curDay == index && req == 0)
                            info.SetCompleteDay();

                        break;
                    case "ship":
                        var modelID = (rewards[i] as Warship.Models.Rewards.ShipBuyReward).Model;
                        index = i;

                        var shipName = App.Backend.Ships[modelID].Name;
                        var shipSprite = App.ViewData.ShipIconHD(modelID);
                        var shipType = App.ViewData.ShipType(App.Backend.Ships[modelID].Category);
                        // The right-hand sprite of the category's type pair becomes the box
                        // background.
                        var shipBackGroundType = shipType.right;

                        itemBox = Instantiate(dailyAwardShipBox, gridDaily);

                        var shipInfo = itemBox.GetComponent<UIDailyAwardShipBox>();
                        shipInfo.InitShipBox(shipSprite, shipBackGroundType, shipName, index);

                        AddToComplete(index, shipInfo.completeDay);

                        // Same active and complete rules as the money box.
                        if (curDay == index && req > 0)
                            shipInfo.SetActiveDay();
                        else if (curDay - 1 == index && req == 0)
                            shipInfo.SetActiveDay();
                        if (index < curDay)
                            shipInfo.SetCompleteDay();
                        if (curDay == index && req == 0)
                            shipInfo.SetCompleteDay();

                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Grants today's reward. A negative day counter is treated as day 0. A day beyond the
        /// table logs an error and returns with the panel still open, after the update event has
        /// already been sent.
        /// </summary>
        private void OnTake()
        {
            UIExtensions.SendUpDateDailyEvent();

            var actions = (App.Backend.PlayerData.Actions.Root as Warship.Models.Actions.RootActions);
            var dayNum = App.Backend.DailyGifts.DaysCounter.GetValue(App.Backend.PlayerData);

            dayNum = dayNum < 0 ? 0 : dayNum;
            if (dayNum >= App.Backend.DailyGifts.Rewards.Count || dayNum < 0)
            {
                UnityEngine.Debug.LogError($"Current day {dayNum} is beyond count {App.Backend.DailyGifts.Rewards.Count} of daily rewards table!");
                return;
            }

            var nameReward = (App.Backend.DailyGifts.Rewards[dayNum] as IRewardView);
            
            var pathReward = $"daily_reward/{dayNum}";
            var nameScene = "daily_reward";

            // Passes false where OnTakeX2 passes the ad-readiness flag.
            var result = actions.Awards.Daily.TakeDailyReward(App.Backend.PlayerData, false);
            // Only money rewards are reported, and the amount is logged negated: a 50-unit reward
            // is sent as -50.
            if (result.Success && nameReward.GetType() == "money")
            {
                var price = new Common.Models.Price.MoneyPrice
                {
                    Kind = nameReward == null ? null : nameReward.GetKind(),
                    Value = -nameReward.GetValue()
                };
                AnalyticsData.ChangeMoney(pathReward, nameScene, price, this.name);
            }

            // Closes the panel whether or not the backend reported success.
            App.UI.ShowDaily(false);
        }

        /// <summary>
        /// Shows a rewarded ad and grants the reward only when the result is Finished. Any other
        /// result leaves the panel open and grants nothing.
        /// </summary>
        private void OnTakeX2()
        {
            // Readiness is captured when the button is tapped, before the ad plays. It is later
            // passed to TakeDailyReward and used to double the logged amount.
            var ready = App.Ads.IsReadyRewarded;
            App.Ads.ShowRewarded(result =>
            {
                AnalyticsData.VideoAdsWatchResult(result, this.name);

                if (result == UnityEngine.Advertisements.ShowResult.Finished)
                {
                    UIExtensions.SendUpDateDailyEvent();

                    var actions = (App.Backend.PlayerData.Actions.Root as Warship.Models.Actions.RootActions);
                    var dayNum = App.Backend.DailyGifts.DaysCounter.GetValue(App.Backend.PlayerData);

                    dayNum = dayNum < 0 ? 0 : dayNum;
                    if (dayNum >= App.Backend.DailyGifts.Rewards.Count || dayNum < 0)
                    {
                        UnityEngine.Debug.LogError($"Current day {dayNum} is beyond count {App.Backend.DailyGifts.Rewards.Count} of daily rewards table!");
                        return;
                    }

                    var nameReward = (App.Backend.DailyGifts.Rewards[dayNum] as IRewardView);

                    var pathReward = $"daily_reward/{dayNum}";
                    var nameScene = "daily_reward";

                    var takeResult = actions.Awards.Daily.TakeDailyReward(App.Backend.PlayerData, ready);
                    if (takeResult.Success && nameReward.GetType() == "money")
                    {
                        var price = new Common.Models.Price.MoneyPrice
                        {
                            Kind = nameReward == null ? null : nameReward.GetKind(),
                            Value = ready ? -nameReward.GetValue() * 2: -nameReward.GetValue()
                        };
                        AnalyticsData.ChangeMoney(pathReward, nameScene, price, this.name);
                    }
                    
                    App.UI.ShowDaily(false);
                }
            });
        }
    }
}
