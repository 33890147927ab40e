/*
 * Owns the game's screen layout: a few serialized screens plus menu and battle panels that
 * LoadMenu and LoadBattle create under content. One UIState value decides which panels are
 * visible: SetState stores it, UpdateState shows or hides each panel from it, and StateChanged is
 * raised last. UpdateState touches panels from both groups, so both loaders must have run before
 * the first SetState. Pop-ups such as offers, ratings and the wait screen are opened by direct
 * calls and closed by every state change. Splash and reset calls write State without updating
 * panels or raising the event.
 */
using System;
using UnityEngine;

namespace DrataVia
{
	public class UIRoot : BaseUIBehaviour 
	{
		/// <summary>
		/// Unknown is the default of _state and also what ResetState writes; every state-driven
		/// panel in UpdateState would be hidden in it.
		/// </summary>
		public enum UIState
		{
			Unknown,
			SplashLoading,
			SplashWaitUser,
			Main,
			Workshop,
			ShipYard,
			Harbor,
			Bank,
			WaitTutor,
			Battle,
			ShipSinking,
			Death,
			Spectator,
			Reward,
			TableReward,
			ShipViewFromShipYard,
			ShipStatsShipView,
			GameModes,
			HarborShipViewFromShipYard,
		}

		// ReSharper disable FieldCanBeMadeReadOnly.Local
		[SerializeField] private UIRotate rotate;
		/// <summary>
		/// Parent of every panel created by LoadMenu and LoadBattle; Init activates it.
		/// </summary>
		[SerializeField] private Transform content;
		[SerializeField] private UISplash splash;
		[SerializeField] private UIDialogWindow _dialogWindow;
		[SerializeField] private UILogin login;
		[SerializeField] private UIDisconnect disconnect;
		[SerializeField] private UINewVersion newVersion;

		[SerializeField] public GameObject pirateHook;
		// ReSharper restore FieldCanBeMadeReadOnly.Local

		public event EventHandler<EventArgsGeneric<UIState>> StateChanged;
		

		public UIRotate Rotate => this.rotate;
		public UISplash Splash => this.splash;
		public UILogin Login => this.login;
		public UIDisconnect Disconnect => this.disconnect;
		public UINewVersion NewVersion => this.newVersion;

		/// <summary>
		/// Panels with private setters stay null until LoadMenu or LoadBattle creates them.
		/// </summary>
		public UIMainMenu MainMenu { get; private set; }
		public UIMainHeader MainHeader { get; private set; }
		public UIMoney UIMoney { get; private set; }
		public UIMainStats MainStats { get; private set; }
		public UIDailyPanel DailyPanel { get; private set; }
		public UIMoralePopUP MoralePopUP { get; private set; }
		public UIOffer Offer { get; private set; }
		
		public UIHarbor Harbor { get; private set; }
		public UIWorkshop Workshop { get; private set; }
		
		public UIShipYard ShipYard { get; private set; }
		
		public UIShipStats ShipStats { get; private set; }
		public UIShipYardStats ShipYardStats { get; private set; }
		
		public UIShipViewFromShipYard ShipViewFromShipYard { get; private set; }
		public UIShipStatsShipView ShipStatsShipView { get; private set; }
		public UIBank Bank { get; private set; }
		
		public UINewLevel NewLevel { get; private set; }
		public UISettingsBattle SettingsBattle { get; private set; }
		
		/// <summary>
		/// Writes Unknown without UpdateState or StateChanged, so visible panels stay as they are;
		/// only checks on State, such as CanSetMenu, ShowBank and TryShowBattle, see the change.
		/// </summary>
		public void ResetState()
		{
			State = UIState.Unknown;
		}

