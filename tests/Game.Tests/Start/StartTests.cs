/*
 * Checks where a start of the game lands: the tutorial for a new player, the main menu for a
 * player with battles, the new-version window, the maintenance window, a retried Google sign-in, a
 * new sign-in after a 401, and sign-in with a cached token on a second start. Each body runs
 * through Isolated.Run, so every start gets its own copy of the game's statics, and TestGame
 * deletes its data folder on Dispose. The two-start test runs two bodies in turn on one folder,
 * and the first keeps its data for the second.
 */
using System;
using System.IO;
using System.Linq;
using Common.Client.Controllers;
using DrataVia;
using Game.Tests.Harness;
using GameServer;
using GooglePlayGames;
using UnityEngine.UI;
using UnityPlayer;
using Xunit;

namespace Game.Tests.Start
{
    /// <summary>The start as stubs/Player runs it: Bootstrapper, App's chain, then the tutorial or the main menu.</summary>
    public class StartTests
    {
        [Fact]
        public void NewPlayerStartsTutorial() => Isolated.Run<StartTests>(nameof(NewPlayerStartsTutorialBody));

        public static void NewPlayerStartsTutorialBody()
        {
            using (var game = TestGame.Run())
            {
                game.RunUntil(() => App.TutorialHandler != null && App.TutorialHandler.IsActive, "tutorial");

                // A full progress bar shows that the splash ran to the end.
                Assert.Equal(1f, TestGame.Field<Image>(game.Splash, "_progressBar").fillAmount);
                // The server's stored name matching the client's shows that the new profile
                // reached the server.
                Assert.Equal(App.Backend.PlayerData.Player.Name, (string)game.StoredPlayer()["name"]);
                Assert.NotEmpty(App.Backend.Ships);
                Assert.True(App.Purchaser.InitOk, "store");
                Assert.Equal(TutorialEnums.step_1, App.TutorialProgress.CurrentStep);
                Assert.Equal(MapsBattle.Map_Battle_Tutorial1x1, App.TutorialHandler.MapBattle);
                Assert.Equal(UIRoot.UIState.WaitTutor, App.UI.State);
                game.NoExceptions();
            }
        }

        [Fact]
        public void PlayerWithBattleReachesMainMenu() => Isolated.Run<StartTests>(nameof(PlayerWithBattleReachesMainMenuBody));

        public static void PlayerWithBattleReachesMainMenuBody()
        {
            using (var game = TestGame.MainMenu(p =>
            {
                // These edits go into the stored profile before the start. Ship 2 is a clone of
                // ship 1 made current, so the menu has to show ship 2's name.
                p["money"]["silver"] = 12345;
                p["money"]["gold"] = 77;
                p["ships"]["2"] = p["ships"]["1"].DeepClone();
                p["currentShip"] = 2;
            }))
            {
                Assert.True(game.Shown<UIMainMenu>(), "main menu shown");
                Assert.False(App.TutorialHandler.IsActive, "tutorial");
                // The amounts must appear as plain digits, with no grouping.
                Assert.Equal("12345", TestGame.Field<Text>(game.Panel<UIMoney>(), "_silverCount").text);
                Assert.Equal("77", TestGame.Field<Text>(game.Panel<UIMoney>(), "_goldCount").text);
                Assert.Equal(App.Backend.Ships[2].Name, TestGame.Field<Text>(game.Panel<UIMainMenu>(), "_shipName").text);
                game.NoExceptions();
            }
        }

        [Fact]
        public void NewerServerRevisionShowsNewVersion() => Isolated.Run<StartTests>(nameof(NewerServerRevisionShowsNewVersionBody));

        public static void NewerServerRevisionShowsNewVersionBody()
        {
            // One revision above the server's default makes the server newer than the client.
            using (var game = TestGame.Run(revision: new ServerOptions().Revision + 1))
            {
                game.RunUntil(() => App.UI.NewVersion.gameObject.activeSelf, "new-version window");
                // Five more seconds show that nothing signs in after the window appears.
                game.RunSeconds(5);

                // No player data and no stored player file show that the start stopped before any
                // sign-in.
                Assert.Null(App.Backend.PlayerData);
                Assert.Empty(Directory.GetFiles(Path.Combine(game.Start.DataFolder, GameStart.ServerFolder, "players")));
                game.NoExceptions();
            }
        }

        [Fact]
        public void MaintenanceShowsWindow() => Isolated.Run<StartTests>(nameof(MaintenanceShowsWindowBody));

