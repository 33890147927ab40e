/*
 * Builds analytics events for game actions and passes them to App.Analytics. Each method logs its
 * inputs and builds its event-specific keys; all but Event start from a new dictionary, while
 * Event uses the one the caller passes. AppendParameters then merges in shared player context such
 * as level, profile id, battle count, premium days, registration date and payer flag. That context
 * is read from App.Backend even when App.Analytics is null and the event is dropped, so backend
 * player data must be loaded before any call. Only Event and FinishedTutorialStep also call
 * ForceSend after queuing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Models.Price;
using Common.Models.Results;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Assertions;

namespace DrataVia
{
    public static class AnalyticsData
    {
        /// <summary>
        /// The shared keys are added into the caller's own dictionary, so that dictionary is
        /// changed by the call. It must not already hold any of those keys, since Dictionary.Add
        /// throws ArgumentException on a duplicate.
        /// </summary>
        public static void Event(string eventName, Dictionary<string, object> eventParameters)
        {
            #region Logs
            
            Debug.Log($"AnalyticsData Generic Event: eventName = {eventName}");
            
            #endregion
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
            
            // Asks the analytics service to send what it has queued right away, just after this
            // event is added.
            App.Analytics?.ForceSend();
        }

        public static void ChangeMoney(string path, string category, MoneyPrice price, string windowName)
        {
            #region Logs

            Debug.Log($"AnalyticsData SpendMoney: " +
                $"path = {path}, " +
                $"price.Kind = {price.Kind}, " +
                $"price.Value = {price.Value}, " +
                $"windowName = {windowName}");
            
            #endregion
            
            var eventParameters = new Dictionary<string, object>();
            string eventName = string.Empty;

            // The event name comes from the currency kind: "silver" gives soft_currency, "gold"
            // gives hard_currency, and "ruby" and "point" both give ruby_currency.
            switch (price.Kind)
            {
                case "silver": eventName = "soft_currency"; break;
                case "gold":  eventName = "hard_currency"; break;
                case "ruby":
                case "point": eventName = "ruby_currency"; break;
                // An unknown kind still sends an event, named after the kind itself, so "token"
                // becomes "token_currency", and an error is logged.
                default:
                    Debug.LogError($"AnalyticsData SpendMoney: price.Kind = {price.Kind} - this is unknown kind of money");
                    eventName = $"{price.Kind}_currency"; 
                    break;
            }
                
            eventParameters.Add("item_id", path);
            // The value is sent negated, so a price of 50 is reported as -50.
            eventParameters.Add("value", -price.Value);
            eventParameters.Add("category", category);
            eventParameters.Add("screen", windowName);
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
        }

        public static void Purchase(ProductData productData)
        {
            #region Logs
            
            Debug.Log($"AnalyticsData Purchase: " +
                $"inapp_id = {productData.id}, " +
                $"transaction_id = {productData.prod.transactionID}, " +
                $"price = {productData.localizedPrice.ToString()}");
            
            #endregion
            
            var eventParameters = new Dictionary<string, object>();
            string eventName = "transaction";
                
            eventParameters.Add("inapp_id", productData.id);
            eventParameters.Add("currency", productData.isoCurrencyCode);
            // The price goes out as the string form of localizedPrice, next to the ISO currency
            // code, not as a number.
            eventParameters.Add("price", productData.localizedPrice.ToString());
            eventParameters.Add("transaction_id", productData.prod.transactionID);
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
        }

        /// <summary>
        /// Builds a new dictionary on each call from the current backend state. Callers merge it
        /// with Add, so none of its six keys (level, profileID, battles, premium_status, reg_date,
        /// payer) may also be used as an event-specific key.
        /// </summary>
        private static Dictionary<string, object> AppendParameters()
        {
            var parameters = new Dictionary<string, object>();
            
            parameters.Add("level", App.Backend.PlayerLevel);
            parameters.Add("profileID", App.Backend.PlayerData.Player.Id);
            parameters.Add("battles", App.Backend.Battles);

            // Remaining premium time is the end time minus the backend's Now, not the device
            // clock.
            var durationPremium = App.Backend.PlayerData.Player.Premium.EndTime - App.Backend.PlayerData.Now;
            
            Debug.Log($"AnalyticsData AppendParameters: remaining premium days = {durationPremium.TotalDays}, rounded = {Mathf.CeilToInt((float)durationPremium.TotalDays)}");
            
            // Remaining days are rounded up: 1.2 days gives 2 and 0.1 gives 1. An expired premium
            // gives zero or less, so -0.5 days gives 0 and -1.5 gives -1.
            parameters.Add("premium_status", Mathf.CeilToInt((float)durationPremium.TotalDays));
            // ToShortDateString formats by the current culture, so the same date can be sent in
            // different formats on different devices.
            parameters.Add("reg_date", App.Backend.PlayerData.Player.Statistics.InitializeTime.ToShortDateString());
            parameters.Add("payer", BackendEx.WasRealMoneySpent());
            return parameters;
        }

        public static void ChestOpen(string chestKind, string rewardName)
        {
            #region Logs

            Debug.Log($"AnalyticsData ChestOpen: chestKind = {chestKind}, rewardName = {rewardName}");
            
            #endregion
            
            var eventParameters = new Dictionary<string, object>();
            string eventName = "open_chest";
                
            eventParameters.Add("type", chestKind);
            eventParameters.Add("reward", rewardName);
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
        }

        public static void PremiumAdd(int minutes)
        {
            #region Logs
            
            Debug.Log($"AnalyticsData PremiumAdd: value = {minutes}");
            
            #endregion

            var eventParameters = new Dictionary<string, object>();
            string eventName = "premium_activation";
                
            // Minutes are sent exactly as passed in, with no conversion to days as premium_status
            // uses.
            eventParameters.Add("minutes", minutes);
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
        }
        
        public static void CorsairPatentAdd(int minutes)
        {
            #region Logs
            
            Debug.Log($"AnalyticsData CorsairPatentAdd: value = {minutes}");
            
            #endregion

            var eventParameters = new Dictionary<string, object>();
            string eventName = "corsair_patent_activation";
                
            eventParameters.Add("minutes", minutes);
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
        }

        public static void VideoAdsWatchResult(ShowResult result, string place)
        {
            #region Logs
            
            Debug.Log($"AnalyticsData VideoAdsWatchResult: result = {result}, place = {place}");
            
            #endregion
            
            var eventParameters = new Dictionary<string, object>();
            string eventName = "video_ads_watch";
                
            eventParameters.Add("placement", place);
            // ShowResult is sent by its enum name.
            eventParameters.Add("result", result.ToString());
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
        }

        public static void CannonUpgradeResult(bool result, string ship, string weapon, string stat_name, int stat_lvl)
        {
            #region Logs
            
            Debug.Log($"AnalyticsData CannonUpgradeResult: result = {result}, " +
                $"ship = {ship}, weapon = {weapon}, stat_name = {stat_name}, stat_lvl = {stat_lvl}");
            
            #endregion
            
            var eventParameters = new Dictionary<string, object>();
            string eventName = "upgrade_attempt";
                
            // The bool outcome is sent as the text "success" or "fail".
            eventParameters.Add("result", (result == true) ? "success" : "fail");
            eventParameters.Add("ship", ship);
            eventParameters.Add("weapon", weapon);
            eventParameters.Add("stat", stat_name);
            eventParameters.Add("stat_lvl", stat_lvl);
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
        }

        public static void ShipUpgradeStart(string ship, string stat_name, int stat_lvl)
        {
            #region Logs
            
            Debug.Log($"AnalyticsData ShipUpgradeStart: " +
                $"ship = {ship}, stat_name = {stat_name}, stat_lvl = {stat_lvl}");
            
            #endregion
            
            var eventParameters = new Dictionary<string, object>();
            string eventName = "ship_upgrade";
                
            eventParameters.Add("ship", ship);
            eventParameters.Add("stat", stat_name);
            eventParameters.Add("stat_lvl", stat_lvl);
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
        }

        public static void NewLevel(int hard_balance, int soft_balance, int ruby_balance)
        {
            #region Logs
            
            Debug.Log($"AnalyticsData NewLevel: " +
                $"hard_balance = {hard_balance}, soft_balance = {soft_balance}, ruby_balance = {ruby_balance}");
            
            #endregion
            
            var eventParameters = new Dictionary<string, object>();
            string eventName = "level_up";
                
            // The balances are reported as given, with hard, soft and ruby named to match the
            // gold, silver and ruby/point mapping in ChangeMoney.
            eventParameters.Add("hard_balance", hard_balance);
            eventParameters.Add("soft_balance", soft_balance);
            eventParameters.Add("ruby_balance", ruby_balance);
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
        }

        public static void BattleStart(Match match)
        {
            #region Logs
            
            Debug.Log($"AnalyticsData BattleStart: match.RoomName = {match.RoomName}, " +
                $"game_mode = {(BattleModes)match.SelectedMode}, map = {match.MapName}");
            
            #endregion
            
            var eventParameters = new Dictionary<string, object>();
            string eventName = "player_battle_start";
            
            eventParameters.Add("battle_id", match.RoomName);
            // SelectedMode is cast to BattleModes and sent by name. A value with no matching enum
            // member is sent as its number.
            eventParameters.Add("game_mode", ((BattleModes)match.SelectedMode).ToString());
            eventParameters.Add("map", match.MapName);
            // Morale is read from the backend at the moment the battle starts.
            eventParameters.Add("morale", App.Backend.PlayerMorale);
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
        }

        /// <summary>
        /// quitReason defaults to Normal, which is the only value that reports survival time as
        /// duration.
        /// </summary>
        public static void BattleEnd(Match match, QuitReason quitReason = QuitReason.Normal)
        {
            #region Logs
            
            Debug.Log($"AnalyticsData BattleEnd: " +
                $"match.RoomName = {match?.RoomName}, " +
                $"game_mode = {((BattleModes)match.SelectedMode)}, quitReason = {quitReason}");
            
            #endregion
            
            var eventParameters = new Dictionary<string, object>();
            string eventName = "player_battle_finish";
            
            eventParameters.Add("battle_id", match.RoomName);
            eventParameters.Add("damage", match.Damage);
            
            // A Normal finish reports SurvivalTime, the time until death. Any other reason reports
            // MatchTime, the time until leaving. For example, a Disconnect after 95.8 s sends 95,
            // since the int cast truncates.
            if (quitReason == QuitReason.Normal)
            {
                eventParameters.Add("duration", (int)match.SurvivalTime.TotalSeconds);
                #region Logs
                Debug.LogFormat($"AnalyticsData BattleEnd: time until death (seconds) = {(int)match.SurvivalTime.TotalSeconds}");
                #endregion
            }
            else
            {
                eventParameters.Add("duration", (int)match.MatchTime.TotalSeconds);
                #region Logs
                Debug.LogFormat($"AnalyticsData BattleEnd: time until drop from match (seconds) = {(int)match.MatchTime.TotalSeconds}");
                #endregion
            }
            
            eventParameters.Add("finish_reason", quitReason.ToString());
            #region Logs
            Debug.LogFormat($"AnalyticsData BattleEnd: finish_reason = {quitReason.ToString()}");
            #endregion
            
            eventParameters.Add("game_mode", ((BattleModes)match.SelectedMode).ToString());
            eventParameters.Add("control_mode_change", match.InputModeChangedTimes);
            #region Logs
            Debug.LogFormat($"AnalyticsData BattleEnd: control_mode_change (times) = {match.InputModeChangedTimes}");
            #endregion

            // Time spent in the current control mode since its last change is not yet in the
            // totals, so it is added here using the backend clock. If Hybrid has been active for
            // the last 40 s, the Hybrid entry gains 40 before formatting.
            var inputModeTimeUsed = match.InputModeTimeUsed;
            if (match.LastTimeControlsChanged != App.Backend.PlayerData.Now)
            {
                inputModeTimeUsed[App.BattleInput.CurrentInput] += (App.Backend.PlayerData.Now - match.LastTimeControlsChanged).TotalSeconds;
            }

            // Seconds per mode in the fixed order classic/hybrid/steering, each truncated, for
            // example "120/40/0".
            var controlModeTimeString = $"{(int)inputModeTimeUsed[TypeControl.Classic]}/{(int)inputModeTimeUsed[TypeControl.Hybrid]}/{(int)inputModeTimeUsed[TypeControl.Steering]}";
            
            eventParameters.Add("control_mode_time", controlModeTimeString);
            #region Logs
            Debug.LogFormat($"AnalyticsData BattleEnd: control_mode_time (seconds) = {controlModeTimeString}");
            #endregion
            
            eventParameters.Add("kills", match.Kills);
            eventParameters.Add("map", match.MapName);
            
            // Control mode is the input active at battle end. Any TypeControl value other than
            // these three throws ArgumentOutOfRangeException, so a new mode needs a case here as
            // well as in the time string above.
            switch (App.BattleInput.CurrentInput)
            {
                case TypeControl.Classic: eventParameters.Add("control_mode", "classic"); break;
                case TypeControl.Hybrid: eventParameters.Add("control_mode", "hybrid"); break;
                case TypeControl.Steering: eventParameters.Add("control_mode", "steering"); break;
                default: throw new ArgumentOutOfRangeException();
            }
            
            eventParameters.Add("player_result", match.Result.ToString());

            if (match != null)
            {
                // Rewards are computed from the match's damage and kills through
                // BackendEx.CalcRewards. Silver is sent as soft_reward and gold as hard_reward.
                var rewards = BackendEx.CalcRewards(match.Damage, match.Kills);
                eventParameters.Add("soft_reward", rewards.money.Silver);
                eventParameters.Add("hard_reward", rewards.money.Gold);
                eventParameters.Add("exp_reward", rewards.exp);
            }
            
            // The morale multiplier is sent as a percent bonus: 1.25 gives 25, 1.0 gives 0, and a
            // multiplier below 1 gives a negative value.
            int moraleBonus = Mathf.RoundToInt((float)(App.Backend.GetMoraleMult() - 1) * 100); 
            eventParameters.Add("reward_bonus", moraleBonus);
            
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
        }

        public static void FinishedTutorialStep(TutorialEnums stepType, string stepName, string segmentName)
        {
            #region Logs
            
            Debug.Log($"AnalyticsData TutorialStep: stepType = {stepType}, stepName = {stepName}, segmentName = {segmentName}");
            
            #endregion

            var eventParameters = new Dictionary<string, object>();
            string eventName = "tutorial";

            // The step number is padded to two digits and spaces in the names become underscores,
            // all joined by double underscores. Step 3 with "Open Map" and "Intro Part" gives
            // "03__Open_Map__Intro_Part", and numbers of 100 or more keep all their digits.
            var finalString = ((int)stepType).ToString("D2") + "__" + stepName.ToString().Replace(" ", "_") + "__" + segmentName.ToString().Replace(" ", "_");
            Debug.Log($"AnalyticsData TutorialStep: finalString = {finalString}");
            
            eventParameters.Add("step", $"{finalString}");
                
            AppendParameters().ToList().ForEach(param => eventParameters.Add(param.Key, param.Value));
            App.Analytics?.Event(eventName, eventParameters);
            
            // Sent right away, as in Event.
            App.Analytics?.ForceSend();
        }

        /// <summary>
        /// Why the player left a battle. It is sent by name as finish_reason, and only Normal
        /// selects survival time for duration.
        /// </summary>
        public enum QuitReason
        {
            Disconnect,
            Leave,
            CloseGame,
            Normal
        }
    }
}