		/// <summary>
		/// Created by LoadMenu and opened only through ShowSettingsMenu.
		/// </summary>
		private UISettingsMenu settingsMenu;
		private UICheats cheats;
		public UIPlayerStats PlayerStats { get; private set; }
		public UIDialogWindow DialogWindow => this._dialogWindow;
		public UIMaintenanceWindow MaintenanceWindow { get; private set; }
		public UIRatings Ratings { get; private set; }
		public UIIndicators Indicators { get; private set; }
		public UIZoom Zoom { get; private set; }
		public UISpectator Spectator { get; private set; }
		public UIBattle Battle { get; private set; }
		public UIFragReward FragReward { get; private set; }
		public UIScope Scope { get; private set; }
		public UIMatch Match { get; private set; }
		public UIMiniMap MiniMap { get; private set; }
		public UIHullSails HullSails { get; private set; }
		public UIWaitTutor WaitTutor { get; private set; }
		public UIStatus Status { get; private set; }
		public UITableBattle TableBattle { get; private set; }
		public UISkipDeath SkipDeath { get; private set; }
		public UIDeath Death { get; private set; }
		public UIReward Reward { get; private set; }
		public UITableReward TableReward { get; private set; }
		public UITable Table { get; private set; }
		public UIRateGame RateGame { get; private set; }
		public UIRateStars RateStars { get; private set; }
		public UIWait Wait { get; private set; }
		public UIChestView ChestView { get; private set; }
		public UIDamageDirection DamageDirection { get; private set; }
		public UISelectAccountProgress SelectAccountProgress { get; private set; }
		public UIGameModeSelector GameModeSelector { get; private set; }

		private UIState _state;
		public UIState State
		{
			get => this._state;
			// The setter only stores the value; panel updates and StateChanged come from SetState
			// alone.
			private set
			{
				if (this._state != value)
				{
					this._state = value;
				}
			}
		}
		public UIPlayerHeader PlayerHeader { get; private set; }
		public MessageContoller MessageContoller { get; private set; }
		public UITutorial TutorialWindow { get; private set; }

		/// <summary>
		/// Puts up the splash before any panel exists: State is set directly, so UpdateState, which
		/// needs the loaded panels, is not called.
		/// </summary>
		public void Init(Action callback)
		{
			this.Enable();
			this.Rotate.Enable();
			this.content.gameObject.SetActive(true);
			this.State = UIState.SplashLoading;
			this.Splash.SetShow(true);
			this.Login.Disable();
			this.Disconnect.Hide();
			this.NewVersion.Disable();
			// The callback runs one frame later, not inside Init.
			Boot.WaitFrames(1, callback);
		}

		public void LoadBattle()
		{
			// Creates the in-battle panels under content, in this order.
			this.Indicators = Boot.Create<UIIndicators>(this.content);
			this.Zoom = Boot.Create<UIZoom>(this.content);
			this.Spectator = Boot.Create<UISpectator>(this.content);
			this.Battle = Boot.Create<UIBattle>(this.content);
			this.FragReward = Boot.Create<UIFragReward>(this.content);
			this.DamageDirection = Boot.Create<UIDamageDirection>(this.content);
			this.Scope = Boot.Create<UIScope>(this.content);
			this.Match = Boot.Create<UIMatch>(this.content);
			this.MiniMap = Boot.Create<UIMiniMap>(this.content);
			this.HullSails = Boot.Create<UIHullSails>(this.content);
			this.Status = Boot.Create<UIStatus>(this.content);
			this.TableBattle = Boot.Create<UITableBattle>(this.content);
			this.SkipDeath = Boot.Create<UISkipDeath>(this.content);
			this.Death = Boot.Create<UIDeath>(this.content);
			this.Reward = Boot.Create<UIReward>(this.content);
			this.TableReward = Boot.Create<UITableReward>(this.content);
			this.Table = Boot.Create<UITable>(this.content);
			this.SettingsBattle = Boot.Create<UISettingsBattle>(this.content);
			// Battle.Initialize runs after the panels above it exist.
			this.Battle.Initialize();

			this.NewLevel = Boot.Create<UINewLevel>(this.content);
            this.SelectAccountProgress = Boot.Create<UISelectAccountProgress>(this.content);
			// Prepares UIMiniShip objects for later SpawnMiniShip calls.
			Boot.PreSpawn<UIMiniShip>();
			
			this.TutorialWindow = Boot.Create<UITutorial>(this.content);

			this.MaintenanceWindow = Boot.Create<UIMaintenanceWindow>(this.content);
		}

