using System.Linq;
using DrataVia;
using Game.Tests.Harness;
using UnityEngine;
using UnityEngine.UI;
using Warship.Runtime.Entity.Plain;
using Xunit;

namespace Game.Tests.Battle
{
    /// <summary>
    /// A battle as the player plays it, from the main menu's battle button against the room stand-in and its bot, on ship 16
    /// (seven guns a side) against the bot's ship 0 (hull 1000). The camera's aim point stays at the map's centre (its ray
    /// meets nothing), so ships are placed around the centre where a shot needs them.
    /// </summary>
    public class BattleTests
    {
        /// <summary>
        /// Signs in a player past the tutorial with this many battles (more than 4 join random rooms), taps the battle button
        /// and runs until the battle has started.
        /// </summary>
        static TestGame StartBattle(int battles = 5)
        {
            var game = TestGame.MainMenu(p =>
            {
                p["statistics"]["battles"] = battles;
                TestGame.GiveShip16(p);
            });
            game.Click(UIEnums.UIMainHeader_StartBattle);
            game.RunUntil(() => App.Match.Started, "battle start", 60);
            return game;
        }

        static Ship Bot
        {
            get { return App.PlayersHolder.AllShips.Single(s => s.Player.IsBot); }
        }

        /// <summary>
        /// The bot (held) at the centre, the own ship 80 north of it, so the bot is on the own ship's right broadside; the
        /// guns turned to that side wait out its prepare time (a second).
        /// </summary>
        static void FaceBotAcross(TestGame game)
        {
            TestGame.Place(Bot, 0, 0);
            TestGame.Place(App.PlayersHolder.SelfShip, 0, 80);
            game.RunSeconds(0.1f);
            Assert.Equal(WeaponState.Prepare, App.PlayersHolder.SelfShip.Weapon.State);
            game.RunSeconds(1);
        }

        /// <summary>The bot stopped and across, the right broadside fired: seven hits of 100.</summary>
        static void RightBroadsideHitsBot(TestGame game)
        {
            Bot.Player.SetState(BotState.Stopped);
            FaceBotAcross(game);
            TestGame.Fire();
            game.RunUntil(() => Bot.HullHealth == 300, "seven hits of 100", 5);
        }

        [Fact]
        public void BattleButtonJoinsRoomAndStartsAgainstBot() => Isolated.Run<BattleTests>(nameof(BattleButtonJoinsRoomAndStartsAgainstBotBody));

        /// <summary>A player with few battles gets a room of its own, of mode 2 (CreateRoomTutorial); the match records that mode.</summary>
        public static void BattleButtonJoinsRoomAndStartsAgainstBotBody()
        {
            using (var game = StartBattle(3))
            {
                Assert.True(game.Shown<UIBattle>(), "battle screen");
                Assert.Equal(2, (int)PhotonNetwork.room.CustomProperties["mode"]);
                Assert.Equal(2, App.Match.Battle.Mode);
                Assert.False(PhotonNetwork.room.CustomProperties.ContainsKey("tutorial"));
                var self = App.PlayersHolder.SelfShip;
                Assert.Equal(16, self.Dummy.Id);
                Assert.Equal(new Vector3(-200, 0, 0), self.transform.position);
                Assert.Equal(100, Bot.PlayerId);
                Assert.Equal("1", TestGame.Field<Text>(game.Panel<UIMatch>(), "textEnemyTeam").text);
                Assert.Equal(7, self.Weapon.Sectors.Single(s => s.Type == Broadside.Right).Squads.Sum(s => s.GunCount));

                // Zoomed in, the camera's height lies within its limits.
                App.EventsManager.Raise(EventLogic.ZoomBtn);
                Assert.True(App.ShipCamera.IsZoom, "zoomed in");
                Assert.InRange(TestGame.Field<float>(App.ShipCamera, "_zoomHeightCurrent"), TestGame.Field<float>(App.ShipCamera, "_zoomHeightMin"), TestGame.Field<float>(App.ShipCamera, "_zoomHeightMax"));
                game.NoExceptions();
            }
        }

        [Fact]
        public void BroadsideHitsAndShipTakesRoomsHealth() => Isolated.Run<BattleTests>(nameof(BroadsideHitsAndShipTakesRoomsHealthBody));

        /// <summary>
        /// The right broadside, seven guns of 100 at 80 (within the guns' effective range): the bot's hull is what the room's
        /// Health events say, the shooter sees a damage number per hit and the room's total on the match panel.
        /// </summary>
        public static void BroadsideHitsAndShipTakesRoomsHealthBody()
        {
            using (var game = StartBattle())
            {
                RightBroadsideHitsBot(game);

                Assert.Contains(Object.FindObjectsOfType<UIDamageHitText>(), t => TestGame.Field<Text>(t, "dmgText").text == "100");
                Assert.Equal("700", TestGame.Field<Text>(game.Panel<UIMatch>(), "damage").text);
                game.NoExceptions();
            }
        }

