/*
 * Tests the framework under App in a started game: pooled spawning, time and frame waits, the
 * one-second tick, events, click handling, localization and UI state switching. Each test that
 * starts the game has a [Fact] that hands a static body to Isolated.Run, so every start gets fresh
 * statics. The events test builds its own EventsManager and runs directly. Bodies wait for
 * App.TutorialHandler as the sign that App's services exist, and the game's assertions end with
 * NoExceptions over the logged lines.
 */
using System.Collections.Generic;
using DrataVia;
using Game.Tests.Harness;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    /// <summary>The framework the jobs rest on, as App joins it in the started game.</summary>
    public class FrameworkTests
    {
        [Fact]
        public void BootPoolsAndTimers() => Isolated.Run<FrameworkTests>(nameof(BootPoolsAndTimersBody));

        public static void BootPoolsAndTimersBody()
        {
            using (var game = TestGame.Run())
            {
                // A non-null TutorialHandler is taken to mean App has finished wiring its
                // services.
                game.RunUntil(() => App.TutorialHandler != null, "App's services");

                // Spawn parents the object under the given transform. Despawn deactivates it and
                // moves it elsewhere. The next Spawn of the same type returns that same instance
                // from the pool.
                var first = Boot.Spawn<SectorView>(App.Temp);
                Assert.Same(App.Temp, first.transform.parent);
                first.Despawn();
                Assert.False(first.gameObject.activeSelf);
                Assert.NotSame(App.Temp, first.transform.parent);
                Assert.Same(first, Boot.Spawn<SectorView>());

                bool waited = false, framesWaited = false;
                var seconds = new List<int>();
                Boot.WaitTime(1.5f, () => waited = true);
                Boot.WaitFrames(3, () => framesWaited = true);
                Boot.OnSecondTick += seconds.Add;
                // After two frames the three-frame wait has not fired; the third frame fires it.
                Engine.RunFrames(2);
                Assert.False(framesWaited);
                Engine.RunFrames(1);
                Assert.True(framesWaited);
                // 1.3 s is short of the 1.5 s wait, and the following 0.2 s reaches it.
                game.RunSeconds(1.3f);
                Assert.False(waited);
                game.RunSeconds(0.2f);
                Assert.True(waited);
                game.RunSeconds(2);
                // The ticks must be consecutive whole seconds ending at the current one. For
                // example, if Time.time is 5.4 and there are 4 ticks, the expected values are 2,
                // 3, 4 and 5.
                Assert.True(seconds.Count >= 3, "a tick a second");
                for (int i = 0; i < seconds.Count; i++)
                    Assert.Equal((int)Time.time - seconds.Count + 1 + i, seconds[i]);
                game.NoExceptions();
            }
        }

        [Fact]
        public void EventsReachSubscribersUntilUnsubscribed()
        {
            var events = new EventsManager();
            var calls = new List<string>();
            // once is declared null first so that the lambda can name itself and unsubscribe from
            // inside its own call.
            System.EventHandler<EventArgsGeneric<object[]>> once = null;
            once = (s, e) => { calls.Add("once"); events.UnSubscribe(EventLogic.Fire, once); };
            System.EventHandler<EventArgsGeneric<object[]>> always = (s, e) => calls.Add("always " + e.Object1[0]);
            // always is subscribed before once, yet the expected calls list once first, so the
            // test fixes that call order.
            events.Subscribe(EventLogic.Fire, always);
            events.Subscribe(EventLogic.Fire, once);

            events.Raise(EventLogic.Fire, new object[] { 1 });
            events.Raise(EventLogic.Fire, new object[] { 2 });
            events.UnSubscribe(EventLogic.Fire, always);
            events.Raise(EventLogic.Fire, new object[] { 3 });

            // once runs only on the first raise and always on the first two. The third raise
            // reaches no handler.
            Assert.Equal(new[] { "once", "always 1", "always 2" }, calls);
        }

        [Fact]
        public void ClicksPassBindDebounceAndTutorialVeto() => Isolated.Run<FrameworkTests>(nameof(ClicksPassBindDebounceAndTutorialVetoBody));

        /// <summary>Tutorial step 24 lets only the shipyard button through.</summary>
        public static void ClicksPassBindDebounceAndTutorialVetoBody()
        {
            var folder = TestGame.NewDataFolder();
            // Writing the tutorial step into the folder's PlayerPrefs before the start makes the
            // game resume at step 24.
            TestGame.WithPrefs(folder, () => new TutorialProgress().CurrentStep = TutorialEnums.step_24);
            using (var game = TestGame.MainMenu(dataFolder: folder))
            {
                game.RunUntil(() => game.Shown<UITutorial>(), "tutorial step in the main menu");

                // The tutorial vetoes the harbor tap, so the state stays Main.
                game.Click(UIEnums.UIMainMenu_Harbor);
                Assert.Equal(UIRoot.UIState.Main, App.UI.State);
                game.Click(UIEnums.UIMainMenu_ShipYard);
                Assert.Equal(UIRoot.UIState.ShipYard, App.UI.State);
                // This back tap comes right after the shipyard tap, inside the 0.5 s debounce, so
                // it is ignored. After 0.6 s the next one goes through.
                game.Click(UIEnums.UIShipYard_backButton);
                Assert.Equal(UIRoot.UIState.ShipYard, App.UI.State);
                game.RunSeconds(0.6f);
                game.Click(UIEnums.UIShipYard_backButton);
                Assert.Equal(UIRoot.UIState.Main, App.UI.State);
                game.NoExceptions();
            }
        }

        [Fact]
        public void LocalizationChoosesLanguageAndFallsBack() => Isolated.Run<FrameworkTests>(nameof(LocalizationChoosesLanguageAndFallsBackBody));

        public static void LocalizationChoosesLanguageAndFallsBackBody()
        {
            using (var game = TestGame.Run())
            {
                game.RunUntil(() => App.TutorialHandler != null, "App's services");
                // Before any table is loaded, the key resolves to the game's built-in English
                // text.
                Assert.Equal("Quit the game?", Boot.Localization.Get("quit_from_game"));

                // The table is tab-separated with a header row of language columns, and a "#" line
                // is skipped. The "no" row has no ru-ru cell, so Russian falls back to its en-us
                // text.
                var table = "key\ten-us\tru-ru\nyes\tYes\tDa\n# comment\nno\tNo\n";
                // Deleting the stored key makes this load behave like a first start, choosing the
                // language from the system language.
                PlayerPrefs.DeleteKey(Localization.PlayerPrefsKey);
                Application.systemLanguage = (SystemLanguage)LocLang.ruru; // Russian
                Boot.Localization.Load(table);
                Assert.Equal(LocLang.ruru, Boot.Localization.Language);
                Assert.Equal("Da", Boot.Localization.Get("yes"));
                Assert.Equal("No", Boot.Localization.Get("no"));

                // The key was not deleted this time, so the language stored by the previous load
                // wins over the new system language.
                Application.systemLanguage = SystemLanguage.English;
                Boot.Localization.Load(table);
                Assert.Equal(LocLang.ruru, Boot.Localization.Language);

                // A first start on a device language the table lacks falls back to English.
                PlayerPrefs.DeleteKey(Localization.PlayerPrefsKey);
                Application.systemLanguage = (SystemLanguage)LocLang.de; // German
                Boot.Localization.Load(table);
                Assert.Equal(LocLang.enus, Boot.Localization.Language);
                PlayerPrefs.DeleteKey(Localization.PlayerPrefsKey);
                Application.systemLanguage = SystemLanguage.Chinese;
                Boot.Localization.Load(table);
                Assert.Equal(LocLang.enus, Boot.Localization.Language);
                Application.systemLanguage = SystemLanguage.English;
            }
        }

        [Fact]
        public void UIRootSwitchesPanelsByState() => Isolated.Run<FrameworkTests>(nameof(UIRootSwitchesPanelsByStateBody));

        public static void UIRootSwitchesPanelsByStateBody()
        {
            using (var game = TestGame.MainMenu())
            {
                var states = new List<UIRoot.UIState>();
                // Each change is recorded in order, from this subscription on.
                App.UI.StateChanged += (s, e) => states.Add(e.Object1);

                App.UI.ShowHarbor();
                // The harbor keeps the main header, while the bank hides it.
                Assert.True(game.Shown<UIHarbor>() && game.Shown<UIMainHeader>() && !game.Shown<UIMainMenu>(), "harbor");
                App.UI.ShowBank();
                Assert.True(game.Shown<UIBank>() && !game.Shown<UIHarbor>() && !game.Shown<UIMainHeader>(), "bank");
                App.UI.ShowMainMenu();
                Assert.True(game.Shown<UIMainMenu>() && !game.Shown<UIBank>(), "main menu");
                // The three Show calls give exactly three state changes, in call order.
                Assert.Equal(new[] { UIRoot.UIState.Harbor, UIRoot.UIState.Bank, UIRoot.UIState.Main }, states);
            }
        }
    }
}