		public void LoadMenu()
		{
			// Creates the menu panels under content; MessageContoller is a plain object, not a
			// spawned panel.
			this.MainHeader = Boot.Create<UIMainHeader>(this.content);
			this.PlayerHeader = Boot.Create<UIPlayerHeader>(this.content);
			this.MainMenu = Boot.Create<UIMainMenu>(this.content);
			this.ShipYard = Boot.Create<UIShipYard>(this.content);
			this.MainStats = Boot.Create<UIMainStats>(this.content);
			this.ShipStats = Boot.Create<UIShipStats>(this.content);
			this.Harbor = Boot.Create<UIHarbor>(this.content);
			this.Workshop = Boot.Create<UIWorkshop>(this.content);
			this.ShipYardStats = Boot.Create<UIShipYardStats>(this.content);
			this.ShipViewFromShipYard = Boot.Create<UIShipViewFromShipYard>(this.content);
			this.ShipStatsShipView = Boot.Create<UIShipStatsShipView>(this.content);

			this.Bank = Boot.Create<UIBank>(this.content);
			this.UIMoney = Boot.Create<UIMoney>(this.content);
			this.WaitTutor = Boot.Create<UIWaitTutor>(this.content);
			this.RateGame = Boot.Create<UIRateGame>(this.content);
			this.RateStars = Boot.Create<UIRateStars>(this.content);
			this.settingsMenu = Boot.Create<UISettingsMenu>(this.content);
			this.Offer = Boot.Create<UIOffer>(this.content);
			this.ChestView = Boot.Create<UIChestView>(this.content);
			this.DailyPanel = Boot.Create<UIDailyPanel>(this.content);
			this.MoralePopUP = Boot.Create<UIMoralePopUP>(this.content);
			this.PlayerStats = Boot.Create<UIPlayerStats>(this.content);
			this.Ratings = Boot.Create<UIRatings>(this.content);
			this.MessageContoller = new MessageContoller();
			
			this.Wait = Boot.Create<UIWait>(this.content);
			
			this.GameModeSelector = Boot.Create<UIGameModeSelector>(this.content);
			
			// The cheat tap area in the header is switched off once the header exists.
			this.MainHeader.TapCheats.gameObject.SetActive(false);
			
			Boot.PreSpawn<UIChestContentPrfb>();
			Boot.PreSpawn<UIChestContentPreviewPrfb>();
			Boot.PreSpawn<UIAdditionalSalesItem>();
		}

		public UIMiniShip SpawnMiniShip(Transform parent)
		{
			return Boot.Spawn<UIMiniShip>(parent);
		}

		/// <summary>
		/// True in every state but Main, including Unknown after ResetState.
		/// </summary>
		public bool CanSetMenu()
		{
			return this.State != UIState.Main;
		}

		private void SetState(UIState newState)
		{
			// Order matters: panels are switched before StateChanged is raised, so handlers see
			// the new layout and receive the new state.
			this.State = newState;
			this.UpdateState();
			this.StateChanged.SafeRaise(this, new EventArgsGeneric<UIState>(this._state));
		}