        [Fact]
        public void LeavingBattleAppliesItsResultAtOnce() => Isolated.Run<BattleTests>(nameof(LeavingBattleAppliesItsResultAtOnceBody));

        /// <summary>The player leaves from the battle menu after dealing 700: the room records a loss with that damage, and the
        /// result is applied on leaving, here and on the server.</summary>
        public static void LeavingBattleAppliesItsResultAtOnceBody()
        {
            using (var game = StartBattle())
            {
                RightBroadsideHitsBot(game);
                game.Click(UIEnums.UIMatch_Menu);
                game.RunSeconds(1);
                game.Click(UIEnums.UISettingsBattle_leave);
                game.RunUntil(() => App.UI.State == UIRoot.UIState.Main, "main menu", 10);
                var client = App.Backend.PlayerData;
                var stored = game.RunUntilStored(p => (int)p["statistics"]["battles"] == 6 && p["battleResults"].Count() == 0, "stored result applied");

                Assert.Equal(700, (int)stored["statistics"]["damage"]);
                foreach (var path in new[] { "money", "experience", "statistics", "battleResults" })
                    Assert.Equal(client.Read<Newtonsoft.Json.Linq.JToken>(path).ToString(), stored[path].ToString());
                game.NoExceptions();
            }
        }

        [Fact]
        public void SpeedBuffButtonConsumesAndRoomBuffsShip() => Isolated.Run<BattleTests>(nameof(SpeedBuffButtonConsumesAndRoomBuffsShipBody));

        /// <summary>The ability button asks the room; the count and the cooldown show once the room's OnConsume comes back.</summary>
        public static void SpeedBuffButtonConsumesAndRoomBuffsShipBody()
        {
            using (var game = StartBattle())
            {
                var button = App.UI.Battle.SpeedBuff;
                var self = App.PlayersHolder.SelfShip;
                Assert.Equal("3", TestGame.Field<Text>(button, "text").text);

                button.Button.onClick.Invoke();
                game.RunUntil(() => TestGame.Field<float>(self, "speedBuffFactor") > 1, "speed buff", 2);

                Assert.Equal(1.02f, TestGame.Field<float>(self, "speedBuffFactor"));
                Assert.Equal(2, App.PlayersHolder.SelfPlayer.ActorEntity.Consumables.SpeedBuff);
                Assert.False(button.Button.interactable, "cooling down");
                game.RunSeconds(41);
                Assert.Equal(1f, TestGame.Field<float>(self, "speedBuffFactor"));
                Assert.Equal("2", TestGame.Field<Text>(button, "text").text);
                game.NoExceptions();
            }
        }

        [Fact]
        public void BotFiresBroadsideAtPlayer() => Isolated.Run<BattleTests>(nameof(BotFiresBroadsideAtPlayerBody));

        /// <summary>The bot (its client is the master) fires its left broadside, three guns of 20, and reports the hits.</summary>
        public static void BotFiresBroadsideAtPlayerBody()
        {
            using (var game = StartBattle())
            {
                FaceBotAcross(game);
                var self = App.PlayersHolder.SelfShip;
                game.RunUntil(() => self.HullHealth == 4940, "three hits of 20", 5);

                Assert.Equal("4940/5000", TestGame.Field<Text>(App.UI.HullSails, "textHull").text);
                Assert.Equal(1000, Bot.HullHealth);
                game.NoExceptions();
            }
        }

        /// <summary>The statistics table on screen: the best of each side, then each shown row's name, damage and kills.</summary>
        static string Table(TestGame game)
        {
            Assert.True(game.Shown<UITable>(), "statistics table");
            var table = game.Panel<UITable>();
            var rows = table.GetComponentsInChildren<UITableItem>().Select(r => string.Join(" ", new[] { "textName", "textDamage", "textKills" }.Select(f => TestGame.Field<Text>(r, f).text)));
            return string.Join(" | ", new[] { TestGame.Field<Text>(table, "teamBest").text, TestGame.Field<Text>(table, "enemyBest").text }.Concat(rows));
        }

        [Fact]
        public void StatisticsTablesShowThePlayersInAndAfterBattle() => Isolated.Run<BattleTests>(nameof(StatisticsTablesShowThePlayersInAndAfterBattleBody));

