/*
 * Decides each time the map menu loads whether to show the rate-the-game window, and skips the
 * check while the tutorial is active. The first showing needs a positive moment, judged from
 * BattlesSinceLvl6, the player level and the last battle. After that first showing, the window
 * returns only once the cooldown has passed.
 */
using System;

namespace DrataVia
{
	public class RateGameHandler
	{
		private readonly ICoroutine _coroutine;

		private int winning_places = 3;
		private int strong_positive_limit_show = 3;
		private int medium_positive_limit_show = 5;
		private int window_respawn_rate = 24;
		private int min_player_level_show = 3;

		public RateGameHandler(App app, ICoroutine coroutine)
		{
			app.MapMenuLoaded += OnMapMenuLoaded;
			_coroutine = coroutine;
		}

		private void OnMapMenuLoaded(object sender, EventArgs e)
		{
			if (App.TutorialHandler.IsActive)
				return;

			bool is_debug = false;

			int battles_since_six_level = Settings.Inst.BattlesSinceLvl6.Int;
			// There are three tiers: up to 3 battles needs level 3 or more and a top-3 place; 4 or
			// 5 battles needs a win and level 3 or more; more than 5 battles always counts. For
			// example, 4 battles ending in a loss gives false.
			bool isStrongPositiveMoment = (battles_since_six_level <= strong_positive_limit_show && App.Backend.PlayerLevel >= min_player_level_show && !(App.Backend.SsesionData.Battle.LastBattlePlace > winning_places))
				|| (battles_since_six_level > strong_positive_limit_show && battles_since_six_level <= medium_positive_limit_show && (App.Backend.SsesionData.Battle.WinInLastBattle && !(App.Backend.PlayerLevel < min_player_level_show)))
				|| battles_since_six_level > medium_positive_limit_show;
			// Hours are counted from midnight UTC of the last showing's day, so a window shown at
			// 23:00 can return at the next midnight.
			bool isCooldownOver = (int)(App.Backend.PlayerData.Now - Settings.Inst.LastRateUsShowedDate.DateTimeUTC.Date).TotalHours >= window_respawn_rate;
			// True while the window has never been shown.
			bool rateWindowNeverShown = !(Settings.Inst.RateShowed.Bool);

			if (!is_debug)
			{
				if (rateWindowNeverShown && isStrongPositiveMoment)
				{
					App.Analytics?.DebugEvent("RateGame_PositiveMoment");
					App.Analytics?.ForceSend();

					Show();
				}
				else
				{
					if (!rateWindowNeverShown && isCooldownOver)
					{
						App.Analytics?.DebugEvent("RateGame_Timeout");
						App.Analytics?.ForceSend();

						Show();
					}
				}
			}
		}

		private void Show()
		{
			Settings.Inst.RateShowed.SetBool(true);
			// Both settings are written before the window opens, so a second menu load in the same
			// session sees the window as already shown.
			Settings.Inst.LastRateUsShowedDate.SetDateTime(App.Backend.PlayerData.Now);
			
			App.UI.ShowRateGame();
		}
	}
}