		private void UpdateState()
		{
			// Each panel's visibility depends on State alone. For ShipSinking, for example,
			// Indicators, Match, MiniMap and SkipDeath are shown, while Battle, Scope and
			// HullSails are hidden.
			this.GameModeSelector.SetShow(this.State == UIState.GameModes);
			
			this.Splash.SetShow(this.State == UIState.SplashLoading || this.State == UIState.SplashWaitUser);
			// Indicators, Match and MiniMap share the four battle-side states: Battle, Spectator,
			// Death and ShipSinking.
			this.Indicators.SetShow(this.State == UIState.Battle || this.State == UIState.Spectator || this.State == UIState.Death || this.State == UIState.ShipSinking);
			this.Match.SetShow(this.State == UIState.Battle || this.State == UIState.Spectator || this.State == UIState.Death || this.State == UIState.ShipSinking);

			this.Spectator.SetShow(this.State == UIState.Spectator);
			
			this.Battle.SetShow(this.State == UIState.Battle);
			this.DamageDirection.SetShow(this.State == UIState.Battle);
			this.FragReward.SetShow(this.State == UIState.Battle);
			this.Scope.SetShow(this.State == UIState.Battle);
			this.HullSails.SetShow(this.State == UIState.Battle);
			this.MiniMap.SetShow(this.State == UIState.Battle || 
			                     this.State == UIState.Spectator ||
			                     this.State == UIState.Death || 
			                     this.State == UIState.ShipSinking);
			
			this.Death.SetShow(this.State == UIState.Death);
			
			this.Reward.SetShow(this.State == UIState.Reward);
			this.SkipDeath.SetShow(this.State == UIState.ShipSinking);
			this.TableReward.SetShow(this.State == UIState.TableReward);
			this.Table.SetShow(this.State == UIState.TableReward);
			// Status, SettingsBattle, Zoom and TableBattle are hidden on every change; SetZoom,
			// ShowSettingsBattle and ShowTableBattle open the last three again.
			this.Status.SetShow(false);
			
			this.SettingsBattle.SetShow(false);
			this.Zoom.SetShow(false);
			this.TableBattle.SetShow(false);
			
			// PlayerHeader also stays on in ShipYard and ShipViewFromShipYard, where MainHeader is
			// hidden.
			this.PlayerHeader.SetEnabled(this.State == UIState.Main ||
			                             this.State == UIState.Workshop || 
			                             this.State == UIState.Harbor ||
			                             this.State == UIState.HarborShipViewFromShipYard ||
			                             this.State == UIState.ShipYard ||
			                             this.State == UIState.ShipViewFromShipYard);
			// The ship-view panels use SetEnabled and are on only in ShipViewFromShipYard, not in
			// its harbor variant.
			this.ShipViewFromShipYard.SetEnabled(this.State == UIState.ShipViewFromShipYard);
			this.ShipStatsShipView.SetEnabled(this.State == UIState.ShipViewFromShipYard);
			
			this.MainMenu.SetShow(this.State == UIState.Main);
			this.MainHeader.SetShow(this.State == UIState.Main || 
			                        this.State == UIState.Workshop ||
			                        this.State == UIState.Harbor ||
			                        this.State == UIState.HarborShipViewFromShipYard);
			// Unlike the headers, money also stays visible in Bank.
			this.UIMoney.SetShow(this.State == UIState.Main || 
			                        this.State == UIState.Workshop ||
			                        this.State == UIState.Harbor ||
			                     this.State == UIState.HarborShipViewFromShipYard ||
			                        this.State == UIState.Bank ||
			                     this.State == UIState.ShipYard ||
			                     this.State == UIState.ShipViewFromShipYard);
			
			this.MainStats.SetShow(this.State == UIState.Main || this.State == UIState.Harbor ||
			                       this.State == UIState.HarborShipViewFromShipYard);
			this.ShipStats.SetShow(this.State == UIState.Harbor ||
			                       this.State == UIState.HarborShipViewFromShipYard);
			
			// In UpdateState, HarborShipViewFromShipYard shows exactly the panels Harbor shows.
			this.Harbor.SetShow(this.State == UIState.Harbor || this.State == UIState.HarborShipViewFromShipYard);
			this.Bank.SetShow(this.State == UIState.Bank);
			this.Workshop.SetShow(this.State == UIState.Workshop);
			
			this.ShipYard.SetShow(this.State == UIState.ShipYard);
			this.ShipYardStats.SetShow(this.State == UIState.ShipYard);
			
			this.WaitTutor.SetShow(this.State == UIState.WaitTutor);
			
			// Pop-ups opened by direct calls are closed by any state change; for example, an open
			// Offer disappears when ShowHarbor runs.
			this.NewLevel.SetShow(false);
			this.settingsMenu.SetShow(false);
			this.DailyPanel.SetShow(false);
			this.MoralePopUP.SetShow(false);
			this.PlayerStats.SetShow(false);
			this.Ratings.SetShow(false);
			this.RateGame.SetShow(false);
			this.RateStars.SetShow(false);
			this.Wait.SetShow(false);
			this.Offer.SetShow(false);
		}

		public void ShowMainMenu()
		{
			this.SetState(UIState.Main);
		}
		
