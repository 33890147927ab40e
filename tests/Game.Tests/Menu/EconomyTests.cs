/*
 * Drives the menu's economy screens end to end, one scenario per test. Each [Fact] hands a public
 * static body, found by name, to Isolated.Run so the game starts in a fresh load context. Each
 * body starts the game at the main menu through TestGame.MainMenu, with the stored profile first
 * changed to set up the case. It then taps bound buttons by UIEnums and id, running a second of
 * game time between taps so the 0.5 s debounce lets the next tap through. It checks the screens
 * through public and reflected fields, and finally polls the server's stored profile, synced every
 * 5 s. Open, Tap and Buy hold the chest and shipyard sequences that several bodies share.
 */
using System;
using System.Linq;
using System.Threading;
using DrataVia;
using Game.Tests.Harness;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Menu
{
    /// <summary>The menu's economy jobs, each run from its screen against the game server stand-in.</summary>
    public class EconomyTests
    {
        /// <summary>
        /// nameof ties the body's name to the method, so a rename fails to compile instead of
        /// failing the GetMethod lookup at run time.
        /// </summary>
        [Fact]
        public void ArrowsChangeCurrentShip() => Isolated.Run<EconomyTests>(nameof(ArrowsChangeCurrentShipBody));

        /// <summary>The main menu's ► goes from ship 1 to ship 2, then the harbour's card of ship 1 goes back: the menu ship, the stats and the stored profile follow.</summary>
        public static void ArrowsChangeCurrentShipBody()
        {
            // Ship 2 is a copy of ship 1, so the player owns a second ship for the ► arrow to move
            // to.
            using (var game = TestGame.MainMenu(p => p["ships"]["2"] = p["ships"]["1"].DeepClone()))
            {
                var menu = game.Panel<UIMainMenu>();
                game.Click(UIEnums.UIMainMenu_NextShipButton);
                // _shipName is a private serialized field, so it is read through TestGame.Field,
                // which searches base types too.
                Assert.Equal(App.Backend.Ships[2].Name, TestGame.Field<Text>(menu, "_shipName").text);
                Assert.Equal(2, TestGame.Field<int>(App.MapMenu, "viewedShip"));
                // RunUntilStored waits up to 15 s of game time, three of the client's 5 s sync
                // rounds.
                game.RunUntilStored(p => (int)p["currentShip"] == 2, "ship 2 stored");

                // One second of game time first, so the debounce does not swallow the next tap.
                game.RunSeconds(1);
                game.Click(UIEnums.UIMainMenu_Harbor);
                game.RunSeconds(1);
                // Single throws unless exactly one card of the harbour has ship index 1.
                var card = game.Panel<UIHarbor>().GetComponentsInChildren<UIHarborItem>().Single(c => c.ShipIndex == 1);
                // The card's frame button is invoked through its own onClick, which skips Tap's
                // check that the button is on screen.
                TestGame.Field<Button>(card, "thisShipFrame").onClick.Invoke();
                Assert.Equal(App.Backend.Ships[1].Name, TestGame.Field<Text>(game.Panel<UIShipStats>(), "nameOfShip").text);
                Assert.Equal(1, TestGame.Field<int>(App.MapMenu, "viewedShip"));
                game.RunUntilStored(p => (int)p["currentShip"] == 1, "ship 1 stored");
                game.NoExceptions();
            }
        }

        [Fact]
        public void ShipyardBuysShipsForSilverAndGold() => Isolated.Run<EconomyTests>(nameof(ShipyardBuysShipsForSilverAndGoldBody));

        /// <summary>The shipyard filtered to France (its rank-2 light slot shows ship 5, not Britain's ship 4): ship 5 bought for silver, ship 17 for gold.</summary>
        public static void ShipyardBuysShipsForSilverAndGoldBody()
        {
            // 600 gold leaves 100 after ship 17's price of 500.
            using (var game = TestGame.MainMenu(p => p["money"]["gold"] = 600))
            {
                game.Click(UIEnums.UIMainMenu_ShipYard);
                game.RunSeconds(1);
                game.Click(UIEnums.UIShipYard_France);
                // ShipYardContent[19] (3 * 6 + 1) is the slot the summary calls the rank-2 light
                // slot; after the France filter it must name ship 5.
                Assert.Equal(App.Backend.Ships[5].Name, TestGame.Field<Text>(game.Panel<UIShipYard>().ShipYardContent[3 * 6 + 1], "nameOfShip").text);
                Buy(game, 5, "4000");
                Buy(game, 17, "500");
                // Ship 17 is bought after ship 5, so once 17 is stored, the same snapshot is
                // checked for ship 5 and both prices.
                var stored = game.RunUntilStored(p => p["ships"]["17"] != null, "ship 17 stored");

                Assert.NotNull(stored["ships"]["5"]);
                // The player starts with 10000 silver, so ship 5's 4000 leaves 6000.
                Assert.Equal(10000 - 4000, (int)stored["money"]["silver"]);
                Assert.Equal(600 - 500, (int)stored["money"]["gold"]);
                game.NoExceptions();
            }
        }

        [Fact]
        public void ShipyardBuysNothingLockedOrUnaffordable() => Isolated.Run<EconomyTests>(nameof(ShipyardBuysNothingLockedOrUnaffordableBody));

        /// <summary>Ship 8 wants level 2: no buy button. Ship 4 costs more silver than the player has: the no-money dialog leads to the bank.</summary>
        public static void ShipyardBuysNothingLockedOrUnaffordableBody()
        {
            // 3000 silver is less than ship 4's price, so its Buy must open the no-money dialog.
            using (var game = TestGame.MainMenu(p => p["money"]["silver"] = 3000))
            {
                // Panel also finds inactive panels, so the stats panel can be taken before the
                // shipyard is shown.
                var stats = game.Panel<UIShipYardStats>();
                game.Click(UIEnums.UIMainMenu_ShipYard);
                game.RunSeconds(1);
                game.Click(UIEnums.UIShipYard_Britain);
                game.RunSeconds(1);
                // The id picks the shipyard item bound for ship 8.
                game.Click(UIEnums.UIShipYardItem_clickOnShip, 8);
                Assert.True(stats.notAvailableButton.gameObject.activeSelf && !stats.buyButton.gameObject.activeSelf, "locked ship's buttons");

                game.RunSeconds(1);
                game.Click(UIEnums.UIShipYardItem_clickOnShip, 4);
                game.RunSeconds(1);
                // This tap must not buy: it opens the dialog checked below.
                game.Click(UIEnums.UIShipYardStats_buyButton);
                Assert.True(game.Shown<UIDialogWindow>(), "no-money dialog");
                Assert.Equal("Not enough money.", TestGame.Field<Text>(game.Panel<UIDialogWindow>(), "_descriptionTextMessage").text);
                Assert.Empty(App.UI.GetComponentsInChildren<UIPopUpBuyShipSuccess>());
                // The dialog's link button must lead to the bank with its silver tab on.
                TestGame.Field<Button>(game.Panel<UIDialogWindow>(), "_linkBtn").onClick.Invoke();
                Assert.True(game.Shown<UIBank>() && game.Panel<UIBank>().silverButton.isOn, "bank's silver tab");

                // Six seconds outlast one 5 s sync, so a wrongful purchase would have reached the
                // stored profile by now.
                game.RunSeconds(6);
                Assert.Null(game.StoredPlayer()["ships"]["4"]);
                Assert.Equal(3000, (int)game.StoredPlayer()["money"]["silver"]);
                game.NoExceptions();
            }
        }

        [Fact]
        public void ShipUnlockedByParentShipPart() => Isolated.Run<EconomyTests>(nameof(ShipUnlockedByParentShipPartBody));

        /// <summary>
        /// Ship 3 wants ship 1's sail at level 1: locked, its view leads to ship 1's sail tab; upgraded there, ship 3 is bought.
        /// Ship 2 wants the hull of ship 0, not owned: previewParentShip shows ship 0, which has no parent (panel hidden).
        /// </summary>
        public static void ShipUnlockedByParentShipPartBody()
        {
            // The default profile is only past the tutorial: ship 1's sail is below the level ship
            // 3 wants.
            using (var game = TestGame.MainMenu())
            {
                var stats = game.Panel<UIShipYardStats>();
                var view = game.Panel<UIShipViewFromShipYard>();
                game.Click(UIEnums.UIMainMenu_ShipYard);
                game.RunSeconds(1);
                game.Click(UIEnums.UIShipYard_France);
                game.RunSeconds(1);
                game.Click(UIEnums.UIShipYardItem_clickOnShip, 3);
                Assert.True(stats.notAvailableButton.gameObject.activeSelf && !stats.buyButton.gameObject.activeSelf, "locked ship's buttons");
                game.RunSeconds(1);
                // Preview of a locked ship shows its parent ship 1, with the progress toward the
                // wanted part at 0.
                game.Click(UIEnums.UIShipYardStats_previewButton);
                Assert.Equal(App.Backend.Ships[1].Name, view.nameOfShip.text);
                Assert.Equal(0f, view.progressBar.fillAmount);
                game.RunSeconds(1);
                game.Click(UIEnums.UIShipViewFromShipYard_goToWorkShip);
                game.RunSeconds(1);
                // The upgrade is started and then skipped, so the sail reaches level 1 without
                // waiting.
                game.Click(UIEnums.UIWorkshop_upStaff);
                game.RunSeconds(1);
                game.Click(UIEnums.UIWorkshop_skipStaff);
                game.RunUntilStored(p => (int)p["ships"]["1"]["sail"]["level"] == 1, "sail upgrade stored");

                // Back to the main menu and into the shipyard again; ship 3 must now offer Buy at
                // 1000.
                game.Click(UIEnums.UIWorkshop_backbutton);
                game.RunSeconds(1);
                game.Click(UIEnums.UIMainMenu_ShipYard);
                game.RunSeconds(1);
                game.Click(UIEnums.UIShipYard_France);
                Buy(game, 3, "1000");
                game.RunUntilStored(p => p["ships"]["3"] != null, "ship 3 stored");

                // Under Britain, ship 2 wants the hull of ship 0, which the player does not own.
                game.Click(UIEnums.UIShipYard_Britain);
                game.RunSeconds(1);
                game.Click(UIEnums.UIShipYardItem_clickOnShip, 2);
                game.RunSeconds(1);
                game.Click(UIEnums.UIShipYardStats_previewButton);
                game.RunSeconds(1);
                game.Click(UIEnums.UIShipViewFromShipYard_previewParentShip);
                // previewParentShip moves the viewed ship to the parent, ship 0.
                Assert.Equal(0, TestGame.Field<int>(App.MapMenu, "viewedShip"));
                // Ship 0 has no parent, so neither parent button may be on screen.
                Assert.False(view.goToWorkShip.gameObject.activeInHierarchy || view.previewParentShip.gameObject.activeInHierarchy, "parent buttons hidden");
                game.NoExceptions();
            }
        }

        [Fact]
        public void BankItemsBoughtForSilver() => Isolated.Run<EconomyTests>(nameof(BankItemsBoughtForSilverBody));

        /// <summary>The menu's materials tip opens the bank's items; a plank (100 silver) and five bombs (200 silver) are bought there.</summary>
        public static void BankItemsBoughtForSilverBody()
        {
            using (var game = TestGame.MainMenu())
            {
                // The materials tip must open the bank on its items tab, with the items panel
                // shown.
                game.Click(UIEnums.UIMenuMaterialsButton_Btn);
                game.RunSeconds(1);
                var bank = game.Panel<UIBank>();
                Assert.True(game.Shown<UIBank>() && bank.itemsButton.isOn && bank.panelItems.activeSelf, "bank's items tab");

                // The first consumable item found is the plank at 100 silver.
                TestGame.Field<Button>(bank.GetComponentInChildren<UIConsumableShopItem>(), "_buyBtn").onClick.Invoke();
                game.RunSeconds(1);
                // The first ammo item found is the five-bomb pack at 200 silver.
                TestGame.Field<Button>(bank.GetComponentInChildren<UIAmmoShopItem>(), "_buyBtn").onClick.Invoke();
                game.RunSeconds(3);
                // 10000 - 100 - 200 = 9700 silver on the money bar before the sync.
                Assert.Equal("9700", TestGame.Field<Text>(game.Panel<UIMoney>(), "_silverCount").text);
                // The player holds 10 bombs, so 15 means the pack reached the store.
                var stored = game.RunUntilStored(p => (int)p["ammo"]["bomb"] == 15, "bombs stored");

                Assert.Equal(4, (int)stored["consumables"]["plank"]);
                Assert.Equal(10000 - 100 - 200, (int)stored["money"]["silver"]);
                game.NoExceptions();
            }
        }

        [Fact]
        public void ChestsOpenWithTheRewardShown() => Isolated.Run<EconomyTests>(nameof(ChestsOpenWithTheRewardShownBody));

        /// <summary>
        /// From the bank's chests: a held silver chest, the bronze one after an ad, a gold one bought and opened in the
        /// chest view, then the vip one its points open (each open adds a vip point). With root seed 7 the roulettes draw
        /// 20 gold, 5 bombs, a day of premium and the ship; each is shown and received.
        /// </summary>
        public static void ChestsOpenWithTheRewardShownBody()
        {
            // Root seed 7 fixes the roulette draws the asserts below expect.
            using (var game = TestGame.MainMenu(p =>
            {
                p["randoms"]["root"] = 7;
                // 200 gold pays the gold chest's 150, plus the 20 drawn from the silver chest.
                p["money"]["gold"] = 200;
                // Seven vip points, plus one from each of the three opens before it, open the vip
                // chest last.
                p["chests"] = new JObject { { "bronze", 0 }, { "silver", 1 }, { "gold", 0 }, { "vip", 7 } };
            }))
            {
                game.Click(UIEnums.UIMainMenu_Chests);
                game.RunSeconds(1);
                // All components under the chests panel; Tap narrows them by name and card type.
                var cards = game.Panel<UIBank>().panelChests.GetComponentsInChildren<Component>();
                var text = TestGame.Field<Text>(game.Panel<UIChestView>(), "_resultSpecialValueTxt");

                Open(game, () => Tap(cards, "silver", "_openBtn"));
                // Each result text starts with the drawn amount: "20 " is the silver chest's gold.
                Assert.StartsWith("20 ", text.text);
                // A silver chest's fast open takes no ad reward (a bronze chest).
                Assert.Equal(0, App.Backend.PlayerData.Player.Chests.Bronze);
                // The bronze chest, after its ad, draws 5 bombs.
                Open(game, () => Tap(cards, "bronze", "_openBtn"));
                Assert.StartsWith("5 ", text.text);
                Open(game, () =>
                {
                    Tap(cards, "gold", "_previewBtn");
                    game.RunSeconds(1);
                    game.Click(UIEnums.UIChestView_BuyButton);
                });
                // The gold chest, bought in the chest view, draws one day of premium, so the
                // backend reports premium at once.
                Assert.StartsWith("1 ", text.text);
                Assert.True(App.Backend.IsPremium);
                Open(game, () => Tap(cards, "vip", "_openBtn"));
                Assert.Equal(App.Backend.Ships[16].Name, text.text);
                // The client log names the vip reward as ships/16.
                Assert.Contains(game.Log, line => line.Contains("ChestOpen: chestKind = vip, rewardName = ships/16"));
                var stored = game.RunUntilStored(p => p["ships"]["16"] != null, "ship 16 stored");

                // Every chest count is back to 0, vip points included.
                Assert.Equal(new JObject { { "bronze", 0 }, { "silver", 0 }, { "gold", 0 }, { "vip", 0 } }.ToString(), stored["chests"].ToString());
                Assert.Equal(10000, (int)stored["money"]["silver"]);
                // 200 + 20 from the silver chest - 150 for the gold chest = 70 gold.
                Assert.Equal(200 + 20 - 150, (int)stored["money"]["gold"]);
                Assert.Equal(10 + 5, (int)stored["ammo"]["bomb"]);
                game.NoExceptions();
            }
        }

        [Fact]
        public void ChestViewClosedForLackOfMoneyKeepsNoTiles() => Isolated.Run<EconomyTests>(nameof(ChestViewClosedForLackOfMoneyKeepsNoTilesBody));

        /// <summary>A gold chest's Buy without the gold closes the chest view; opened again, its strip holds one showing's tiles.</summary>
        public static void ChestViewClosedForLackOfMoneyKeepsNoTilesBody()
        {
            // With 0 gold, the gold chest's Buy cannot be paid.
            using (var game = TestGame.MainMenu(p => p["money"]["gold"] = 0))
            {
                game.Click(UIEnums.UIMainMenu_Chests);
                game.RunSeconds(1);
                var cards = game.Panel<UIBank>().panelChests.GetComponentsInChildren<Component>();
                // _rewardLine holds the roulette tiles of the chest shown.
                var line = TestGame.Field<Transform>(game.Panel<UIChestView>(), "_rewardLine");
                Tap(cards, "gold", "_previewBtn");
                game.RunSeconds(1);
                // Tile count of a single showing, including inactive tiles.
                var tiles = line.GetComponentsInChildren<UIChestContentPrfb>(true).Length;
                game.Click(UIEnums.UIChestView_BuyButton);
                Assert.False(game.Shown<UIChestView>(), "closed for lack of gold");
                // Closing for lack of gold must empty the strip.
                Assert.Empty(line.GetComponentsInChildren<UIChestContentPrfb>(true));
                game.RunSeconds(1);
                Tap(cards, "gold", "_previewBtn");
                // Shown again, the strip holds the same count, not a second showing's tiles added
                // on.
                Assert.Equal(tiles, line.GetComponentsInChildren<UIChestContentPrfb>(true).Length);
                game.NoExceptions();
            }
        }

        [Fact]
        public void ChestOpenButtonAnswersAfterBronzeTimer() => Isolated.Run<EconomyTests>(nameof(ChestOpenButtonAnswersAfterBronzeTimerBody));

        /// <summary>The bronze chest's ad timer ends while its view is open; the view's Open button still opens a silver chest later.</summary>
        public static void ChestOpenButtonAnswersAfterBronzeTimerBody()
        {
            // A real-time UTC instant: the chest timer is read against the wall clock, not game
            // time.
            var timerEnds = DateTime.UtcNow.AddSeconds(10);
            using (var game = TestGame.MainMenu(p =>
            {
                p["chests"] = new JObject { { "bronze", 0 }, { "silver", 1 }, { "gold", 0 }, { "vip", 0 } };
                // The ad period is stored so that the bronze chest's timer ends at timerEnds,
                // while its view is open.
                p["awards"]["commercial"]["perPeriod"] = new JObject { { "time", timerEnds.AddHours(-1) }, { "value", 0 } };
            }))
            {
                game.Click(UIEnums.UIMainMenu_Chests);
                game.RunSeconds(1);
                var cards = game.Panel<UIBank>().panelChests.GetComponentsInChildren<Component>();
                var open = TestGame.Field<Button>(game.Panel<UIChestView>(), "_openButton");
                Open(game, () =>
                {
                    Tap(cards, "bronze", "_previewBtn");
                    // Before timerEnds, the view keeps Open hidden.
                    Assert.False(open.gameObject.activeSelf, "Open waits for the timer");
                    // Sleeps real time up to timerEnds; Thread.Sleep throws on a negative span
                    // other than -1 ms, so that instant must still lie ahead here.
                    Thread.Sleep(timerEnds - DateTime.UtcNow);
                    // 1.5 s of game time lets the view show Open once the timer has ended.
                    game.RunSeconds(1.5f);
                    game.Click(UIEnums.UIChestView_OpenButton);
                });
                Open(game, () =>
                {
                    Tap(cards, "silver", "_previewBtn");
                    game.RunSeconds(1);
                    game.Click(UIEnums.UIChestView_OpenButton);
                    // After a tap, the Open button is no longer interactable.
                    Assert.False(open.interactable, "Open answered");
                });
                game.RunUntilStored(p => (int)p["chests"]["silver"] == 0, "silver chest opened");
                // The bronze open must not have added a bronze chest back.
                Assert.Equal(0, (int)game.StoredPlayer()["chests"]["bronze"]);
                game.NoExceptions();
            }
        }

        [Fact]
        public void DailyRewardTakenSingleAndDoubled()
        {
            // Two isolated runs, one per bool, since the game starts only once per context.
            Isolated.Run<EconomyTests>(nameof(DailyRewardBody), false);
            Isolated.Run<EconomyTests>(nameof(DailyRewardBody), true);
        }

        /// <summary>On day 2 (5 gold) the daily panel opens with the menu; Take gives the reward, Take x2 after an ad gives it twice.</summary>
        public static void DailyRewardBody(bool doubled)
        {
            // Day 2 of the table pays 5 gold.
            using (var game = TestGame.MainMenu(p => p["awards"]["daily"]["day"] = 2))
            {
                Assert.True(game.Shown<UIDailyPanel>(), "daily panel");
                game.Click(doubled ? UIEnums.UIDailyPanel_OnTakeX2 : UIEnums.UIDailyPanel_OnTake);
                Assert.False(game.Shown<UIDailyPanel>(), "daily panel closed");
                game.RunUntilStored(p => (int)p["awards"]["daily"]["day"] == 3, "day 3 stored");

                // From the 200 starting gold: 205 taken once, 210 doubled.
                var gold = 200 + (doubled ? 10 : 5);
                Assert.Equal(gold, (int)game.StoredPlayer()["money"]["gold"]);
                Assert.Equal(gold.ToString(), TestGame.Field<Text>(game.Panel<UIMoney>(), "_goldCount").text);
                game.NoExceptions();
            }
        }

        [Fact]
        public void DailyPanelPastTheTableOpensWithTheMenu() => Isolated.Run<EconomyTests>(nameof(DailyPanelPastTheTableOpensWithTheMenuBody));

        /// <summary>Day 7 is past the 7 rewards: the panel still opens with the menu, with nothing to double.</summary>
        public static void DailyPanelPastTheTableOpensWithTheMenuBody()
        {
            // Day 7 lies past the table's seven rewards.
            using (var game = TestGame.MainMenu(p => p["awards"]["daily"]["day"] = 7))
            {
                Assert.True(game.Shown<UIDailyPanel>(), "daily panel");
                // With no reward, Take x2 stays hidden.
                Assert.False(game.Panel<UIDailyPanel>().takeItX2.gameObject.activeSelf, "Take x2");
                game.NoExceptions();
            }
        }

        [Fact]
        public void CorsairPatentGoldTaken() => Isolated.Run<EconomyTests>(nameof(CorsairPatentGoldTakenBody));

        /// <summary>With 5 days left on a 7-day patent, the menu's corsair button opens the gold pop-up; closed once and opened again, Take gives the day's 20 gold.</summary>
        public static void CorsairPatentGoldTakenBody()
        {
            // Five days left on the 7-day patent.
            using (var game = TestGame.MainMenu(p => p["awards"]["corsair7"]["amount"] = 5))
            {
                var menu = game.Panel<UIMainMenu>();
                Assert.Equal("Get gold", menu.corsairTxt.text);
                game.Click(UIEnums.UIMainMenu_CorsairButton);
                game.RunSeconds(1);
                // Closing the pop-up removes it from the menu, checked next.
                game.Click(UIEnums.CorsairTakeGold_CleanPopUp);
                game.RunSeconds(1);
                Assert.Empty(menu.GetComponentsInChildren<CorsairTakeGold>());

                game.Click(UIEnums.UIMainMenu_CorsairButton);
                var popup = menu.GetComponentInChildren<CorsairTakeGold>();
                // One daily box for each of the patent's 7 days.
                Assert.Equal(7, popup.mainFrame.GetComponentsInChildren<CorsairDailyBox>().Length);
                game.RunSeconds(1);
                game.Click(UIEnums.CorsairTakeGold_TakeItFunc);
                game.RunSeconds(1);
                Assert.Empty(menu.GetComponentsInChildren<CorsairTakeGold>());
                // Taking the gold uses a day: 5 becomes 4.
                game.RunUntilStored(p => (int)p["awards"]["corsair7"]["amount"] == 4, "patent day stored");
                // 200 + 20 = 220 gold, both stored and on the money bar.
                Assert.Equal(220, (int)game.StoredPlayer()["money"]["gold"]);
                Assert.Equal("220", TestGame.Field<Text>(game.Panel<UIMoney>(), "_goldCount").text);
                game.NoExceptions();
            }
        }

        [Fact]
        public void MoraleRecoversWithTimeAndForGold() => Isolated.Run<EconomyTests>(nameof(MoraleRecoversWithTimeAndForGoldBody));

        /// <summary>
        /// Morale gains a point every 36 s: stored to be full 50 points and some seconds from now, it reads 49 in the
        /// morale pop-up, then 50 once the second tick passes that point. Refilling the missing half costs 25 of the 50 gold.
        /// </summary>
        public static void MoraleRecoversWithTimeAndForGoldBody()
        {
            // Full morale is stored as nextPoint + 50 * 36 s. At one point per 36 s, the 1806 s
            // left now mean 51 missing points (49%); past nextPoint, 1800 s mean 50 (50%).
            var nextPoint = DateTime.UtcNow.AddSeconds(6);
            using (var game = TestGame.MainMenu(p => p["morale"]["time"] = nextPoint.AddSeconds(50 * 36)))
            {
                var popup = game.Panel<UIMoralePopUP>();
                game.Click(UIEnums.UIMainStats_MoralePopUp);
                Assert.True(game.Shown<UIMoralePopUP>(), "morale pop-up");
                Assert.Equal("49%", popup.currentStat.text);
                // Real time again: morale is measured against the wall clock.
                Thread.Sleep(nextPoint - DateTime.UtcNow);
                game.RunSeconds(1.5f);
                Assert.Equal("50%", popup.currentStat.text);
                // The missing 50 points cost 25 gold, half a gold per point.
                Assert.Equal("25", popup.PriceText.text);

                game.Click(UIEnums.UIMoralePopUP_RecoverButton);
                game.RunSeconds(1.5f);
                Assert.Equal("100%", popup.currentStat.text);
                // At 100% the buy row gives way to the nothing-to-buy row.
                Assert.True(popup.NoButtonBottom.activeSelf && !popup.BottomPanelButton.activeSelf, "nothing left to buy");
                game.RunUntilStored(p => (int)p["money"]["gold"] == 200 - 25, "gold paid");
                // A stored full time at or before now means morale is full.
                Assert.True((DateTime)game.StoredPlayer()["morale"]["time"] <= DateTime.UtcNow, "stored morale full");
                game.NoExceptions();
            }
        }

        /// <summary>Opens the chest view by `open`, lets the engine's animation event call Spin, then closes the view.</summary>
        static void Open(TestGame game, Action open)
        {
            // The debounce gap before the tap that opens the view.
            game.RunSeconds(1);
            open();
            Assert.True(game.Shown<UIChestView>(), "chest view");
            // Spin is sent by hand, as the view's animation would call it.
            game.Panel<UIChestView>().SendMessage("Spin");
            // Five seconds let the roulette stop and the reward be shown and received before
            // BackHide.
            game.RunSeconds(5);
            game.Click(UIEnums.UIChestView_BackHide);
        }

        /// <summary>Taps a button of the chest card of that name.</summary>
        static void Tap(Component[] cards, string card, string button)
        {
            // Child objects of a card can carry its name, so only chest card types match; First
            // throws when no card of that name is found.
            TestGame.Field<Button>(cards.First(c => c.name.StartsWith(card) && (c is UIChestItem || c is UIChestProgressItem)), button).onClick.Invoke();
        }

        /// <summary>Picks the ship's tile in the shipyard and taps Buy: the price shown, then the success pop-up and the owned ship's buttons.</summary>
        static void Buy(TestGame game, int ship, string price)
        {
            // Shared by both buys in a run; the stats panel is the same object each time.
            var stats = game.Panel<UIShipYardStats>();
            game.RunSeconds(1);
            game.Click(UIEnums.UIShipYardItem_clickOnShip, ship);
            Assert.Equal(App.Backend.Ships[ship].Name, stats.nameOfShip.text);
            // The price shown as text, silver or gold alike.
            Assert.Equal(price, stats.shipPrice.text);
            game.RunSeconds(1);
            game.Click(UIEnums.UIShipYardStats_buyButton);
            // Last takes the newest pop-up, in case an earlier buy's pop-up is still under the
            // root.
            var popup = App.UI.GetComponentsInChildren<UIPopUpBuyShipSuccess>().Last();
            Assert.Equal(App.Backend.Ships[ship].Name, TestGame.Field<Text>(popup, "_shipNameText").text);
            // Once owned, the ship offers Upgrade in place of Buy.
            Assert.True(stats.upgradeButton.gameObject.activeSelf && !stats.buyButton.gameObject.activeSelf, "owned ship's buttons");
        }
    }
}
