using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using DrataVia;
using Game.Tests.Harness;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Tutorial
{
	/// <summary>
	/// The tutorial (configs/tutorial_config: 28 steps in 6 segments) as the player goes through it: the tutorial window's
	/// next button, the buttons and battle events each step waits for. The room takes a broadside's shots once its reload has
	/// passed in real time, so the player here is a new player (no battles) whose one ship is ship 16 (seven guns of 100 a
	/// side, as in BattleTests): a bot (hull 1000) sinks in two broadsides.
	/// </summary>
	public class TutorialTests
	{
		[Fact]
		public void RunsThroughItsBattlesToTheMenuAcrossARestart()
		{
			var folder = TestGame.NewDataFolder();
			TestGame.MakePlayer(folder, p =>
			{
				TestGame.GiveShip16(p);
				((JObject)p["ships"]).Remove("1");
			});
			Isolated.Run<TutorialTests>(nameof(FirstBattleBody), folder);
			Isolated.Run<TutorialTests>(nameof(RestartToTheEndBody), folder);
		}

		/// <summary>
		/// The first battle (1 against 1 on Map_Battle_Tutorial1x1): speed, the map's area, the camera, a broadside, the bot's
		/// answer, the bot sunk, the reward; then the harbour segment, left during its second step.
		/// </summary>
		public static void FirstBattleBody(string folder)
		{
			using (var game = TestGame.Run(folder))
			{
				game.KeepData = true;
				Shown(game, TutorialEnums.step_1, 60);
				Assert.Equal("Welcome aboard, captain! Your first battle is about to begin.", TestGame.Field<Text>(TestGame.Field<UITutorialMessage>(App.UI.TutorialWindow, "_mentorRight"), "_descriptionTextMessage").text);
				game.RunUntil(() => App.Match.Started, "battle start");
				Next(game, TutorialEnums.step_2);
				var control = TestGame.Field<Transform>(App.UI.Battle, "_currentControl");
				TestGame.Field<Slider>(control.GetComponent<MoveHelper>(), "_slider").value = 1;
				Shown(game, TutorialEnums.step_3);
				Shown(game, TutorialEnums.step_4, 60);
				// The camera's drag input (CnControls' touchpad axes) is 0 here: the orbit is left where a drag would leave it.
				typeof(ShipCamera).GetField("_orbitX", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(App.ShipCamera, 45f);
				Shown(game, TutorialEnums.step_5);
				var bot = Enemies().Single();
				TestGame.Place(bot, 0, 0);
				TestGame.Place(App.PlayersHolder.SelfShip, 0, 80);
				game.RunSeconds(1.1f);
				TestGame.Fire();
				Shown(game, TutorialEnums.step_6);
				TestGame.Place(bot, 0, 0);
				Shown(game, TutorialEnums.step_7, 20, true);
				Sink(game);
				Shown(game, TutorialEnums.step_8);
				Next(game, TutorialEnums.step_9);
				Tap(game, UIEnums.Tutorial_nextButton);
				Next(game, TutorialEnums.step_10, UIEnums.UIReward_collectNormal);
				Next(game, TutorialEnums.step_11);

				Assert.Equal(Enumerable.Range(1, 11).Select(i => (TutorialEnums)i), Started(game));
				Assert.Equal(TutorialEnums.step_10, App.TutorialProgress.CurrentStep);
				game.RunUntilStored(p => (int)p["statistics"]["wins"] == 1, "won battle stored");
				game.NoExceptions();
			}
		}

		/// <summary>
		/// The restart continues at the saved step, the start of the harbour segment; then the second battle (2 against 2 on
		/// Map_Battle_Tutorial), the workshop (a hull upgrade, finished at once for gold), the third battle (a repair, then
		/// the stopped bots sunk) and the shipyard (ship 10 bought with the silver the tutorial leaves), to the main menu.
		/// </summary>
		public static void RestartToTheEndBody(string folder)
		{
			using (var game = TestGame.Run(folder))
			{
				Shown(game, TutorialEnums.step_10, 60);
				Assert.True(App.TutorialProgress.IsStepPasssed(TutorialEnums.step_9), "first segment passed");
				Next(game, TutorialEnums.step_11);
				Next(game, TutorialEnums.step_12);
				Next(game, TutorialEnums.step_13);
				Next(game, TutorialEnums.step_14);
				// Step 14 waits for the battle button: the next button and the rest of the menu do not answer.
				Tap(game, UIEnums.Tutorial_nextButton);
				Tap(game, UIEnums.UIMainMenu_ShipYard);
				game.RunSeconds(1);
				Assert.Equal(UIRoot.UIState.Main, App.UI.State);
				Assert.Equal(TutorialEnums.step_14, Current.TypeStep);
				Tap(game, UIEnums.UIMainHeader_StartBattle);
				game.RunUntil(() => App.UI.State == UIRoot.UIState.Battle && App.Match.Started && Enemies().Any(), "second battle", 60);
				Assert.Equal(2, Enemies().Count());
				Sink(game);
				game.RunUntil(() => game.Shown<UIReward>(), "reward");
				Next(game, TutorialEnums.step_16, UIEnums.UIReward_collectNormal);
				game.RunSeconds(1);
				Assert.Equal("Upgrade your ship.", TestGame.Field<Text>(TestGame.Field<UITutorialMessage>(App.UI.TutorialWindow, "_mentorRight"), "_descriptionTextMessage").text);
				Assert.True(game.Shown<UITutorial>(), "step 16 on screen");
				Next(game, TutorialEnums.step_17, UIEnums.UIMainMenu_upgradeButton);
				Next(game, TutorialEnums.step_18);
				Next(game, TutorialEnums.step_19, UIEnums.UIWorkshop_upStaff);
				Next(game, TutorialEnums.step_20, UIEnums.UIWorkshop_skipStaff);
				Tap(game, UIEnums.UIMainHeader_StartBattle);
				Shown(game, TutorialEnums.step_21, 60);
				game.RunUntil(() => App.Match.Started, "third battle start");
				App.UI.Battle.RepairHulls.Button.onClick.Invoke();
				game.RunUntil(() => Current.TypeStep == TutorialEnums.step_22, "step_22");
				Sink(game);
				Shown(game, TutorialEnums.step_22);
				Next(game, TutorialEnums.step_24, UIEnums.UIReward_collectNormal);
				Next(game, TutorialEnums.step_25, UIEnums.UIMainMenu_ShipYard);
				Tap(game, UIEnums.UIShipYard_Britain);
				Tap(game, UIEnums.UIShipYardItem_clickOnShip, 8);
				Assert.Equal(TutorialEnums.step_25, Current.TypeStep);
				Tap(game, UIEnums.UIShipYardItem_clickOnShip, 10);
				Shown(game, TutorialEnums.step_26);
				var silver = App.Backend.PlayerData.Read<int>("money/silver");
				Tap(game, UIEnums.UIShipYardStats_buyButton);
				Next(game, TutorialEnums.step_27, UIEnums.UIShipYard_backButton);
				Next(game, TutorialEnums.step_28);
				Tap(game, UIEnums.Tutorial_nextButton);
				game.RunUntil(() => !App.TutorialHandler.IsActive, "tutorial end");

				Assert.Equal(Enumerable.Range(10, 19).Select(i => (TutorialEnums)i), Started(game));
				Assert.Equal(TutorialEnums.Finished, App.TutorialProgress.CurrentStep);
				Assert.True(game.Shown<UIMainMenu>() && !game.Shown<UITutorial>(), "main menu without the tutorial window");
				Assert.DoesNotContain(game.Log, line => line.Contains("Not Found Key \"tutorial_"));
				// Step 18's upgrade (UpStaff) set it (TutorialHandler.ForceSkipIfUpgrade) after the step had taken the event.
				Assert.Equal(1, PlayerPrefs.GetInt("skipTutor", 0));
				var stored = game.RunUntilStored(p => p["ships"]["10"] != null, "ship 10 stored");
				Assert.Equal(silver - 5000, (int)stored["money"]["silver"]);
				Assert.Equal(3, (int)stored["statistics"]["wins"]);
				Assert.Equal(1, (int)stored["ships"]["16"]["hull"]["level"]);
				foreach (var path in new[] { "money", "ships", "statistics" })
					Assert.Equal(App.Backend.PlayerData.Read<JToken>(path).ToString(), stored[path].ToString());
				game.NoExceptions();
			}
		}

		[Fact]
		public void SkipButtonEndsTutorialWithoutItsLessons() => Isolated.Run<TutorialTests>(nameof(SkipButtonEndsTutorialWithoutItsLessonsBody));

		/// <summary>
		/// Back at the workshop segment with "skipTutor" set (as an upgrade or a purchase outside the tutorial sets it): the
		/// window's skip button (not gated by the steps) passes each step shown, locked or waiting for another screen;
		/// steps 18 and 19 pass at once, step 23 at once as the silver suffices. The tutorial ends in the main menu with
		/// no battle, upgrade or purchase.
		/// </summary>
		public static void SkipButtonEndsTutorialWithoutItsLessonsBody()
		{
			var folder = TestGame.NewDataFolder();
			TestGame.MakePlayer(folder, p => p["statistics"]["battles"] = 2);
			TestGame.WithPrefs(folder, () =>
			{
				new TutorialProgress().CurrentStep = TutorialEnums.step_16;
				PlayerPrefs.SetInt("skipTutor", 1);
			});
			using (var game = TestGame.Run(folder))
			{
				Shown(game, TutorialEnums.step_16, 60);
				var changed = new List<TutorialEnums>();
				App.TutorialHandler.StepChanged += (sender, e) => changed.Add(e.Object1 == null ? TutorialEnums.Undefined : e.Object1.TypeStep);
				var skip = TestGame.Field<Button>(App.UI.TutorialWindow, "_skipStepButton");
				var taps = 0;
				for (; App.TutorialHandler.IsActive && taps < 20; taps++)
				{
					Assert.True(game.Shown<UITutorial>(), "skip button on screen at " + Current.TypeStep);
					skip.onClick.Invoke();
					game.RunSeconds(0.1f);
				}

				Assert.Equal(Enumerable.Range(16, 13).Select(i => (TutorialEnums)i), Started(game));
				Assert.Equal(10, taps);
				// Steps 18, 19 and 23 end in their Initialize: the step after each is announced once.
				Assert.Equal(changed.Distinct(), changed);
				Assert.Equal(TutorialEnums.Finished, App.TutorialProgress.CurrentStep);
				Assert.Equal(UIRoot.UIState.Main, App.UI.State);
				Assert.False(game.Shown<UITutorial>(), "tutorial window");
				var player = App.Backend.PlayerData.Player;
				Assert.Equal(new[] { 1 }, player.Ships.Keys);
				Assert.Equal(2, player.Statistics.Battles);
				Assert.Equal(0, App.Backend.PlayerData.Read<int>("ships/1/hull/level"));
				game.NoExceptions();
			}
		}

		[Fact]
		public void SecondShipEndsTutorialAtShipyardSegment() => Isolated.Run<TutorialTests>(nameof(SecondShipEndsTutorialAtShipyardSegmentBody));

		/// <summary>
		/// A player who bought another ship outside the tutorial, back at the shipyard segment: step 23 ends the tutorial as
		/// it starts, and the start goes on to the main menu.
		/// </summary>
		public static void SecondShipEndsTutorialAtShipyardSegmentBody()
		{
			var folder = TestGame.NewDataFolder();
			TestGame.WithPrefs(folder, () => new TutorialProgress().CurrentStep = TutorialEnums.step_23);
			using (var game = TestGame.MainMenu(p => p["ships"]["2"] = p["ships"]["1"].DeepClone(), folder))
			{
				Assert.False(App.TutorialHandler.IsActive, "tutorial");
				Assert.Equal(TutorialEnums.Finished, App.TutorialProgress.CurrentStep);
				Assert.True(App.TutorialProgress.IsStepPasssed(TutorialEnums.step_23), "step 23 passed");
				Assert.False(game.Shown<UITutorial>(), "tutorial window");
				game.NoExceptions();
			}
		}

		/// <summary>The steps started (TutorialHandler.Start logs each), in order.</summary>
		static List<TutorialEnums> Started(TestGame game)
		{
			const string start = "<b>START STEP</b>  = ";
			return game.Log.Where(line => line.Contains(start)).Select(line => (TutorialEnums)Enum.Parse(typeof(TutorialEnums), line.Substring(line.IndexOf(start) + start.Length))).ToList();
		}

		static ITutorialStep Current
		{
			get { return App.TutorialHandler == null ? null : TestGame.Field<ITutorialStep>(App.TutorialHandler, "_currentStep"); }
		}

		/// <summary>Runs until this step is on screen (started in its UI state), paced to real time when asked.</summary>
		static void Shown(TestGame game, TutorialEnums step, float max = 10, bool paced = false)
		{
			game.RunUntil(() => Paced(paced) && Current != null && Current.TypeStep == step && TestGame.Field<bool>(Current, "_isActive"), step + " shown", max);
		}

		/// <summary>A frame of real time per frame of game time, when asked: the room's reloads pass in real time.</summary>
		static bool Paced(bool paced)
		{
			if (paced)
				Thread.Sleep((int)(Engine.FrameTime * 1000));
			return true;
		}

		/// <summary>Taps the button (the tutorial window's next button unless another is named); the step `then` is then on screen.</summary>
		static void Next(TestGame game, TutorialEnums then, UIEnums button = UIEnums.Tutorial_nextButton)
		{
			Tap(game, button);
			Shown(game, then);
		}

		/// <summary>Taps the button once the last tap's debounce is over.</summary>
		static void Tap(TestGame game, UIEnums atom, int id = 0)
		{
			game.RunSeconds(0.6f);
			game.Click(atom, id);
		}

		static IEnumerable<Ship> Enemies()
		{
			return App.PlayersHolder.AllShips.Where(s => s.Player.IsBot && App.PlayersHolder.AreEnemies(App.PlayersHolder.SelfPlayer.Id, s.Player.Id));
		}

		/// <summary>
		/// Stops the enemy bots and sinks them one by one at the map's centre (the camera's aim point), 80 to the north of
		/// it facing east (right broadside) or west (left broadside) in turn, two seconds a side (a broadside turned to waits
		/// out its prepare second), at real-time pace.
		/// </summary>
		static void Sink(TestGame game)
		{
			foreach (var enemy in Enemies().ToList())
				enemy.Player.SetState(BotState.Stopped);
			foreach (var target in Enemies().ToList())
				for (int i = 0; target.NotDead; i++)
				{
					Assert.True(i < 300, "target afloat, hull " + target.HullHealth);
					foreach (var other in Enemies())
						TestGame.Place(other, other == target ? 0 : 300, other == target ? 0 : 300);
					TestGame.Place(App.PlayersHolder.SelfShip, 0, 80, i / 20 % 2 == 0 ? 90 : 270);
					game.RunSeconds(0.1f);
					Thread.Sleep(100);
					TestGame.Fire();
				}
		}
	}
}