		public void ShowShipViewFromShipYard()
		{
			this.SetState(UIState.ShipViewFromShipYard);
		}
		
		public void ShowHarborShipViewFromShipYard()
		{
			this.SetState(UIState.HarborShipViewFromShipYard);
		}

		public void ShowHarbor()
		{
			this.SetState(UIState.Harbor);
		}

		public void ShowShipYard()
		{
			this.SetState(UIState.ShipYard);
		}

		public void ShowShipSinking()
		{
			this.SetState(UIState.ShipSinking);
		}

		public void ShowSpectator()
		{
			this.SetState(UIState.Spectator);
		}

		public void ShowTableReward()
		{
			this.SetState(UIState.TableReward);
		}

		public void ShowWaitTutor()
		{
			this.SetState(UIState.WaitTutor);
		}

		/// <summary>
		/// Opens over the current state without changing it.
		/// </summary>
		public void ShowRateGame()
		{
			this.RateGame.SetShow(true);
		}


		public void ShowRateStars()
		{
			this.RateStars.SetShow(true);
		}

		public void ShowReward()
		{
			this.SetState(UIState.Reward);
		}

		public void ShowGameModes()
		{
			this.SetState(UIState.GameModes);
		}
		
		public void TryShowBattle()
		{
			// If already in Battle, the call does nothing, so panels and StateChanged are not
			// refreshed; after ResetState it switches again.
			if (this.NotStateBattle)
				this.SetState(UIState.Battle);
		}

		private bool NotStateReward
		{
			get
			{
				return !this.IsStateReward;
			}
		}
		
		private bool IsStateReward
		{
			get
			{
				return this.State == UIState.Reward;
			}
		}
		
		private bool NotStateBattle
		{
			get
			{
				return !this.IsStateBattle;
			}
		}
		
		private bool IsStateBattle
		{
			get
			{
				return this.State == UIState.Battle;
			}
		}

		/// <summary>
		/// Shown on top of the current state; Table is shared with the TableReward state.
		/// </summary>
		public void ShowTableBattle()
		{
			this.TableBattle.SetShow(true);
			this.Table.SetShow(true);
		}
		
		public void HideTableBattle()
		{
			this.TableBattle.SetShow(false);
			this.Table.SetShow(false);
		}

		public void ShowNewVersion()
		{
			// Enabled directly; no state change hides it again.
			this.NewVersion.Enable();
		}

		public void ShowWorkshop()
		{
			// The open state is passed to Workshop before the switch shows it.
			this.Workshop.SetOpenState(CrutchWorkshopState.Default);
			this.SetState(UIState.Workshop);
		}
		
		public void ShowWorkshop(CrutchWorkshopState state)
		{
			this.Workshop.SetOpenState(state);
			this.SetState(UIState.Workshop);
		}
		
		public void ShowSplashLoading()
		{
			// Sets State directly, so other panels stay as they are and StateChanged is not
			// raised.
			this.State = UIState.SplashLoading;
			this.Splash.SetShow(true);
			this.Splash.SetLoading();
		}

		public void ShowSplashWaitUser(Action callback)
		{
			this.State = UIState.SplashWaitUser;
			this.Splash.SetShow(true);
			this.Splash.SetWaitUser(callback);
		}
		
		/// <summary>
		/// Only the splash changes; State keeps its value.
		/// </summary>
		public void ShowSplashLoadingComplete()
		{
			this.Splash.SetShow(true);
			this.Splash.SetLoadingComplete();
		}

		public void ShowDeath()
		{
			this.SetState(UIState.Death);
		}

		/// <summary>
		/// Holds level-up values between OnNewLevel and TryShowNewLevel.
		/// </summary>
		private class NewLevelData
		{
			public int level;
			public int gold;
			public int silver;
			public int point;
		}

		private NewLevelData newLevelData;

		public void OnNewLevel(int level, int gold, int silver, int point)
		{
			// A later call replaces pending values, so only the latest level-up is shown.
			this.newLevelData = new NewLevelData()
			{
				level = level,
				gold  = gold,
				silver = silver,
				point  = point
			};
		}

		public bool IsNewLevel()
		{
			return this.newLevelData != null;
		}

