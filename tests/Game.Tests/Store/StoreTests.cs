using System;
using System.Linq;
using DrataVia;
using Game.Tests.Harness;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Store
{
    /// <summary>
    /// Real-money purchases, ads and analytics on their stand-ins: the store answers unpaid unless the test pays, the
    /// receipt check holds no key, and the game server asks the store before buy_real.
    /// </summary>
    public class StoreTests
    {
        [Fact]
        public void BankProductEndsUnpaid() => Isolated.Run<StoreTests>(nameof(BankProductEndsUnpaidBody));

        /// <summary>The bank's gold pack (UIExternalBuyObject → UIBuyController.BuyProductForReal), tapped twice.</summary>
        public static void BankProductEndsUnpaidBody()
        {
            using (var game = TestGame.MainMenu())
            {
                var before = Goods(game.StoredPlayer());
                var buy = BankProduct(game);

                EndsUnpaid(game, "gold_1", () => TestGame.Tap(buy));
                EndsUnpaid(game, "gold_1", () => TestGame.Tap(buy));

                NothingCredited(game, before);
            }
        }

        [Fact]
        public void MenuPopupsAndRewardEndUnpaid() => Isolated.Run<StoreTests>(nameof(MenuPopupsAndRewardEndUnpaidBody));

        /// <summary>The screens that call Purchaser.Buy themselves: starter offer, premium popup, corsair popup, reward's premium.</summary>
        public static void MenuPopupsAndRewardEndUnpaidBody()
        {
            using (var game = TestGame.MainMenu())
            {
                var before = Goods(game.StoredPlayer());

                game.Click(UIEnums.UIMainMenu_StarterKitBox);
                game.RunSeconds(1);
                EndsUnpaid(game, "offer_1", () => game.Click(UIEnums.UIOffer_OnBuy));
                Assert.True(game.Shown<UIOffer>(), "offer stays open");
                game.Click(UIEnums.UIOffer_CloseButton);
                game.RunSeconds(1);

                game.Click(UIEnums.UIMainMenu_PremiumBuyButton);
                game.RunSeconds(1);
                EndsUnpaid(game, "premium_10", () => game.Click(UIEnums.UIPopUpPremium_Buy10DaysPremium));

                game.Click(UIEnums.UIMainMenu_CorsairButton);
                game.RunSeconds(1);
                EndsUnpaid(game, "corsair_7", () => game.Click(UIEnums.CorsairBuyPopUp_7DaysBuy));

                // The reward screen as the battle's end shows it (ShowRewardCommand).
                App.UI.ShowReward();
                game.RunSeconds(1);
                EndsUnpaid(game, "premium_10", () => game.Click(UIEnums.UIReward_collectGetPrem));
                Assert.True(game.Shown<UIReward>(), "reward not collected");

                NothingCredited(game, before);
            }
        }

        [Fact]
        public void RealMoneyShipEndsUnpaid() => Isolated.Run<StoreTests>(nameof(RealMoneyShipEndsUnpaidBody));

        /// <summary>Ship 15 is sold for real money: the shipyard's stats panel, then its ship view.</summary>
        public static void RealMoneyShipEndsUnpaidBody()
        {
            using (var game = TestGame.MainMenu())
            {
                var before = Goods(game.StoredPlayer());

                game.Click(UIEnums.UIMainMenu_ShipYard);
                game.RunSeconds(1);
                game.Click(UIEnums.UIShipYard_France);
                game.RunSeconds(1);
                game.Click(UIEnums.UIShipYardItem_clickOnShip, 15);
                game.RunSeconds(1);
                Assert.Equal(App.Purchaser.GetProductByShip(15).localizedPriceString, game.Panel<UIShipYardStats>().shipPrice.text);
                EndsUnpaid(game, "ship_15", () => game.Click(UIEnums.UIShipYardStats_buyButton));

                game.Click(UIEnums.UIShipYardStats_previewButton);
                game.RunSeconds(1);
                Assert.True(game.Shown<UIShipStatsShipView>(), "ship view");
                EndsUnpaid(game, "ship_15", () => game.Click(UIEnums.UIShipStatsShipView_buyButton));

                NothingCredited(game, before);
            }
        }

        [Fact]
        public void PaidPurchaseIsRefusedByReceiptCheck() => Isolated.Run<StoreTests>(nameof(PaidPurchaseIsRefusedByReceiptCheckBody));

        /// <summary>The store is paid, so ProcessPurchase gets a receipt; with no key it fails the check and nothing goes to the server.</summary>
        public static void PaidPurchaseIsRefusedByReceiptCheckBody()
        {
            using (var game = TestGame.MainMenu())
            {
                var before = Goods(game.StoredPlayer());
                var buy = BankProduct(game);

                FakeStore.SetPaid("gold_1");
                TestGame.Tap(buy);
                game.RunSeconds(1);

                Assert.Contains(game.Log, line => line.Contains("[Store] gold_1: paid"));
                Assert.Contains(game.Log, line => line.Contains("Purchaser: Receipt Invalid"));
                Assert.DoesNotContain(game.Log, line => line.Contains("Purchaser: Sending To Backend"));
                Assert.False(game.Shown<UIWait>(), "wait overlay");
                EndsUnpaid(game, "gold_1", () => TestGame.Tap(buy));
                NothingCredited(game, before);
            }
        }

        [Fact]
        public void BuyRealIsRefusedByServer() => Isolated.Run<StoreTests>(nameof(BuyRealIsRefusedByServerBody));

        /// <summary>
        /// buy_real with a token the store never paid: the server refuses and the failure callback runs; a real-money item
        /// bought as a plain shop item is refused too; with the server gone, the HTTP error runs the callback.
        /// </summary>
        public static void BuyRealIsRefusedByServerBody()
        {
            using (var game = TestGame.MainMenu())
            {
                var before = Goods(game.StoredPlayer());
                string ok = null, failed = null;

                App.Backend.Purchase("gold_1", "forged-token", id => ok = id, id => failed = id);
                game.RunUntil(() => ok != null || failed != null, "buy_real answer", 10);
                Assert.Equal("gold_1", failed);
                Assert.Null(ok);
                NothingCredited(game, before);

                // The same product bought through the action tree, as a tampered client would: the server credits nothing.
                App.Backend.Actions.Market.BuyItem(App.Backend.PlayerData, "purchases", "gold_1");
                game.RunSeconds(6);
                Assert.Equal(before, Goods(game.StoredPlayer()));

                failed = null;
                game.Start.Server.Dispose();
                App.Backend.Purchase("gold_1", "forged-token", id => ok = id, id => failed = id);
                game.RunUntil(() => ok != null || failed != null, "buy_real error", 40);
                Assert.Equal("gold_1", failed);
                Assert.Null(ok);
            }
        }

        [Fact]
        public void StarterOfferWindowFollowsFirstRun()
        {
            Isolated.Run<StoreTests>(nameof(StarterOfferWindowBody), 23, 0, "offer_1", "00:59:");
            Isolated.Run<StoreTests>(nameof(StarterOfferWindowBody), 25, 0, "offer_2", "23:59:");
            Isolated.Run<StoreTests>(nameof(StarterOfferWindowBody), 96, 72, "", "");
        }

        /// <summary>
        /// The first run was that many hours ago (PlayerPrefs of earlier runs); offer 2 was placed by a run that many
        /// hours ago (0: not yet, so this start places it from now). Offer 1 lasts a day from the first run, offer 2 a
        /// day from its placing; the menu's starter kit shows the open one and its time left, or hides.
        /// </summary>
        public static void StarterOfferWindowBody(int firstRunHoursAgo, int offer2HoursAgo, string open, string timeLeft)
        {
            var folder = TestGame.NewDataFolder();
            var now = DateTime.UtcNow;
            TestGame.WithPrefs(folder, () =>
            {
                PlayerPrefs.SetString("first_run_time", now.AddHours(-firstRunHoursAgo).Ticks.ToString());
                if (offer2HoursAgo > 0)
                {
                    PlayerPrefs.SetString("offer_2_starts", now.AddHours(-offer2HoursAgo).Ticks.ToString());
                    PlayerPrefs.SetString("offer_2_ends", now.AddHours(24 - offer2HoursAgo).Ticks.ToString());
                }
            });
            using (var game = TestGame.MainMenu(dataFolder: folder))
            {
                game.RunSeconds(1);
                var menu = game.Panel<UIMainMenu>();

                Assert.Equal(open, BackendEx.GetOffer()?.id ?? "");
                Assert.Equal(open != "", menu.StarterKitBox.gameObject.activeSelf);
                if (open != "")
                    Assert.StartsWith(timeLeft, menu.StarterKitTimeLeft.text);
                game.NoExceptions();
            }
        }

        [Fact]
        public void FreeGoldAfterWatchedAd() => Isolated.Run<StoreTests>(nameof(FreeGoldAfterWatchedAdBody));

        /// <summary>The menu's free gold: a rewarded ad watched to the end gives the award's gold and uses one of the day's views.</summary>
        public static void FreeGoldAfterWatchedAdBody()
        {
            using (var game = TestGame.MainMenu())
            {
                var gold = (int)game.StoredPlayer()["money"]["gold"];
                var views = App.Backend.Awards.FreeGold.Counters.PerDay.GetValue(App.Backend.PlayerData);

                game.Click(UIEnums.UIMainMenu_FreeGold);
                game.RunUntilStored(p => (int)p["money"]["gold"] != gold, "stored gold");

                Assert.Contains("[Log] [Ads] rewardedVideo: Finished", game.Log);
                Assert.Equal(gold + 2, (int)game.StoredPlayer()["money"]["gold"]);
                Assert.Equal(views - 1, App.Backend.Awards.FreeGold.Counters.PerDay.GetValue(App.Backend.PlayerData));
                Assert.Equal((gold + 2).ToString(), TestGame.Field<Text>(game.Panel<UIMoney>(), "_goldCount").text);
                game.NoExceptions();
            }
        }

        [Fact]
        public void SkippedAdGivesNoFreeGold() => Isolated.Run<StoreTests>(nameof(SkippedAdGivesNoFreeGoldBody));

        /// <summary>The same tap with the ad skipped: no gold, and the day's views are left as they were.</summary>
        public static void SkippedAdGivesNoFreeGoldBody()
        {
            using (var game = TestGame.MainMenu())
            {
                var before = Goods(game.StoredPlayer());
                var views = App.Backend.Awards.FreeGold.Counters.PerDay.GetValue(App.Backend.PlayerData);

                Advertisement.NextResult = ShowResult.Skipped;
                game.Click(UIEnums.UIMainMenu_FreeGold);

                Assert.Contains("[Log] [Ads] rewardedVideo: Skipped", game.Log);
                Assert.Equal(views, App.Backend.Awards.FreeGold.Counters.PerDay.GetValue(App.Backend.PlayerData));
                NothingCredited(game, before);
            }
        }

        [Fact]
        public void SignInEventReachesEveryAnalytics() => Isolated.Run<StoreTests>(nameof(SignInEventReachesEveryAnalyticsBody));

        /// <summary>The Google sign-in raises play_games_accept; the fan-out hands it to Unity Analytics, AppsFlyer and AppMetrica.</summary>
        public static void SignInEventReachesEveryAnalyticsBody()
        {
            using (var game = TestGame.Run())
            {
                game.RunUntil(() => game.Log.Contains("[Log] [AppMetrica] play_games_accept"), "sign-in event");

                Assert.Contains("[Log] [UnityAnalytics] play_games_accept {}", game.Log);
                Assert.Contains("[Log] [AppsFlyer] play_games_accept ", game.Log);
                game.NoExceptions();
            }
        }

        /// <summary>The bank's gold tab, opened from the money header; its product's buy button.</summary>
        static Button BankProduct(TestGame game)
        {
            game.Click(UIEnums.UIMoney_btn);
            game.RunSeconds(1);
            game.Panel<UIBank>().goldButton.isOn = true;
            game.RunSeconds(1);
            return TestGame.Field<Button>(game.Panel<UIBank>().GetComponentInChildren<UIResourceShopProduct>(), "_buyBtn");
        }

        /// <summary>
        /// `buy` starts a purchase of the product, which the store answers unpaid: the wait overlay is gone and the
        /// Purchaser is ready for the next purchase.
        /// </summary>
        static void EndsUnpaid(TestGame game, string product, Action buy)
        {
            Func<string, int> count = text => game.Log.Count(line => line.Contains(text));
            var started = count("Purchaser: Initiate Purchase \"" + product + "\"");
            var declined = count("[Store] " + product + ": not paid");
            buy();
            game.RunSeconds(1);
            Assert.Equal(started + 1, count("Purchaser: Initiate Purchase \"" + product + "\""));
            Assert.Equal(declined + 1, count("[Store] " + product + ": not paid"));
            Assert.False(game.Shown<UIWait>(), "wait overlay");
            Assert.Equal(Purchaser.PurchaseStates.Failed, TestGame.Field<Purchaser.PurchaseStates>(App.Purchaser, "state"));
        }

        /// <summary>What a purchase could credit: money, ships, chests, premium and awards (corsair patents).</summary>
        static string Goods(JObject player)
        {
            return new JObject { { "money", player["money"] }, { "ships", player["ships"] }, { "chests", player["chests"] }, { "premium", player["premium"] }, { "awards", player["awards"] } }.ToString();
        }

        /// <summary>After the next sync, neither the client's profile nor the stored one has gained anything.</summary>
        static void NothingCredited(TestGame game, string before)
        {
            game.RunSeconds(6);
            Assert.Equal(before, Goods(game.StoredPlayer()));
            Assert.Equal(before, Goods(TestGame.Field<JObject>(App.Backend.PlayerData, "_player")));
            game.NoExceptions();
        }
    }
}
