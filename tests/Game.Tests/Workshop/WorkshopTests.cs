/*
 * Each test opens the workshop from the main menu of a fresh game, taps its buttons through the
 * harness as a player would, then waits for the server's stored profile to change and compares it,
 * the panel's private fields and the log with the prices listed on the class. The silver figures
 * start from 10000 (the 200-silver hull leaves 9800) and the gold from 200 (the 50-gold sail
 * leaves 150). The Count helper must be called before the click whose events it counts, and
 * MoveEnd changes the client's and the server's copies of the upgrade's end together.
 */
using System;
using System.Linq;
using DrataVia;
using Game.Tests.Harness;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Workshop
{
    /// <summary>
    /// The workshop opened from the main menu's upgrade button on the current ship (ship 1, the Sloop: hull level 1 costs
    /// 200 silver over 60 s or 5 gold at once, each gun characteristic level 100 silver at 100 %, the premium cannons 500
    /// silver, the second sail skin 50 gold), its buttons tapped as the player would, and the profile the server stores.
    /// </summary>
    public class WorkshopTests
    {
        /// <summary>
        /// Each fact runs its Body by name through Isolated.Run, so every test starts from its own
        /// game and data.
        /// </summary>
        [Fact]
        public void PartUpgradeFinishesByTime() => Isolated.Run<WorkshopTests>(nameof(PartUpgradeFinishesByTimeBody));

        public static void PartUpgradeFinishesByTimeBody()
        {
            using (var game = Workshop())
            {
                // Subscribed before the click, so only events raised by this tap and its timer are
                // counted.
                var upStaff = Count(EventLogic.UpStaff);
                var timeEnd = Count(EventLogic.UpgradeTimeEnd);
                game.Click(UIEnums.UIWorkshop_upStaff);
                // The stored level is already 1 while the timer runs; the panel's partLevel still
                // reads 0 until the time ends.
                var stored = game.RunUntilStored(p => (int)p["ships"]["1"]["hull"]["level"] == 1, "hull upgrade stored");

                Assert.True((DateTime)stored["ships"]["1"]["hull"]["time"] > DateTime.UtcNow, "the upgrade runs on the stored timer");
                Assert.Equal(9800, (int)stored["money"]["silver"]);
                Assert.Equal(1, upStaff());
                Assert.Contains(game.Log, line => line.Contains("AnalyticsData ShipUpgradeStart: ship = Sloop, stat_name = hull, stat_lvl = 1"));
                Assert.Equal("0", Text(game, "partLevel"));
                Assert.True(Field<Text>(game, "timer").gameObject.activeSelf, "timer shown");

                // An end one second in the past makes the running timer expire on the next frames;
                // two seconds of game time let UpgradeTimeEnd fire exactly once and the panel
                // refresh.
                MoveEnd(game, DateTime.UtcNow.AddSeconds(-1));
                game.RunSeconds(2);

                Assert.Equal(1, timeEnd());
                Assert.Equal("1", Text(game, "partLevel"));
                Assert.False(Field<Text>(game, "timer").gameObject.activeSelf, "timer hidden");
                Assert.True(Field<Button>(game, "upStaffButton").gameObject.activeSelf, "upgrade offered again");
                Assert.Equal(1, (int)game.StoredPlayer()["ships"]["1"]["hull"]["level"]);
                game.NoExceptions();
            }
        }

        /// <summary>
        /// The skip price scales with the time left, so the end is first moved to about 30 s from
        /// now.
        /// </summary>
        [Fact]
        public void PartUpgradeFinishedAtOnceForGold() => Isolated.Run<WorkshopTests>(nameof(PartUpgradeFinishedAtOnceForGoldBody));

        /// <summary>Half the time left: the shown price (the instant price times the share left) is what the server takes.</summary>
        public static void PartUpgradeFinishedAtOnceForGoldBody()
        {
            using (var game = Workshop())
            {
                var skipStaff = Count(EventLogic.SkipStaff);
                var timeEnd = Count(EventLogic.UpgradeTimeEnd);
                game.Click(UIEnums.UIWorkshop_upStaff);
                game.RunUntilStored(p => (int)p["ships"]["1"]["hull"]["level"] == 1, "hull upgrade stored");
                // About half of the 60 s is left, so the instant price of 5 gold falls to about
                // 2.5, and the panel is expected to show 3.
                MoveEnd(game, DateTime.UtcNow.AddSeconds(30));
                game.RunSeconds(3);

                Assert.Equal("3", Text(game, "skipPrice"));
                game.Click(UIEnums.UIWorkshop_skipStaff);
                // Finishing clears the timer: the stored time is either null or missing, and both
                // count as JTokenType.Null here.
                var stored = game.RunUntilStored(p => (p["ships"]["1"]["hull"]["time"]?.Type ?? JTokenType.Null) == JTokenType.Null, "finish stored");

                // The server takes the 3 gold shown, and UpgradeTimeEnd is not raised for an
                // upgrade finished this way.
                Assert.Equal(197, (int)stored["money"]["gold"]);
                Assert.Equal(1, (int)stored["ships"]["1"]["hull"]["level"]);
                Assert.Equal(1, skipStaff());
                Assert.Equal(0, timeEnd());
                Assert.Equal("1", Text(game, "partLevel"));
                Assert.False(Field<Button>(game, "skipStaffButton").gameObject.activeSelf, "skip hidden");
                game.NoExceptions();
            }
        }

        [Fact]
        public void WeaponUpgradeRolls() => Isolated.Run<WorkshopTests>(nameof(WeaponUpgradeRollsBody));

        /// <summary>The installed cannons' damage: paid, rolled on the profile's seeds (the server rolls the same), raised.</summary>
        public static void WeaponUpgradeRollsBody()
        {
            using (var game = Workshop())
            {
                // Opens the cannons tab; the price and level labels are read only after a second
                // has passed for it to fill.
                game.Click(UIEnums.UIWorkshop_UpgradeCannons);
                game.RunSeconds(1);
                Assert.Equal("100", Text(game, "damagePrice"));
                game.Click(UIEnums.UIWorkshop_UpDmg);
                var stored = game.RunUntilStored(p => (int)p["ships"]["1"]["main"]["ft36"]["damage"]["level"] == 1, "damage upgrade stored");

                Assert.Equal(9900, (int)stored["money"]["silver"]);
                // The roll consumes the profile's seed on both sides, so the client's rnd20 must
                // equal the stored one afterwards.
                Assert.Equal(App.Backend.PlayerData.Read<int>("randoms/rnd20"), (int)stored["randoms"]["rnd20"]);
                Assert.Equal("1", Text(game, "damageLevel"));
                Assert.Contains(game.Log, line => line.Contains("AnalyticsData CannonUpgradeResult: result = True, ship = Sloop, weapon = ft36, stat_name = damage, stat_lvl = 1"));
                game.NoExceptions();
            }
        }

        [Fact]
        public void PremiumCannonsBoughtAndInstalled() => Isolated.Run<WorkshopTests>(nameof(PremiumCannonsBoughtAndInstalledBody));

        /// <summary>
        /// Buying the premium cannons both adds ft42 to the available list and installs it at once.
        /// </summary>
        public static void PremiumCannonsBoughtAndInstalledBody()
        {
            using (var game = Workshop())
            {
                game.Click(UIEnums.UIWorkshop_UpgradeCannons);
                game.RunSeconds(1);
                Assert.Equal("500", Text(game, "premiumPrice"));
                game.Click(UIEnums.UIWorkshop_BuyPremiumCannon);
                var stored = game.RunUntilStored(p => (string)p["ships"]["1"]["main"]["installed"] == "ft42", "premium cannons installed");

                // The bought cannons are appended after the ship's starting ft36.
                Assert.Equal(new[] { "ft36", "ft42" }, stored["ships"]["1"]["main"]["available"].Select(t => (string)t));
                Assert.Equal(9500, (int)stored["money"]["silver"]);
                Assert.False(Field<Button>(game, "buyPremiumButton").gameObject.activeSelf, "buy hidden");
                game.NoExceptions();
            }
        }

        [Fact]
        public void SailSkinBoughtAndInstalled() => Isolated.Run<WorkshopTests>(nameof(SailSkinBoughtAndInstalledBody));

        /// <summary>The paint tab's sails list (sorted by price: the free skin, then the 50 gold one): pick, buy, then use.</summary>
        public static void SailSkinBoughtAndInstalledBody()
        {
            using (var game = Workshop())
            {
                // The paint tab opens the customization panel, which shows the sails list first.
                game.Click(UIEnums.UIWorkshop_UpgradePaint);
                game.RunSeconds(1);
                Assert.True(game.Shown<UICustomization>(), "customization shown");
                // Index 1 is the 50-gold skin, the second item in the price-sorted list.
                game.Click(UIEnums.UICustomizationItem_OnClick, 1);
                game.RunSeconds(1);
                // The same button first buys the picked skin (the installed skin stays 0), then a
                // second tap installs it at no further cost.
                game.Click(UIEnums.UICustomization_SetBuyCustomization);
                var stored = game.RunUntilStored(p => p["ships"]["1"]["skins"].Count() == 2, "skin bought");
                Assert.Equal(150, (int)stored["money"]["gold"]);
                Assert.Equal(0, (int)stored["ships"]["1"]["skin"]);

                game.Click(UIEnums.UICustomization_SetBuyCustomization);
                stored = game.RunUntilStored(p => (int)p["ships"]["1"]["skin"] == 1, "skin installed");
                Assert.Equal(150, (int)stored["money"]["gold"]);

                // Leaving the paint tab must also close the customization panel.
                game.Click(UIEnums.UIWorkshop_UpgradeHull);
                game.RunSeconds(1);
                Assert.False(game.Shown<UICustomization>(), "customization closed with its tab");
                game.NoExceptions();
            }
        }

        [Fact]
        public void FlagBoughtAndInstalled() => Isolated.Run<WorkshopTests>(nameof(FlagBoughtAndInstalledBody));

        /// <summary>The paint tab's flags (the free flag, then flag 1 for 20 gold with +10 % silver): refused with 10 gold, then bought and used.</summary>
        public static void FlagBoughtAndInstalledBody()
        {
            // With 10 gold the 20-gold flag is unaffordable, so the first buy has to be refused.
            using (var game = Workshop(p => { p["money"]["gold"] = 10; }))
            {
                game.Click(UIEnums.UIWorkshop_UpgradePaint);
                game.RunSeconds(1);
                var customization = game.Panel<UICustomization>();
                // Setting isOn from code raises the toggle's change event, which switches the
                // panel to the flags list.
                TestGame.Field<Toggle>(customization, "_showFlagsButton").isOn = true;
                game.RunSeconds(1);
                var cells = customization.GetComponentsInChildren<UICustomizationItem>();
                // Each cell's data comes from its private _content, in the order the list shows:
                // index 0 is the free flag.
                var items = cells.Select(i => TestGame.Field<FlagItemData>(i, "_content")).ToList();
                Assert.True(items[0].IsBought && items[0].IsSet, "flag 0 owned and installed");
                Assert.Equal((20, false, SkinsUIMapper.FlagsEffectsMap.Money), (items[1].Price, items[1].IsBought, items[1].Effect.Kind));
                Assert.Equal("+ 10%", TestGame.Field<Text>(cells[1], "_firstCountText").text);

                game.Click(UIEnums.UICustomizationItem_OnClick, 1);
                game.RunSeconds(1);
                game.Click(UIEnums.UICustomization_SetBuyCustomization);
                // The refusal is checked after six seconds: the no-money dialog is up and the
                // stored flags still hold only flag 0.
                game.RunSeconds(6);
                Assert.True(App.UI.DialogWindow.gameObject.activeSelf, "no-money message shown");
                Assert.Equal(new[] { 0 }, game.StoredPlayer()["ships"]["1"]["flags"].Select(t => (int)t));

                // Gold is raised on the client and on the server alike, so the client's check and
                // the server's purchase agree on 100.
                App.Backend.PlayerData.Update("money/gold", 100);
                game.Start.Server.ChangePlayer(App.Backend.PlayerData.Player.Id, p => p.Update("money/gold", 100));
                game.Click(UIEnums.UICustomization_SetBuyCustomization);
                var stored = game.RunUntilStored(p => p["ships"]["1"]["flags"].Count() == 2, "flag bought");
                Assert.Equal(80, (int)stored["money"]["gold"]);
                game.Click(UIEnums.UICustomization_SetBuyCustomization);
                stored = game.RunUntilStored(p => (int)p["ships"]["1"]["flag"] == 1, "flag installed");
                Assert.Equal(80, (int)stored["money"]["gold"]);

                // Setting isOn to the value it already has raises no event, so the sails toggle is
                // turned off and then on to force the switch back to sails.
                var sails = TestGame.Field<Toggle>(customization, "_showSailsButton");
                sails.isOn = false;
                sails.isOn = true;
                Assert.Equal(CustomizationType.Sails, customization.CustomizationType);
                game.NoExceptions();
            }
        }

        [Fact]
        public void UpgradeWithoutMoneyOffersBank() => Isolated.Run<WorkshopTests>(nameof(UpgradeWithoutMoneyOffersBankBody));

        /// <summary>No silver for the hull: nothing is paid or started, NoMoney's message links to the bank's silver page.</summary>
        public static void UpgradeWithoutMoneyOffersBankBody()
        {
            // 150 silver is 50 short of the hull's 200.
            using (var game = Workshop(p => { p["money"]["silver"] = 150; }))
            {
                var upStaff = Count(EventLogic.UpStaff);
                game.Click(UIEnums.UIWorkshop_upStaff);
                // Six seconds is the wait allowed for the refusal dialog to appear.
                game.RunSeconds(6);

                var dialog = App.UI.DialogWindow;
                Assert.True(dialog.gameObject.activeSelf, "message shown");
                Assert.Equal("Not enough money.", TestGame.Field<Text>(dialog, "_descriptionTextMessage").text);
                var stored = game.StoredPlayer();
                // Nothing was started or paid: level 0, no timer and the silver unchanged.
                Assert.Equal(0, (int)stored["ships"]["1"]["hull"]["level"]);
                Assert.Null(stored["ships"]["1"]["hull"]["time"]);
                Assert.Equal(150, (int)stored["money"]["silver"]);
                Assert.Equal(0, upStaff());

                // The dialog's link button leads to the bank, opened on its silver page.
                TestGame.Field<Button>(dialog, "_linkBtn").onClick.Invoke();
                game.RunSeconds(1);
                Assert.Equal(UIRoot.UIState.Bank, App.UI.State);
                Assert.True(game.Panel<UIBank>().silverButton.isOn, "silver page");
                game.NoExceptions();
            }
        }

        /// <summary>The main menu of a player past the tutorial (with `change` on the stored profile), then the workshop.</summary>
        static TestGame Workshop(Action<JObject> change = null)
        {
            // The change is applied to the stored profile before the game starts, so the main menu
            // shows it.
            var game = TestGame.MainMenu(change);
            game.Click(UIEnums.UIMainMenu_upgradeButton);
            game.RunSeconds(1);
            Assert.True(game.Shown<UIWorkshop>(), "workshop shown");
            return game;
        }

        /// <summary>Moves the end of the running hull upgrade on the client and on the stored profile, instead of waiting.</summary>
        static void MoveEnd(TestGame game, DateTime end)
        {
            // Both the client copy and the server copy get the same end, so the client's timer and
            // the server's checks see one time.
            App.Backend.PlayerData.Update("ships/1/hull/time", end);
            game.Start.Server.ChangePlayer(App.Backend.PlayerData.Player.Id, p => p.Update("ships/1/hull/time", end));
        }

        /// <summary>How many times the event has been raised since this call.</summary>
        static Func<int> Count(EventLogic e)
        {
            // The handler is never unsubscribed; the closure keeps counting for the rest of the
            // isolated run.
            int count = 0;
            App.EventsManager.Subscribe(e, (sender, args) => count++);
            return () => count;
        }

        static T Field<T>(TestGame game, string name)
        {
            // Reads a private field of the workshop panel by name.
            return TestGame.Field<T>(game.Panel<UIWorkshop>(), name);
        }

        static string Text(TestGame game, string name)
        {
            return Field<Text>(game, name).text;
        }
    }
}