        public static void MaintenanceShowsWindowBody()
        {
            using (var game = TestGame.Run(maintenance: true))
            {
                game.RunUntil(() => game.Shown<UIMaintenanceWindow>(), "maintenance window");
                game.NoExceptions();
            }
        }

        [Fact]
        public void FailedGoogleSignInIsTriedAgain() => Isolated.Run<StartTests>(nameof(FailedGoogleSignInIsTriedAgainBody));

        /// <summary>The first Google sign-in fails, the second works: the player signs in with Google, not the device.</summary>
        public static void FailedGoogleSignInIsTriedAgainBody()
        {
            // The log handler clears FailSignIn once "Google Auth Failed" is logged. With &= a
            // cleared flag stays cleared, so only the first attempt fails.
            PlayGamesPlatform.FailSignIn = true;
            UnityEngine.Debug.Logged += (type, text) => PlayGamesPlatform.FailSignIn &= !text.Contains("Google Auth Failed");
            using (var game = TestGame.Run())
            {
                game.RunUntil(() => App.TutorialHandler != null && App.TutorialHandler.IsActive, "tutorial");

                // A Google controller with withoutGoogle false shows that the retry succeeded
                // instead of falling back to the device.
                Assert.IsType<GoogleAuthController>(App.Backend._auth);
                Assert.False(App.Backend.withoutGoogle);
                game.NoExceptions();
            }
        }

        [Fact]
        public void RejectedAccessTokenSignsInAgain() => Isolated.Run<StartTests>(nameof(RejectedAccessTokenSignsInAgainBody));

        /// <summary>The server forgets its access tokens (they live in memory), as when they expire: the next sync gets 401.</summary>
        public static void RejectedAccessTokenSignsInAgainBody()
        {
            using (var game = TestGame.Run())
            {
                game.RunUntil(() => App.TutorialHandler != null && App.TutorialHandler.IsActive, "tutorial");
                // The id is kept to prove that the same player is signed in after the restart.
                var id = App.Backend.PlayerData.Player.Id;
                // The server restarts on the same folder and port, so stored players remain while
                // its in-memory access tokens are gone.
                game.Start.Server.Dispose();
                var options = new ServerOptions { DataFolder = Path.Combine(game.Start.DataFolder, GameStart.ServerFolder), Port = new Uri(game.Start.Server.BaseUrl).Port };
                using (Server.Start(options))
                {
                    // The client's next sync must be answered with 401 within 10 s.
                    game.RunUntil(() => game.Log.Any(line => line.Contains("code = 401")), "401 answer", 10);
                    game.RunSeconds(5);

                    // The same player and an unchanged tutorial step show that the new sign-in
                    // resumed the account instead of making a new one.
                    Assert.Equal(id, App.Backend.PlayerData.Player.Id);
                    Assert.Equal(TutorialEnums.step_1, App.TutorialProgress.CurrentStep);
                    game.NoExceptions();
                }
            }
        }

        [Fact]
        public void SecondStartSignsInWithCachedToken()
        {
            // Both bodies share one folder, and each runs in a fresh context, like two separate
            // launches of the game.
            var folder = TestGame.NewDataFolder();
            Isolated.Run<StartTests>(nameof(FirstStartBody), folder);
            Isolated.Run<StartTests>(nameof(SecondStartBody), folder);
        }

        public static void FirstStartBody(string folder)
        {
            using (var game = TestGame.Run(folder))
            {
                // Without KeepData, Dispose would delete the folder the second start needs.
                game.KeepData = true;
                game.RunUntil(() => App.TutorialHandler != null && App.TutorialHandler.IsActive, "tutorial");
            }
        }

        /// <summary>Google sign-in fails this time, so only the cached refresh token can sign the same player in.</summary>
        public static void SecondStartBody(string folder)
        {
            PlayGamesPlatform.FailSignIn = true;
            using (var game = TestGame.Run(folder))
            {
                game.RunUntil(() => App.TutorialHandler != null && App.TutorialHandler.IsActive, "tutorial");

                // Google fails this time, so the universal controller must have signed in with the
                // cached token. A single player file named by the current id shows that no second
                // account was made.
                Assert.IsType<UniversalAuthController>(App.Backend._auth);
                var players = Directory.GetFiles(Path.Combine(folder, GameStart.ServerFolder, "players"));
                Assert.Single(players);
                Assert.Equal(Path.GetFileNameWithoutExtension(players[0]), App.Backend.PlayerData.Player.Id);
                game.NoExceptions();
            }
        }
    }
}