        /// <summary>
        /// On ship 1 (bow gun 25), facing the bot's left broadside (three of 20): the Stats button shows both rows, close returns
        /// to the battle. The time runs out with the bot ahead, a loss that despawns the ships before the reward, whose
        /// statistics still show both players' final figures; toRewards goes back and collecting applies the result once.
        /// </summary>
        public static void StatisticsTablesShowThePlayersInAndAfterBattleBody()
        {
            using (var game = TestGame.MainMenu(p => p["statistics"]["battles"] = 5))
            {
                var before = game.StoredPlayer();
                game.Click(UIEnums.UIMainHeader_StartBattle);
                game.RunUntil(() => App.Match.Started, "battle start", 60);
                TestGame.Place(Bot, 0, 0);
                TestGame.Place(App.PlayersHolder.SelfShip, 0, 80, 180);
                game.RunSeconds(0.1f);
                TestGame.Fire();
                game.RunUntil(() => Bot.Damage == 60 && App.PlayersHolder.SelfShip.Damage == 25, "bow shot and broadside", 5);
                var bot = Bot.Player;
                string self = App.PlayersHolder.SelfPlayer.Name;
                game.Click(UIEnums.UIMatch_Stats);
                Assert.Equal($"{self} | {bot.Name} | {self} 25 0 | {bot.Name} 60 0", Table(game));
                game.RunSeconds(1);
                game.Click(UIEnums.UITableBattle_close);
                Assert.False(game.Shown<UITable>(), "table closed");
                Assert.True(game.Shown<UIBattle>(), "battle goes on");

                game.RunUntil(() => game.Shown<UIReward>(), "reward screen", 700);
                Assert.Null(App.PlayersHolder.SelfPlayer);
                game.Click(UIEnums.UIReward_toStats);
                Assert.Equal($"{self} | {bot.Name} | {self} 25 0 | {bot.Name} {bot.Damage} 0", Table(game));
                game.RunSeconds(1);
                game.Click(UIEnums.UITableReward_toRewards);
                Assert.True(game.Shown<UIReward>(), "back to the reward");
                game.RunSeconds(1);
                game.Click(UIEnums.UIReward_collectNormal);
                game.RunUntil(() => App.UI.State == UIRoot.UIState.Main, "main menu", 10);
                var stored = game.RunUntilStored(p => p["battleResults"].Count() == 0, "stored result applied");
                Assert.Equal(6, (int)stored["statistics"]["battles"]);
                Assert.True((int)stored["money"]["silver"] > (int)before["money"]["silver"] && (int)stored["experience"] > (int)before["experience"], "silver and experience gained");
                foreach (var path in new[] { "money", "experience", "statistics" })
                    Assert.Equal(App.Backend.PlayerData.Read<Newtonsoft.Json.Linq.JToken>(path).ToString(), stored[path].ToString());
                game.NoExceptions();
            }
        }

        [Fact]
        public void SinkingBotWinsAndCollectedRewardIsStored() => Isolated.Run<BattleTests>(nameof(SinkingBotWinsAndCollectedRewardIsStoredBody));

        /// <summary>
        /// Bombs chosen on the ammo panel, one broadside of seven bombs (150 each) sinks the bot's 1000: the room finishes
        /// the battle, the reward screen shows the victory, and its collect button applies the result here and on the server.
        /// </summary>
        public static void SinkingBotWinsAndCollectedRewardIsStoredBody()
        {
            using (var game = StartBattle())
            {
                Bot.Player.SetState(BotState.Stopped);
                FaceBotAcross(game);
                var ammo = TestGame.Field<UIAmmoTypePanel>(App.UI.Battle, "_ammoPanel");
                TestGame.Field<Button>(ammo, "_activeSlotButton").onClick.Invoke();
                TestGame.Field<Button>(TestGame.Field<UIAmmoTypeSlot>(ammo, "_bombSlot"), "_button").onClick.Invoke();
                var weapon = App.PlayersHolder.SelfShip.Weapon;
                game.RunUntil(() => weapon.BallType == CannonballType.Bomb && weapon.State == WeaponState.Ready, "guns reloaded with bombs", 10);
                TestGame.Fire(CannonballType.Bomb);
                game.RunUntil(() => game.Shown<UIReward>(), "reward screen", 10);

                var reward = game.Panel<UIReward>();
                Assert.True(TestGame.Field<GameObject>(reward, "titleVictory").activeSelf, "victory");
                Assert.Equal("1050", TestGame.Field<Text>(reward, "damage").text);
                Assert.Equal("1", TestGame.Field<Text>(reward, "kills").text);
                game.Click(UIEnums.UIReward_collectNormal);
                game.RunUntil(() => App.UI.State == UIRoot.UIState.Main, "main menu", 10);
                var client = App.Backend.PlayerData;
                var stored = game.RunUntilStored(p => (int)p["statistics"]["wins"] == 1 && p["battleResults"].Count() == 0, "stored result");

                Assert.Equal(3, client.Player.Ammo.Bomb);
                Assert.Equal(1, client.Player.Statistics.Kills);
                foreach (var path in new[] { "money", "experience", "statistics", "ammo", "consumables", "battleResults" })
                    Assert.Equal(client.Read<Newtonsoft.Json.Linq.JToken>(path).ToString(), stored[path].ToString());
                game.NoExceptions();
            }
        }
    }
}