		public void TryShowNewLevel()
		{
			if (!IsNewLevel())
				return;
			
			// Data is cleared before Show, so the level-up is shown once; another call does
			// nothing until OnNewLevel runs again.
			this.NewLevel.SetValues(this.newLevelData.level, this.newLevelData.gold, this.newLevelData.silver, this.newLevelData.point);
			this.newLevelData = null;
			this.NewLevel.Show();
		}

		public void ShowDaily(bool parametr)
		{
			// While the tutorial runs, both showing and hiding are ignored.
			if (!App.TutorialHandler.IsActive)
				this.DailyPanel.SetShow(parametr);
		}
		
		public void ShowOffer()
		{
			this.Offer.SetShow(true);
		}

		public void HideOffer()
		{
			this.Offer.SetShow(false);
		}

		public void ShowMoralePopUp()
		{
			this.MoralePopUP.SetShow(true);
		}

		public void HideMoralePopUp()
		{
			this.MoralePopUP.SetShow(false);
		}

		public void ShowProfile()
		{
			this.PlayerStats.SetShow(true);
		}

		public void HideProfile()
		{
			this.PlayerStats.SetShow(false);
		}

		public void ShowRatings()
		{
			this.Ratings.SetShow(true);
		}

		public void HideRatings()
		{
			this.Ratings.SetShow(false);
		}

		public void ShowSettingsBattle()
		{
			this.SettingsBattle.Show();
		}

		public void ShowSettingsMenu()
		{
			this.settingsMenu.Show();
		}

		/// <summary>
		/// Back always leads to the main menu, whatever the current state.
		/// </summary>
		public void GoBack()
		{
			this.ShowMainMenu();
		}
		
		public void ShowBank(string category)
		{
			// Runs on every call. The state switch below is skipped when already in Bank, so
			// changing category does not re-run UpdateState or raise StateChanged.
			UIExtensions.ChangeModelBackToCurrentID();
			
			if (this.State != UIState.Bank)
			{
				this.SetState(UIState.Bank);
			}
			
			// The category is set after the state switch.
			this.Bank.SetCategory(category);
		}

		/// <summary>
		/// Same as ShowBank(category) without choosing a category.
		/// </summary>
		public void ShowBank()
		{
			UIExtensions.ChangeModelBackToCurrentID();
			
			if (this.State != UIState.Bank)
			{
				this.SetState(UIState.Bank);
			}
		}


		public void SetZoom(bool enabled)
		{
			this.Zoom.SetShow(enabled);
		}

		/// <summary>
		/// The wait screen is independent of State but is hidden again by the next state change.
		/// </summary>
		public void SetWait(bool enabled)
		{
			this.Wait.SetShow(enabled);
		}

		public void ShowWait()
		{
			this.SetWait(true);
		}

		public void HideWait()
		{
			this.SetWait(false);
		}

		private void OnSecondTick(int second)
		{
		}
		
		public void ShowDisconnect(bool isShow)
		{
			// In Battle state the disconnect panel is hidden even when isShow is true.
			if(isShow && this.State != UIState.Battle)
				this.Disconnect.SetShow(isShow);
			else
				this.Disconnect.SetShow(false);
		}

		/// <summary>
		/// Makes ShowStartingScreens run its checks once per UIRoot instance.
		/// </summary>
		private bool startingScreensShowed = false;

		public void ShowStartingScreens ()
		{
			if (startingScreensShowed)
				return;

			startingScreensShowed = true;

			var dailServer = App.Backend.DailyGifts.RequirementCounter.GetValue(App.Backend.PlayerData);

			// The daily panel needs a positive requirement count and a day count of at most 28, so
			// day 29 skips it. The offer is tried only when the daily panel was not opened and no
			// tutorial runs, so at most one of the two appears.
			if (dailServer > 0 && App.Backend.DailyGifts.DaysCounter.GetValue(App.Backend.PlayerData) <= 28)
			{
				App.UI.ShowDaily(true);
				return;
			}

			if (BackendEx.IsOfferAvailable() && !App.TutorialHandler.IsActive)
			{
				App.UI.ShowOffer ();
				return;
			}
		}
	}
}
