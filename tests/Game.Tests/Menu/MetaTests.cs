/*
 * Tests of the menu's meta screens and of game jobs that have no screen. Each [Fact] passes the
 * name of a static body method, plus any arguments, to Isolated.Run, which runs that body apart
 * from the other tests. A body starts a TestGame, drives clicks and game time, and then checks two
 * things: the on-screen text, read from private UI fields through TestGame.Field, and the player
 * JSON the test server stores. The private helpers at the end seed a rival player, apply one
 * battle result to both server and client, and flatten UI rows into plain strings. The settings
 * and rate tests chain several runs, in order, over prefs or a data folder that the earlier run
 * prepared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Common;
using Common.Client.Controllers;
using Common.Client.IO;
using Common.Models.Top;
using DrataVia;
using Game.Tests.Harness;
using GooglePlayGames;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityPlayer;
using Warship.Models.Data.Awards;
using Warship.Runtime.IO;
using Xunit;
using BattleResult = Warship.Runtime.IO.BattleResult;
using ServerData = Warship.Models.Data.ServerData;
using Settings = DrataVia.Settings;

namespace Game.Tests.Menu
{
    /// <summary>The menu's meta screens (ratings, inbox, level-up, profile, settings, rate, back) and the jobs with no screen.</summary>
    public class MetaTests
    {
        /// <summary>
        /// The public fact only hands its body to Isolated.Run by name. The body is public and
        /// static so it can be found and called there; the other facts in this class follow the
        /// same pattern.
        /// </summary>
        [Fact]
        public void RatingsShowServerBoardsWithThePlayersEntry() => Isolated.Run<MetaTests>(nameof(RatingsShowServerBoardsWithThePlayersEntryBody));

        /// <summary>A rival has 800 damage this period; the player's battle adds 300 damage, 2 kills and a win.</summary>
        public static void RatingsShowServerBoardsWithThePlayersEntryBody()
        {
            // The rival is written into a fresh data folder before the game starts, so the damage
            // board already has a second entry when the menu loads.
            var folder = TestGame.NewDataFolder();
            Rival(folder);
            using (var game = TestGame.MainMenu(dataFolder: folder))
            {
                // Waits until the server has stored the boards' start values (the wins entry
                // stands for all three). The battle below must then add to statistics that already
                // have a period start, so each board score is exactly what the battle added.
                game.RunUntilStored(p => p["tops"]["wins"] != null, "boards' start values on the server");
                BattleEnds(game, 300, 2, true);
                var id = App.Backend.PlayerData.Player.Id;
                // The battle's 300 damage, 2 kills and win show up as board scores of 300, 2 and
                // 1. Here a win counts as 1.
                foreach (var (top, score) in new[] { ("damage", 300), ("kills", 2), ("wins", 1) })
                    Assert.Equal(score, App.Backend.TopsController.GetList(top).Single(entry => entry.PlayerId == id).Score);

                // The tournament button opens the ratings panel, and one second of game time lets
                // it fill its rows.
                game.Click(UIEnums.UIMainMenu_torney);
                game.RunSeconds(1);
                var ratings = game.Panel<UIRatings>();
                var name = App.Backend.PlayerData.Player.Name;
                // Each row is player text and points text joined by a space. The rival scores 800,
                // which is 900 total minus the 100 start value, so the rival ranks above the
                // player's 300. The next row is empty and reads "--- ---".
                Assert.Equal(new[] { "Rival 800", name + " 300", "--- ---" }, Rows(ratings).Take(3));
                // The player's own row gives place 2, because the rival's 800 outranks the
                // player's 300.
                Assert.Equal("2", Row(ratings, "placePlayer", "textPlace"));

                // Per the asserts below, header tab 1 shows the kills board and tab 2 shows the
                // wins board. The rival appears on neither.
                var tabs = TestGame.Field<List<Toggle>>(ratings, "topsHeaders");
                tabs[1].isOn = true;
                game.RunSeconds(1);
                Assert.Equal(new[] { name + " 2", "--- ---" }, Rows(ratings).Take(2));
                tabs[2].isOn = true;
                game.RunSeconds(1);
                Assert.Equal(new[] { name + " 1", "--- ---" }, Rows(ratings).Take(2));
                // Alone on the wins board, the player is in place 1.
                Assert.Equal("1", Row(ratings, "placePlayer", "textPlace"));

                var stored = game.StoredPlayer();
                // A stored board score is the statistic minus the period's start value. Here that
                // is 300, since the start value was recorded before the battle.
                Assert.Equal(300, (int)stored["statistics"]["damage"] - (int)stored["tops"]["damage"]["value"]);
                game.NoExceptions();
            }
        }

        [Fact]
        public void TopPrizeIsShownAndApplied() => Isolated.Run<MetaTests>(nameof(TopPrizeIsShownAndAppliedBody));

        public static void TopPrizeIsShownAndAppliedBody()
        {
            // The seed lambda edits the player JSON before the game starts. It adds one top_award
            // message for index 1 on the damage board.
            using (var game = TestGame.MainMenu(p => p["messages"] = new JArray { Prize("damage", 1) }))
            {
                game.RunUntil(() => game.Shown<UIDialogWindow>(), "prize dialog");
                var dialog = game.Panel<UIDialogWindow>();
                // Prize index 1 is shown to the player as place 2.
                Assert.Equal("You took place 2 in the \"Damage\" rating.", TestGame.Field<Text>(dialog, "_descriptionRewardMessage").text);
                // Only active reward slots are read, so exactly one slot is shown, worth 50.
                Assert.Equal(new[] { "50" }, RewardSlots(dialog));

                TestGame.Field<Button>(dialog, "_closeBtn").onClick.Invoke();
                // Closing the dialog claims the prize: 200 gold plus the 50 reward gives the
                // stored 250.
                game.RunUntilStored(p => (int)p["money"]["gold"] == 250, "prize on the server");

                Assert.False(game.Shown<UIDialogWindow>(), "dialog closed");
                // The claimed message is removed from both the server's copy and the client's copy
                // of the player.
                Assert.Empty(game.StoredPlayer()["messages"]);
                Assert.Empty(App.Backend.PlayerData.Player.Messages);
                game.NoExceptions();
            }
        }

        [Fact]
        public void NextMenuVisitShowsNewPrizes() => Isolated.Run<MetaTests>(nameof(NextMenuVisitShowsNewPrizesBody));

        /// <summary>
        /// One prize on the first visit; the server then awards another, the client gets its profile as a sign-in
        /// does, and the next visit to the menu (as after a battle) shows it from the start of the list.
        /// </summary>
        public static void NextMenuVisitShowsNewPrizesBody()
        {
            using (var game = TestGame.MainMenu(p => p["messages"] = new JArray { Prize("kills", 2) }))
            {
                game.RunUntil(() => game.Shown<UIDialogWindow>(), "first prize");
                var dialog = game.Panel<UIDialogWindow>();
                TestGame.Field<Button>(dialog, "_closeBtn").onClick.Invoke();
                // Kills prize index 2 is worth 20 gold: 200 + 20 = 220.
                game.RunUntilStored(p => (int)p["money"]["gold"] == 220, "first prize on the server");

                // Only the server's copy of the player gets the new message. The client learns of
                // it only in the next step.
                game.Start.Server.ChangePlayer(App.Backend.PlayerData.Player.Id, p => p.Update("messages", new JArray { Prize("wins", 0) }));
                // The client loads the server's stored profile, as it would on sign-in, and then
                // returns to the menu. That menu visit must find the prize again.
                App.Backend.PlayerData.SetUser(game.StoredPlayer());
                App.GotoMenu();
                game.RunUntil(() => game.Shown<UIDialogWindow>(), "second prize");

                // The same dialog instance is reused for the second prize, so the reference taken
                // earlier still reads its slots.
                Assert.Equal(new[] { "100" }, RewardSlots(dialog));
                TestGame.Field<Button>(dialog, "_closeBtn").onClick.Invoke();
                // Wins prize index 0 is worth 100 gold: 220 + 100 = 320.
                game.RunUntilStored(p => (int)p["money"]["gold"] == 320, "second prize on the server");
                game.NoExceptions();
            }
        }

        [Fact]
        public void ExperiencePastALevelShowsNewLevel() => Isolated.Run<MetaTests>(nameof(ExperiencePastALevelShowsNewLevelBody));

        /// <summary>The battle's stored result (300 damage) takes 400 experience past rank 2 (500) when it is applied.</summary>
        public static void ExperiencePastALevelShowsNewLevelBody()
        {
            // The player starts at 400 experience with one unapplied battle result of 300 damage.
            // Applying it takes the player past the 500 needed for rank 2.
            using (var game = TestGame.MainMenu(p =>
            {
                p["experience"] = 400;
                p["battleResults"] = new JArray { new JObject { { "finishTime", DateTime.UtcNow }, { "ship", 1 }, { "mode", 0 }, { "stats", new JObject { { "damage", 300 } } } } };
            }))
            {
                // What the battle's end does: the result applied on leaving the room, then the level-up step.
                Assert.True(App.Backend.ApplyBattleResult().Success);
                // Runs the level-up step the way a battle's end does: as one command in a
                // sequence, started after the result has been applied.
                var end = new ProcSequenceCommands();
                end.AddCommand(new ShowLevelUpCommand());
                end.StartExecute();
                game.RunUntil(() => game.Shown<UINewLevel>(), "new-level screen", 2);

                var screen = game.Panel<UINewLevel>();
                Assert.Equal("2", TestGame.Field<Text>(screen, "textLevel").text);
                // Reaching rank 2 rewards 5 gold and 500 silver.
                Assert.Equal("5", TestGame.Field<Text>(screen, "textGold").text);
                Assert.Equal("500", TestGame.Field<Text>(screen, "textSilver").text);
                Assert.False(TestGame.Field<GameObject>(screen, "boxPoint").activeSelf, "no points box");
                game.Click(UIEnums.UINewLevel_Close);
                Assert.False(game.Shown<UINewLevel>(), "closed");
                // The battle adds experience equal to its 300 damage: 400 + 300 = 700 on the
                // server. The pending result list is then left empty.
                game.RunUntilStored(p => (int)p["experience"] == 700, "experience on the server");
                Assert.Empty(game.StoredPlayer()["battleResults"]);
                game.NoExceptions();
            }
        }

        [Fact]
        public void ProfileSignsOutAndLinksAGoogleAccount() => Isolated.Run<MetaTests>(nameof(ProfileSignsOutAndLinksAGoogleAccountBody));

        /// <summary>
        /// The player signs out of Google, then links another Google account that has no player yet; a link whose Google
        /// sign-in fails is not tried again.
        /// </summary>
        public static void ProfileSignsOutAndLinksAGoogleAccountBody()
        {
            using (var game = TestGame.MainMenu(p =>
            {
                // 600 experience is rank 2. The profile shows it against the next rank's 2000 as
                // "600/2000".
                p["statistics"]["wins"] = 2;
                p["experience"] = 600;
            }))
            {
                game.Click(UIEnums.UIPlayerHeader_ShowProfile);
                var profile = game.Panel<UIPlayerStats>();
                game.RunSeconds(0.6f);
                Assert.True(game.Shown<UIPlayerStats>(), "profile shown");
                Assert.Equal(App.Backend.PlayerData.Player.Id, TestGame.Field<Text>(profile, "textPlayerId").text);
                Assert.Equal("2", TestGame.Field<Text>(profile, "textWins").text);
                Assert.Equal("600/2000", TestGame.Field<Text>(profile, "textPoints").text);
                // The player starts signed in to Google, so the account button offers to unlink.
                Assert.Equal("Unlink account", TestGame.Field<Text>(profile, "_textAccount").text);

                // Clicking while signed in only signs out. There is no server call to wait for.
                game.Click(UIEnums.UIPlayerStats_Account);
                Assert.Equal("Link account", TestGame.Field<Text>(profile, "_textAccount").text);
                Assert.False(PlayGamesPlatform.Instance.IsAuthenticated(), "signed out");

                // The next sign-in will return the account "second", which has no player on the
                // server yet.
                PlayGamesPlatform.AccountName = "second";
                var linked = false;
                // ReInitialized marks the end of a link attempt. The failing attempt below also
                // raises it, which is why the same flag is reused there.
                App.Backend.ReInitialized += (sender, e) => linked = true;
                game.RunSeconds(0.6f);
                game.Click(UIEnums.UIPlayerStats_Account);
                game.RunUntil(() => linked, "account linked", 5);

                Assert.Equal("Unlink account", TestGame.Field<Text>(profile, "_textAccount").text);
                Assert.Contains(game.Log, line => line.Contains("[AppMetrica] social_connect") && line.Contains("\"action\":\"connect\""));
                // The test server keeps linked accounts in accounts.json. There must be exactly
                // one account, and its Google token comes from "second".
                var accounts = JArray.Parse(File.ReadAllText(Path.Combine(game.Start.DataFolder, GameStart.ServerFolder, "accounts.json")));
                Assert.Equal("id-token:second", (string)accounts.Single()["Google"]);

                // Signed out again, a link whose Google sign-in fails ends after that one attempt.
                game.RunSeconds(0.6f);
                // This first click signs out again. The click after it, with sign-in now set to
                // fail, starts the link that will fail.
                game.Click(UIEnums.UIPlayerStats_Account);
                PlayGamesPlatform.FailSignIn = true;
                linked = false;
                game.RunSeconds(0.6f);
                game.Click(UIEnums.UIPlayerStats_Account);
                game.RunUntil(() => linked, "link attempt ended", 5);
                // Exactly one failure line means the failed link was not retried.
                Assert.Single(game.Log, line => line.Contains("Google Auth Failed"));
                game.NoExceptions();
            }
        }

        [Fact]
        public void SettingsAreReadBackOnTheNextStart()
        {
            var folder = TestGame.NewDataFolder();
            // One player with 3 battles is created in a shared folder. The two runs below then use
            // that folder in order.
            TestGame.MakePlayer(folder, p => p["statistics"]["battles"] = 3);
            // The first run changes the settings. The second run starts over the same folder and
            // must read every change back.
            Isolated.Run<MetaTests>(nameof(ChangeSettingsBody), folder);
            Isolated.Run<MetaTests>(nameof(SettingsReadBackBody), folder);
        }

        public static void ChangeSettingsBody(string folder)
        {
            using (var game = TestGame.Run(folder))
            {
                // KeepData is set so the second run can read what this run saved.
                game.KeepData = true;
                // Called before the menu is reached, because TwoLanguages must swap App's
                // localization before App loads it.
                TwoLanguages();
                game.RunUntil(() => App.UI.State == UIRoot.UIState.Main, "main menu");
                game.Click(UIEnums.UIMainMenu_Settings);
                var settings = game.Panel<UISettingsMenu>();
                game.RunSeconds(0.6f);
                TestGame.Field<Slider>(settings, "sliderSounds").value = 0.25f;
                TestGame.Field<Slider>(settings, "sliderMusic").value = 0.5f;
                TestGame.Field<Slider>(settings, "sliderSens").value = 0.75f;
                // Index 1 chooses the second steering button. The assert below shows it selects
                // TypeControl.Steering.
                game.Click(UIEnums.UISettingsMenu_btnSelSteering, 1);
                // Graphics level toggle 0 is the lowest level and sets Unity's quality level to 0.
                TestGame.Field<List<Toggle>>(settings, "levels")[0].isOn = true;
                Flag(settings, LocLang.ruru).IsOn = true;

                Assert.Equal(TypeControl.Steering, App.BattleInput.CurrentInput);
                Assert.Equal(0, QualitySettings.GetQualityLevel());
                Assert.Equal(LocLang.ruru, Boot.Localization.Language);
                game.NoExceptions();
            }
        }

        /// <summary>
        /// A fresh start over the same folder must restore quality and language before the settings
        /// screen is opened, and restore the rest once it is.
        /// </summary>
        public static void SettingsReadBackBody(string folder)
        {
            using (var game = TestGame.Run(folder))
            {
                TwoLanguages();
                game.RunUntil(() => App.UI.State == UIRoot.UIState.Main, "main menu");
                Assert.Equal(0, QualitySettings.GetQualityLevel());
                Assert.Equal(LocLang.ruru, Boot.Localization.Language);
                game.Click(UIEnums.UIMainMenu_Settings);
                var settings = game.Panel<UISettingsMenu>();
                Assert.Equal(0.25f, TestGame.Field<Slider>(settings, "sliderSounds").value);
                Assert.Equal(0.5f, TestGame.Field<Slider>(settings, "sliderMusic").value);
                Assert.Equal(0.75f, TestGame.Field<Slider>(settings, "sliderSens").value);
                // The selection markers are indexed by TypeControl value. Only the steering
                // marker's activity is checked.
                Assert.True(TestGame.Field<Transform[]>(settings, "_selections")[(int)TypeControl.Steering].gameObject.activeSelf, "steering selected");
                Assert.True(TestGame.Field<List<Toggle>>(settings, "levels")[0].isOn, "lowest graphics");
                Assert.True(Flag(settings, LocLang.ruru).IsOn, "language flag");
                game.NoExceptions();
            }
        }

        [Fact]
        public void RateWindowAtAGoodMomentSendsStars() => Isolated.Run<MetaTests>(nameof(RateWindowAtAGoodMomentSendsStarsBody));

        /// <summary>A player of rank 4 (PlayerLevel 3) whose last place was in the top three has never been asked.</summary>
        public static void RateWindowAtAGoodMomentSendsStarsBody()
        {
            // 4500 experience is rank 4 (PlayerLevel 3). Together with a last place in the top
            // three, this is a good moment to ask for a rating.
            using (var game = TestGame.MainMenu(p => p["experience"] = 4500))
            {
                game.RunUntil(() => game.Shown<UIRateGame>(), "rate window");
                // RateShowed is set as soon as the window is shown, so the player is not asked
                // again on the next start.
                Assert.True(Settings.Inst.RateShowed.Bool);

                game.RunSeconds(0.6f);
                // The 1-to-4 stars choice opens the star-rating panel.
                game.Click(UIEnums.UIRateGame_Stars14);
                Assert.True(game.Shown<UIRateStars>(), "stars");
                game.RunSeconds(0.6f);
                // Index 2 is the third star item. It is sent as "stars":"3".
                game.Click(UIEnums.UIRateStarItem_clicked, 2);
                game.RunSeconds(0.6f);
                game.Click(UIEnums.UIRateStars_send);

                Assert.False(game.Shown<UIRateStars>(), "sent");
                Assert.Contains(game.Log, line => line.EndsWith("[AppMetrica] Stars_Rating {\"stars\":\"3\"}"));
                game.NoExceptions();
            }
        }

        [Fact]
        public void RateWindowComesBackTheDayAfter()
        {
            // With the last ask today (0 days), the window is not shown. With the last ask two
            // days ago (-2), it is shown again.
            Isolated.Run<MetaTests>(nameof(RateWindowShownBeforeBody), 0, false);
            Isolated.Run<MetaTests>(nameof(RateWindowShownBeforeBody), -2, true);
        }

        /// <summary>A player of rank 1, below the good-moment rules, asked before on the day this many days from now.</summary>
        public static void RateWindowShownBeforeBody(int days, bool again)
        {
            var folder = TestGame.NewDataFolder();
            // The prefs are written into the folder before the game starts. The last ask date is
            // stored as a UTC tick count in a string.
            TestGame.WithPrefs(folder, () =>
            {
                PlayerPrefs.SetString("rate_showed", "1");
                PlayerPrefs.SetString("last_rate_showed_date", DateTime.UtcNow.AddDays(days).Ticks.ToString());
            });
            // No wait is done before checking: the rate window, if it is shown at all, is already
            // shown when MainMenu returns.
            using (var game = TestGame.MainMenu(dataFolder: folder))
            {
                Assert.Equal(again, game.Shown<UIRateGame>());
                game.NoExceptions();
            }
        }

        [Fact]
        public void BackWithNothingOpenAsksToQuit() => Isolated.Run<MetaTests>(nameof(BackWithNothingOpenAsksToQuitBody));

        public static void BackWithNothingOpenAsksToQuitBody()
        {
            using (var game = TestGame.MainMenu())
            {
                // Releasing Escape is the back key. With no panel open, it raises the quit
                // question.
                Input.ReleaseKey(KeyCode.Escape);
                game.RunSeconds(0.1f);

                var dialog = game.Panel<UIDialogWindow>();
                Assert.True(game.Shown<UIDialogWindow>(), "quit question");
                Assert.Equal("Quit the game?", TestGame.Field<Text>(dialog, "_descriptionTextMessage").text);
                TestGame.Field<Button>(dialog, "_yesBtn").onClick.Invoke();
                // Engine.QuitRequested records the quit, so the test process keeps running and can
                // check it.
                Assert.True(Engine.QuitRequested, "quit");
                game.NoExceptions();
            }
        }

        [Fact]
        public void JobsWithoutScreenReachTheServer() => Isolated.Run<MetaTests>(nameof(JobsWithoutScreenReachTheServerBody));

        /// <summary>
        /// Daily quests rolled by DailyController and done by a battle (a win and 1000 damage), the first-win quest,
        /// the 10-battles achievement, then a replaced daily quest and a new name; each is replayed by the server.
        /// </summary>
        public static void JobsWithoutScreenReachTheServerBody()
        {
            using (var game = TestGame.MainMenu(p =>
            {
                // 9 battles, so the battle below makes 10, which is the count the battles
                // achievement check is given.
                p["statistics"]["battles"] = 9;
                // The first-win quest starts active with no progress.
                p["quests"]["first_win"] = new JObject { { "active", true }, { "value", 0 } };
            }))
            {
                var player = App.Backend.PlayerData;
                var actions = App.Backend.Actions;
                // A separate DailyController is built on the backend's private ApiController.
                // Executed collects the key of each daily quest it sees completed.
                var daily = new Common.Client.Data.DailyController(Api());
                var executed = new List<string>();
                daily.Executed += executed.Add;
                daily.Attach(player);
                // Attaching to the player rolls two daily quests, damage and win1. They must reach
                // the server before the battle.
                Assert.Equal(new[] { "damage", "win1" }, daily.Currents().Keys.OrderBy(k => k));
                game.RunUntilStored(p => p["daily"]["win1"] != null, "daily quests on the server");

                // A won battle with 1000 damage completes both daily quests.
                BattleEnds(game, 1000, 0, true);
                Assert.Equal(new[] { "damage", "win1" }, executed.OrderBy(k => k));
                // Each action works on the client's player and returns a result. The server
                // replays it, and the name change is the last action the server stores.
                Assert.True(actions.Quests.Execute(player, "first_win").Success);
                Assert.True(actions.Achievements.Check(player, "battles").Success);
                Assert.True(actions.DailyQuests.Replace(player, "win1").Success);
                Assert.True(actions.ChangeName(player, "Captain Blood").Success);
                var stored = game.RunUntilStored(p => (string)p["name"] == "Captain Blood", "new name on the server");

                // The stored silver is the starting 10000 plus three awards of 200, 200 and 300
                // from the jobs above.
                Assert.Equal(10000 + 200 + 200 + 300, (int)stored["money"]["silver"]);
                // The stored gold is the starting 200 plus 10 from the jobs above.
                Assert.Equal(200 + 10, (int)stored["money"]["gold"]);
                Assert.Equal(1, (int)stored["achievements"]["battles"]["level"]);
                Assert.False((bool)stored["quests"]["first_win"]["active"]);
                Assert.False((bool)stored["daily"]["damage"]["active"]);
                // After Replace, the win1 entry is active again and stored with value 1.
                Assert.True((bool)stored["daily"]["win1"]["active"]);
                Assert.Equal(1, (int)stored["daily"]["win1"]["value"]);
                game.NoExceptions();
            }
        }

        [Fact]
        public void ApiReadsServersAPublicProfileAndThePlayer() => Isolated.Run<MetaTests>(nameof(ApiReadsServersAPublicProfileAndThePlayerBody));

        /// <summary>The server list (FindBestServerCommand), a rival's public profile from a board row, and the raw player.</summary>
        public static void ApiReadsServersAPublicProfileAndThePlayerBody()
        {
            var folder = TestGame.NewDataFolder();
            Rival(folder);
            using (var game = TestGame.MainMenu(dataFolder: folder))
            {
                var api = Api();

                // FindBestServerCommand runs inside a command sequence. AllCommandsDone marks the
                // end, and GetServers fetches the list separately.
                var find = new ProcSequenceCommands();
                find.AddCommand(new FindBestServerCommand(api, Bootstrapper.Coroutine));
                var found = false;
                find.AllCommandsDone += (sender, e) => found = true;
                List<ServerData> servers = null;
                api.GetServers(list => servers = list);
                find.StartExecute();
                game.RunUntil(() => found && servers != null, "server list", 5);
                // The test server reports no servers, so the list is empty but not null.
                Assert.Empty(servers);

                List<PlayerTopState> board = null;
                // Only the rival has a damage score at this point, so the board has a single row.
                // Its ProfileToken opens the rival's public profile.
                App.Backend.TopsController.Refresh("damage", list => board = list);
                game.RunUntil(() => board != null, "damage board", 5);
                ProfileResponse rival = null;
                api.ViewProfile(board.Single().ProfileToken, response => rival = response);
                JObject raw = null;
                // An empty string is passed as GetPlayer's argument. The JSON it returns must
                // equal the player stored on the server.
                api.GetPlayer("", response => raw = response);
                game.RunUntil(() => rival != null && raw != null, "profile and player", 5);

                Assert.Equal("Rival", rival.Name);
                // The public profile carries the full 900 damage statistic, not the period's board
                // score of 800.
                Assert.Equal(900, rival.Statistics.Damage);
                Assert.True(JToken.DeepEquals(game.StoredPlayer(), raw), "raw player is the stored one");
                game.NoExceptions();
            }
        }

        /// <summary>A rival on the damage board: 900 damage, 100 of it before this period.</summary>
        static void Rival(string folder)
        {
            // The rival is made under Google account "rival". The account is then set back to
            // "player", so the game itself signs in as a different player.
            PlayGamesPlatform.AccountName = "rival";
            TestGame.MakePlayer(folder, p =>
            {
                p["name"] = "Rival";
                p["statistics"]["damage"] = 900;
                // Start value 100, with the period ending a week from now. The board score is
                // therefore 900 - 100 = 800.
                p["tops"]["damage"] = new JObject { { "value", 100 }, { "endTime", DateTime.UtcNow.AddDays(7) } };
            });
            PlayGamesPlatform.AccountName = "player";
        }

        static JObject Prize(string top, int prize)
        {
            // A top_award message: top names the board, and prize is the index shown to the player
            // as place prize + 1.
            return new JObject { { "type", "top_award" }, { "top", top }, { "prize", prize } };
        }

        /// <summary>A battle's end as both sides record it: the client (BattleController.Finish) and the battle room.</summary>
        static void BattleEnds(TestGame game, int damage, int kills, bool win)
        {
            // The same result is applied to the server's stored player and to the client's
            // PlayerData, so the two copies stay equal.
            var result = new BattleResult { Ship = 1, Statistics = new BattleStatistics { Damage = damage, Kills = kills, Win = win } };
            game.Start.Server.ChangePlayer(App.Backend.PlayerData.Player.Id, p => BattleAwards.ApplyResult(p, result));
            BattleAwards.ApplyResult(App.Backend.PlayerData, result);
        }

        static ApiController Api()
        {
            // Reads the backend's private _api field through reflection.
            return TestGame.Field<ApiController>(App.Backend, "_api");
        }

        static IEnumerable<string> Rows(UIRatings ratings)
        {
            // Each rating item becomes its player text and points text joined by one space, in
            // list order.
            return TestGame.Field<List<UIRatingsItem>>(ratings, "items")
                .Select(item => TestGame.Field<Text>(item, "player").text + " " + TestGame.Field<Text>(item, "points").text);
        }

        static string Row(UIRatings ratings, string row, string text)
        {
            return TestGame.Field<Text>(TestGame.Field<UIRatingsItem>(ratings, row), text).text;
        }

        static IEnumerable<string> RewardSlots(UIDialogWindow dialog)
        {
            // Only active reward slots count. Each one yields its value text.
            return TestGame.Field<List<UIResourceViewItem>>(TestGame.Field<UIResorceView>(dialog, "_resources"), "_items")
                .Where(item => item.gameObject.activeSelf)
                .Select(item => TestGame.Field<Text>(item, "_value").text);
        }

        static UILangFlag Flag(UISettingsMenu settings, LocLang language)
        {
            // Single requires exactly one flag for the language.
            return TestGame.Field<List<UILangFlag>>(settings, "flags").Single(flag => flag.Language == language);
        }

        /// <summary>
        /// Before App loads its localization (the frame after it wakes): a table with a second language (ru-ru, every
        /// text falling back to English), as a build shipping two would have.
        /// </summary>
        static void TwoLanguages()
        {
            // Reads the shipped localization asset from App's private localization field.
            var app = Boot.Transform.GetComponent<App>();
            var field = typeof(App).GetField("localization", BindingFlags.Instance | BindingFlags.NonPublic);
            var shipped = ((TextAsset)field.GetValue(app)).text;
            var folder = Path.Combine(Application.persistentDataPath, "languages");
            Directory.CreateDirectory(folder);
            // Replaces the header with one that adds a ru-ru column. Substring starting at the
            // first newline keeps that newline and every row after the header.
            File.WriteAllText(Path.Combine(folder, "two.txt"), "key\ten-us\tru-ru" + shipped.Substring(shipped.IndexOf('\n')));
            var resources = Engine.ResourcesFolder;
            // Resources.Load looks in Engine.ResourcesFolder, so that folder is pointed at the new
            // file just long enough to load "two" and is then restored.
            Engine.ResourcesFolder = folder;
            field.SetValue(app, Resources.Load<TextAsset>("two"));
            Engine.ResourcesFolder = resources;
        }
    }
}
