/*
 * Drives the main menu screen. OnSpawn binds every control to its action, subscribes to the
 * daily-UI event and to localization changes, and fills the cached localized strings that the
 * timers later format with. OnShow refreshes every panel from backend player data and subscribes
 * to player-data updates and the per-second tick, and OnHide removes both. Countdown texts are
 * kept live by coroutines, each controlled in its own way: chest and corsair timers by stored
 * Coroutine handles, daily and premium timers by the dailyCounterOnline and premiumCounterOnline
 * flags, and the tournament and free-gold loops by their string names.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using Common.Models.Reward;
using Common.Models.Price;

namespace DrataVia
{
	public class UIMainMenu : BaseUI
	{
		public static int _counter;

		#region Panels

		[Header ("Panels")]
		[Space (2f)]
		[Header ("Buttons")]

		public Tapper harbor;
		public Tapper shipYard;
		public Tapper settings;
		public Tapper dailyPanel;
		public Tapper chests;
		public Tapper freeGold;
		public Button torney;

		[Header ("Change Ship Buttons")]
		public Tapper previousShipButton;
		public Tapper nextShipButton;

        [Header("Starter Kit")]
		public Text StarterKitOldPrice;
		public Tapper StarterKitBox;
        public Text StarterKitPrice;
        public Text StarterKitTimeLeft;

        [Header("Premium Panel")]
        public GameObject premiumActiveButton;
        public GameObject premiumPopUp;
        public Tapper premiumBuyButton;
        public Text premiumActive;
        public Text premiumNotActive;
        public Text silverBonusPercent;
        public Text expBonusPercent;

		[Header("Chest panel")]
		public Text chestCount;

		[Header("FreeGold")]
		[SerializeField]
		GameObject freeGoldPanel;
		[SerializeField]
		GameObject goldRdy;
		[SerializeField]
		GameObject goldNotRdy;
		[SerializeField]
		Text freeGoldTimer;

		[Header("Corsair Panel")]
		public Tapper corsairButton;
		public Text corsairTxt;
		public GameObject buyCorsairPopup;
		public GameObject takeITGoldCorsairPrfb;

		[Header("Daily Panel")] 
		[SerializeField]
		GameObject DailyPanelAnchor;
		public Text dailyRewardTxt;

		#endregion

		#region Upgrade Panel

		[Header ("Upgrade Panel")]
		[SerializeField] private Button _upgradeButton;
		[SerializeField] private Text _shipName;
		[SerializeField] private Text _rankText;
		[SerializeField] private Image _lightClassImage;
		[SerializeField] private Image _medClassImage;
		[SerializeField] private Image _heavyClassImage;

		#endregion

		#region Side Menu

		[Header("Side Menu")]
		[SerializeField] private Button _sideMenuButton;
		private bool _isSideMenuShowing;

		#endregion

		#region Counters 
		
		[Header ("Counters")]
        public Text dailyCounter;
        /// <summary>
        /// This is the loop condition of TimeCounter and also the guard that stops
        /// CheckDailyCounter from starting a second one. OnHide clears it, which ends the loop at
        /// its next pass.
        /// </summary>
        public bool dailyCounterOnline;
        public Text premiumCounter;
        /// <summary>
        /// Same role for TimeCounterPremium: it is the loop condition and the guard UpdatePremium
        /// checks before starting another counter.
        /// </summary>
        public bool premiumCounterOnline;
        [SerializeField] private Text torneyTimeLeft;

		#endregion

		#region Other

		[Header ("Other")]
		[SerializeField] private UIMenuMaterialsButton _materialsButton;
        [SerializeField]
        private TweenTool _tweener;

		#endregion

		#region Data

		[Header ("Data")]
		public UIStartCounter Counter;
		/// <summary>
		/// Per-day counters for the two corsair awards. CorsairPatentTakenReward refreshes them
		/// before each CheckCorsairPatent, and OpenCorsairPatentPanel reads them later. A value
		/// above zero switches the button to its claim text and lets a click open the take-gold
		/// prefab.
		/// </summary>
		int AlrdyTakenCorsair21, AlrdyTakenCorsair7;
		/// <summary>
		/// Holds the last formatted countdown and is written by both TimeCounter and
		/// TimeCounterCorsair.
		/// </summary>
		string Timer;
		public List<int> OwnedShipsID;
		/// <summary>
		/// Index into OwnedShipsID of the current ship, set by CurrentShipInList. It keeps its old
		/// value if the current ship is not found in the list.
		/// </summary>
		int currentOwnedID;
		/// <summary>
		/// A single WaitForSeconds instance shared by all the one-second loops.
		/// </summary>
		WaitForSeconds tick = new WaitForSeconds (1);
		/// <summary>
		/// Each of the three values is padded to two digits, so 1 h 5 m 9 s shows as "01:05:09".
		/// </summary>
		string _timerStr = "{0:D2}:{1:D2}:{2:D2}";

		private CurrentCorsairPatentStatus corsairPatentStatus;
		#endregion

		Localization _localization;
		string _chestCountLoc;
		string _dailyRewardTxtLoc;
		string _premiumTimeLoc;
		string _getPatentCorsairLoc;
		string _getGoldTimerLoc;
		string _getGoldLoc;

		Coroutine _chestTimerCoroutine;
		Coroutine _corsairTimerCoroutine;
		#region UI methods

		public event ChangeUI IfUIchanges;
		public delegate void ChangeUI ();

		/// <summary>
		/// Ship switching is bound with 0 for previous and 1 for next, the values SwitchShip tests.
		/// UpdateLocalization is called right after subscribing, so the cached strings are filled
		/// without waiting for a language change.
		/// </summary>
		protected override void OnSpawn ()
		{
			if (Counter._startCounter >= 1) {
				Counter.ResetCounter ();
			}

			// This handler is added once per component and removed on destroy, and each raise
			// starts another daily countdown coroutine.
			UIExtensions.UpDateDailyUIEvent -= OnUpDateDailyUI;
			UIExtensions.UpDateDailyUIEvent += OnUpDateDailyUI;

			App.UIManager.Bind (harbor, UIEnums.UIMainMenu_Harbor, new UnityAction (() => {
				MainMenuContorol ("Harbor");
			}));

			App.UIManager.Bind (settings, UIEnums.UIMainMenu_Settings, new UnityAction (App.UI.ShowSettingsMenu));

			App.UIManager.Bind (shipYard, UIEnums.UIMainMenu_ShipYard, new UnityAction (App.UI.ShowShipYard));

			App.UIManager.Bind (StarterKitBox, UIEnums.UIMainMenu_StarterKitBox, new UnityAction (App.UI.ShowOffer));
			App.UIManager.Bind (dailyPanel, UIEnums.UIMainMenu_DailyPanel, new UnityAction (() => {
				App.UI.ShowDaily (true);
			}));
			App.UIManager.Bind (chests, UIEnums.UIMainMenu_Chests, new UnityAction (() => {
				App.UI.ShowBank ("chest");
			}));
			App.UIManager.Bind (corsairButton, UIEnums.UIMainMenu_CorsairButton, new UnityAction (OpenCorsairPatentPanel));
			App.UIManager.Bind (premiumBuyButton, UIEnums.UIMainMenu_PremiumBuyButton, new UnityAction (BuyPremiumFunc));
			App.UIManager.Bind (previousShipButton, UIEnums.UIMainMenu_PreviousShipButton, new UnityAction (() => { SwitchShip (0); }));
			App.UIManager.Bind (nextShipButton, UIEnums.UIMainMenu_NextShipButton, new UnityAction (() => { SwitchShip (1); }));
			App.UIManager.Bind (freeGold, UIEnums.UIMainMenu_FreeGold, OnFreeGoldClick);
			App.UIManager.Bind (torney, UIEnums.UIMainMenu_torney, OnTorneyButtonClick);
			App.UIManager.Bind (_upgradeButton, UIEnums.UIMainMenu_upgradeButton, () => {
				App.UI.ShowWorkshop ();
				App.EventsManager.Raise (EventLogic.UpgradeShip);
			});

			Counter.SetCounter (1);

			CheckChestCount();
			_localization = Boot.Localization;
			_localization.OnChanged += UpdateLocalization;
			UpdateLocalization();
			App.UIManager.Bind(_sideMenuButton, UIEnums.UIMainMenu_showSideMenuButton, OnSideMenuButtonClick);
		}

		void OnUpDateDailyUI ()
		{
			StartCoroutine (TimeCounter ());
		}

		void OnDestroy ()
		{
			UIExtensions.UpDateDailyUIEvent -= OnUpDateDailyUI;
		}

		/// <summary>
		/// The daily text depends on the requirement counter: above zero selects "main_get_reward",
		/// otherwise "main_wait_reward". The premium text is written once here from the end time
		/// minus backend time, passing days, hours and minutes in that order. TimeCounterPremium
		/// keeps that text current afterwards.
		/// </summary>
		void UpdateLocalization()
		{
			if (App.Backend.DailyGifts.RequirementCounter.GetValue (App.Backend.PlayerData) > 0) {
				_dailyRewardTxtLoc = _localization.Get ("main_get_reward");
			}
			else {
				_dailyRewardTxtLoc = _localization.Get ("main_wait_reward");
			}	

			if(dailyRewardTxt != null)
			{
				dailyRewardTxt.text = _dailyRewardTxtLoc;
			}

			CheckChestCount();
			_premiumTimeLoc = _localization.Get("main_premium_account_time");

			DateTime Patentfinish = App.Backend.PlayerData.Player.Premium.EndTime;
			DateTime CurrentTime = App.Backend.PlayerData.Now;
			TimeSpan diffTime = Patentfinish - CurrentTime;

			if (premiumCounter != null)
			{
				premiumCounter.text = string.Format(_premiumTimeLoc, diffTime.Days, diffTime.Hours, diffTime.Minutes);
			}
			_getPatentCorsairLoc = _localization.Get("main_get_patent_corsair");
			_getGoldTimerLoc = _localization.Get("main_get_gold_time");
			_getGoldLoc = _localization.Get("main_get_gold");
		}

		public void СheckUIchanges ()
		{ 
			if (IfUIchanges != null) {
				IfUIchanges ();
			}
		}

		/// <summary>
		/// Sums bronze, silver and gold chests. A countdown is shown only when the player has no
		/// chests and a bronze commercial cooldown is still running. Otherwise any running timer is
		/// stopped and the "main_menu_chest_get" text is shown. The this == null test uses Unity's
		/// overloaded equality, so a destroyed component returns early.
		/// </summary>
		void CheckChestCount()
		{
			if (this == null || chestCount == null) {
				return;
			}
			var player = App.Backend.PlayerData.Player;
			var chests = 0;
			chests += player.Chests.Bronze;
			chests += player.Chests.Silver;
			chests += player.Chests.Gold;


			var time = BackendEx.GetBronzeChestCommercialTimeLeft();
			if (time.TotalSeconds > 0 && chests == 0) {
				// Unity will not start a coroutine on an inactive object, so in that case starting
				// the timer is left to OnEnable, which calls this method again.
				if (_chestTimerCoroutine == null && gameObject.activeInHierarchy) {
					_chestTimerCoroutine = StartCoroutine(UpdateChestTimer((int)time.TotalSeconds));
				}	
				return;
			}
			StopChestCoroutine();
			chestCount.text = Boot.Localization.Get("main_menu_chest_get");
		}

		void OnEnable()	{
			CheckChestCount();
		}

		void OnDisable()
		{
			StopChestCoroutine();
			StopCorsairCoroutine();
		}

		/// <summary>
		/// The counter is pre-decremented, so a start value of 3 shows 00:00:02 and then 00:00:01.
		/// After one more wait the handle is cleared before calling CheckChestCount, because that
		/// method starts a new timer only while the field is null.
		/// </summary>
		IEnumerator UpdateChestTimer(int seconds)
		{
			var wait = new WaitForSeconds(1);
			while (--seconds > 0) {
				var ts = TimeSpan.FromSeconds(seconds);
				chestCount.text = string.Format(_timerStr, ts.Hours, ts.Minutes, ts.Seconds);
				yield return wait;
			}
			yield return wait;
			_chestTimerCoroutine = null;
			CheckChestCount();
			yield break;
		}

		/// <summary>
		/// Polls once a second and shows the free gold button only while a rewarded ad is ready. It
		/// runs until OnHide stops it; stopping by name works because OnShow starts it by name.
		/// </summary>
		IEnumerator UpdateFreeGoldAvailability()
		{
			
			while (true)
			{
				if (App.Ads.IsReadyRewarded)
				{
					if (!freeGold.gameObject.activeSelf)
					{
						freeGold.gameObject.SetActive(true);
					}
				}
				else
				{
					if (freeGold.gameObject.activeSelf)
					{
						freeGold.gameObject.SetActive(false);
					}
				}
				yield return tick;
			}
			
		}

		/// <summary>
		/// Rebuilds the owned ship keys in ascending order, so next and previous step through ships
		/// by id.
		/// </summary>
		void UpdateShipsList ()
		{
			OwnedShipsID = new List<int> ();

			foreach (var ship in App.Backend.PlayerData.Player.Ships) {
				OwnedShipsID.Add (ship.Key);
			}

			OwnedShipsID.Sort ();
		}

		/// <summary>
		/// Only "Harbor" has an action; any other string is ignored.
		/// </summary>
		public void MainMenuContorol (string state)
		{
			switch (state) {
			
			case "Harbor":
				{
                    App.UI.ShowHarbor();
                    СheckUIchanges();
					break;
				}
			
			default:
				break;
			
			}
		}

		void CurrentShipInList ()
		{
			for (int i = 0; i < OwnedShipsID.Count; i++) {
				if (App.Backend.CurrentShip == OwnedShipsID [i]) {
					currentOwnedID = i;
				}
			}
		}

		/// <summary>
		/// Direction 1 moves forward and 0 moves back, wrapping at both ends. With ids [2,5,9] and
		/// index 2, next picks 2; from index 0, previous picks 9. An empty list makes the indexing
		/// throw. Afterwards the index is recomputed from App.Backend.CurrentShip rather than
		/// stepped.
		/// </summary>
		void SwitchShip (int Direction)
		{
			if (Direction == 1) {

				if (currentOwnedID + 1 > OwnedShipsID.Count - 1) {
					UIExtensions.ChangeCurrentShip (OwnedShipsID [0]);
				} else {
					UIExtensions.ChangeCurrentShip (OwnedShipsID [currentOwnedID + 1]);
				}
			}

			if (Direction == 0) {

				if (currentOwnedID - 1 < 0) {
					int newCurrent = OwnedShipsID [OwnedShipsID.Count - 1];
					UIExtensions.ChangeCurrentShip (newCurrent);
				} else {
					UIExtensions.ChangeCurrentShip (OwnedShipsID [currentOwnedID - 1]);
				}
			}
			CurrentShipInList ();

		}

        void BuyPremiumFunc ()
        {
            UIExtensions.InstanceForUI(premiumPopUp, transform);
        }

		/// <summary>
		/// When the reward is ready (counter above zero), the counter text is cleared and the
		/// anchor is hidden. Otherwise a TimeCounter is started if none runs and the anchor is
		/// shown. The exception is a streak at its maximum: there the anchor follows the
		/// requirement counter again, which this branch has just read as not above zero.
		/// </summary>
		void CheckDailyCounter ()
		{
			int dayCounter = App.Backend.DailyGifts.RequirementCounter.GetValue (App.Backend.PlayerData);
			dailyRewardTxt.text = _dailyRewardTxtLoc;

			if (dayCounter > 0) {
				dailyCounter.text = string.Empty;
				DailyPanelAnchor.SetActive (false);
			} else {
				if (!dailyCounterOnline) {
					StartCoroutine (TimeCounter ());
				}
				if (App.Backend.DailyGifts.DaysCounter.GetValue (App.Backend.PlayerData) >= App.Backend.DailyGifts.DaysCounter.Maximum) {
					DailyPanelAnchor.SetActive (App.Backend.DailyGifts.RequirementCounter.GetValue (App.Backend.PlayerData) > 0);
				} else {
					DailyPanelAnchor.SetActive (true);
				}
			}
		}

		/// <summary>
		/// Counts down to 23:59 local time today, using DateTime.Now rather than backend time.
		/// After 23:59 the parts turn negative, so 30 seconds past shows "00:00:-30".
		/// </summary>
		IEnumerator TimeCounter ()
		{
			dailyCounterOnline = true;

			DateTime now = DateTime.Now; 
			now = new DateTime (now.Year, now.Month, now.Day , 23 , 59, 0); 
			DateTime T1 = now;

			while (dailyCounterOnline) {

				DateTime T2 = DateTime.Now ;

				TimeSpan diffTime = T1 - T2;
				dailyCounter.text = string.Format(_timerStr, diffTime.Hours, diffTime.Minutes, diffTime.Seconds);
				Timer = string.Format(_timerStr, diffTime.Hours, diffTime.Minutes, diffTime.Seconds);
				yield return tick;

			}

			dailyCounterOnline = false;
			yield break;

		}

		/// <summary>
		/// Uses backend time and refreshes every 30 seconds, which is enough for a text that shows
		/// only days, hours and minutes. When time runs out, the flag is cleared before
		/// UpdatePremium runs, so a new counter starts if the backend still reports premium.
		/// </summary>
		IEnumerator TimeCounterPremium ()
		{
			premiumCounterOnline = true;

			while (premiumCounterOnline)
			{
				DateTime T1 = App.Backend.PlayerData.Player.Premium.EndTime;
				DateTime T2 = App.Backend.PlayerData.Now;
				
				TimeSpan diffTime =  T1 - T2;
				premiumCounter.text = string.Format(_premiumTimeLoc, diffTime.Days, diffTime.Hours, diffTime.Minutes);
				if (diffTime.TotalSeconds <= 0)
				{
					premiumCounterOnline = false;
					UpdatePremium();
				}

				yield return new WaitForSeconds(30);

			}
			premiumCounterOnline = false;
			yield return null;
		}

		/// <summary>
		/// Waits one frame before the first update. The time string is the only argument passed to
		/// _getGoldTimerLoc.
		/// </summary>
		IEnumerator TimeCounterCorsair ()
		{
		
			yield return null;

			DateTime now = DateTime.Now; 
			// Same local 23:59 target as the daily counter. This loop has no exit condition and is
			// only stopped by the object deactivating or by StopCorsairCoroutine.
			now = new DateTime (now.Year, now.Month, now.Day , 23 , 59, 0); 
			DateTime T1 = now;

			while (true)
			{		

				DateTime T2 = DateTime.Now ;

				TimeSpan diffTime = T1 - T2;
				Timer = string.Format(_timerStr, diffTime.Hours, diffTime.Minutes, diffTime.Seconds);
				corsairTxt.text = string.Format(_getGoldTimerLoc, Timer);
				yield return tick;
			}

		}

		/// <summary>
		/// Days are folded into hours, so a span of 1 day 2 h 3 m shows "26:03:..". The top's
		/// EndTime is compared with local DateTime.Now.
		/// </summary>
		IEnumerator TimeCounterTorney ()
		{
			var dmgTop = App.Backend.TopsController.GetTop("damage");

			while (true)
			{

				DateTime T1 = dmgTop.EndTime;
				DateTime T2 = DateTime.Now;
				TimeSpan diffTime =  T1 - T2;
				torneyTimeLeft.text = string.Format(_timerStr, diffTime.Days * 24 + diffTime.Hours, diffTime.Minutes, diffTime.Seconds);
				yield return tick;
			}
				

		}
		#endregion

		/// <summary>
		/// Runs every second through OnSecondTick. The old price comes from CalculateBonus applied
		/// to the localized price truncated to int. The time-left text drops whole days.
		/// </summary>
		void UpdateStarterKit ()
        {
            if (BackendEx.IsOfferAvailable())
			{
				StarterKitBox.gameObject.SetActive(true);
				var offer = BackendEx.GetOffer();

				StarterKitOldPrice.text = UIExtensions.CalculateBonus((int)(offer.localizedPrice), offer.GetBonus()).ToString();
				StarterKitPrice.text = offer.localizedPriceString;

				var diffTime = offer.GetTimeLeft();
				StarterKitTimeLeft.text = string.Format(_timerStr, diffTime.Hours, diffTime.Minutes, diffTime.Seconds);

			} else {
				StarterKitBox.gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// The path argument is ignored, so every player-data update refreshes all three parts.
		/// </summary>
		void OnPlayerDataUpdate(string path)
		{
			UpdateUprgadePanel();
			UpdateStarterKit();
			UpdateValues();
		}

		#region UpgradePanel
		/// <summary>
		/// Shows exactly one class image for Light, Medium or Heavy. Any other category leaves the
		/// images as they were.
		/// </summary>
		void UpdateUprgadePanel()
		{
			var ship = App.Backend.Ships[App.Backend.PlayerData.Player.CurrentShip];
			_shipName.text = ship.Name;
			_rankText.text = Utils.GetRankText(ship.Rank);
			if (ship.Category == Warship.Runtime.Data.Ship.ShipCategory.Light) {
				_lightClassImage.gameObject.SetActive (true);
				_medClassImage.gameObject.SetActive (false);
				_heavyClassImage.gameObject.SetActive (false);
			} else if ( ship.Category == Warship.Runtime.Data.Ship.ShipCategory.Medium) {
				_lightClassImage.gameObject.SetActive (false);
				_medClassImage.gameObject.SetActive (true);
				_heavyClassImage.gameObject.SetActive (false);
			} else if (ship.Category == Warship.Runtime.Data.Ship.ShipCategory.Heavy) {
				_lightClassImage.gameObject.SetActive (false);
				_medClassImage.gameObject.SetActive (false);
				_heavyClassImage.gameObject.SetActive (true);
			}
		}
		#endregion

		/// <summary>
		/// UpdateShipsList must run before CurrentShipInList, which searches the freshly built
		/// list.
		/// </summary>
		void UpdateValues()
        {
            UpdatePremium();
            UpdateCorsair();
			UpdateShipsList();
			CurrentShipInList();
			CheckDailyCounter();
			CheckChestCount();
		}

		void CorsairPatentTakenReward ()
		{
			AlrdyTakenCorsair21 = App.Backend.Awards.Corsair21.Counters.PerDay.GetValue(App.Backend.PlayerData);
			AlrdyTakenCorsair7 = App.Backend.Awards.Corsair7.Counters.PerDay.GetValue(App.Backend.PlayerData);
		}

		void UpdateCorsair()
		{
			// Any nonzero 21-day amount wins over the 7-day one.
			int corsair7Amount = App.Backend.PlayerData.Player.Awards.Corsair7.Amount;
			int corsair21Amount = App.Backend.PlayerData.Player.Awards.Corsair21.Amount;
			var awards21ZeroCounters = App.Backend.PlayerData.Player.Awards.Corsair21.PerDay;
			if (corsair7Amount.Equals(0) && corsair21Amount.Equals(0)) {
				corsairPatentStatus = CurrentCorsairPatentStatus.notHave;
			}
			else if (corsair7Amount > 0 && corsair21Amount.Equals(0)) {
				corsairPatentStatus = CurrentCorsairPatentStatus.sevenDays;
			}
			else corsairPatentStatus = CurrentCorsairPatentStatus.twentyoneDays;

			CheckCorsairPatent(corsairPatentStatus);
		}

		/// <summary>
		/// Refreshes the per-day counters first. With no patent, the countdown is stopped and the
		/// buy text is shown. For an owned patent, a positive counter stops the countdown and shows
		/// the claim text. A zero counter starts the countdown unless one is already running.
		/// </summary>
		private void CheckCorsairPatent(CurrentCorsairPatentStatus state)
		{
			CorsairPatentTakenReward();

			switch (state)
			{
				case CurrentCorsairPatentStatus.notHave:
					StopCorsairCoroutine();
					corsairTxt.text = _getPatentCorsairLoc;
					break;
				case CurrentCorsairPatentStatus.sevenDays:
					{
						if (AlrdyTakenCorsair7 > 0) {
							StopCorsairCoroutine();
							corsairTxt.text = string.Format(_getGoldLoc);
						}
						if (AlrdyTakenCorsair7.Equals(0) && _corsairTimerCoroutine == null) 
						{
							_corsairTimerCoroutine = StartCoroutine(TimeCounterCorsair());
						}
						break;

					}
				case CurrentCorsairPatentStatus.twentyoneDays:
					{
						if (AlrdyTakenCorsair21 > 0)
						{
							StopCorsairCoroutine();
							corsairTxt.text = string.Format(_getGoldLoc);
						}
						if (AlrdyTakenCorsair21.Equals(0) && _corsairTimerCoroutine == null)
						{
							_corsairTimerCoroutine = StartCoroutine(TimeCounterCorsair());
						}
						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Relies on the status and counters from the last UpdateCorsair. With a patent but a zero
		/// counter, a click does nothing. Otherwise the take-gold prefab is given 21 or 7 to match
		/// the patent.
		/// </summary>
		void OpenCorsairPatentPanel()
		{
			if (corsairPatentStatus == CurrentCorsairPatentStatus.notHave)
			{
					UIExtensions.InstanceForUI(buyCorsairPopup, transform);
			}
			else
			{
				if (corsairPatentStatus == CurrentCorsairPatentStatus.twentyoneDays && AlrdyTakenCorsair21 > 0)
				{
					GameObject obj = Instantiate (takeITGoldCorsairPrfb, transform);
					obj.SetActive (true);
					CorsairTakeGold takeGold21 = obj.GetComponent<CorsairTakeGold> ();
					takeGold21.InitCorsairTakeGoldFunc (21);

				}
				if (corsairPatentStatus == CurrentCorsairPatentStatus.sevenDays && AlrdyTakenCorsair7 > 0)
				{
					GameObject obj = Instantiate (takeITGoldCorsairPrfb, transform);
					obj.SetActive (true);
					CorsairTakeGold takeGold7 = obj.GetComponent<CorsairTakeGold> ();
					takeGold7.InitCorsairTakeGoldFunc (7);

				}
			}
		}

        /// <summary>
        /// Shows either the active badge or the buy button. Each multiplier from Modes[1] is scaled
        /// by 5000, so 0.01 displays "+50%".
        /// </summary>
        void UpdatePremium()
        {
            premiumActiveButton.SetActive(App.Backend.IsPremium);
            premiumBuyButton.gameObject.SetActive(!App.Backend.IsPremium);
            if (App.Backend.IsPremium)
            {
                var battleMode = App.Backend.Modes[1];
                var bonus = Common.Client.Extension.RewardHelper.GetBattleMultiplier(battleMode, App.Backend.IsPremium);
                int silverBonus = (int)(bonus.Silver * 5000d);
                int xpBonus = (int)(bonus.Experience * 5000d);
                silverBonusPercent.text = string.Format("+{0}%", silverBonus);
                expBonusPercent.text = string.Format("+{0}%", xpBonus);
				if (!premiumCounterOnline) {
					StartCoroutine(TimeCounterPremium());
				}
            }
        }

		/// <summary>
		/// The opposite tween is stopped before the new one plays, so show and hide never run
		/// together. The flag starts false, so the first click shows the menu.
		/// </summary>
		void OnSideMenuButtonClick()
		{
			if (_isSideMenuShowing)
			{
				_tweener.Stop("ShowSideMenu");
				_tweener.DoAction("HideSideMenu");
				_isSideMenuShowing = false;
			}
			else
			{
				_tweener.Stop("HideSideMenu");
				_tweener.DoAction("ShowSideMenu");
				_isSideMenuShowing = true;
			}
		}

		void OnTorneyButtonClick()
		{
			App.UI.ShowRatings();
		}


		/// <summary>
		/// The player-data and second-tick subscriptions are removed in OnHide, so every show must
		/// be paired with a hide. The tournament loop is stopped before the refresh, so showing
		/// again does not leave an old loop running. It restarts only on success; on error the
		/// "..." text stays.
		/// </summary>
		protected override void OnShow ()
		{
			UpdateStarterKit();
			UpdateValues();
			UpdateFreeGold();
			UpdateUprgadePanel();
			App.Backend.PlayerData.OnUpdate += OnPlayerDataUpdate;

			Boot.OnSecondTick += OnSecondTick;

			_materialsButton.OnMenuShow();
			torneyTimeLeft.text = "...";
			StopCoroutine("TimeCounterTorney");
			App.Backend.TopsController.Refresh("damage",
				list => {
					StartCoroutine("TimeCounterTorney");
				},
				err => {
				});
			StartCoroutine("UpdateFreeGoldAvailability");
		}

		/// <summary>
		/// Clearing the flags ends the daily and premium loops at their next pass rather than at
		/// once. Chest and corsair timers are stopped in OnDisable instead.
		/// </summary>
		protected override void OnHide()
		{
			Boot.OnSecondTick -= OnSecondTick;
			App.Backend.PlayerData.OnUpdate -= OnPlayerDataUpdate;
			dailyCounterOnline = false;
			premiumCounterOnline = false;
			_materialsButton.OnMenuHide();
			StopCoroutine("TimeCounterTorney");
			StopCoroutine("UpdateFreeGoldAvailability");
		}

		/// <summary>
		/// Nulls the handle even when nothing was running, so the field reliably tells whether a
		/// chest timer is live.
		/// </summary>
		void StopChestCoroutine()
		{
			if (_chestTimerCoroutine != null) {
				StopCoroutine(_chestTimerCoroutine);
			}
			_chestTimerCoroutine = null;
		}

		void StopCorsairCoroutine()
		{
			if (_corsairTimerCoroutine != null) {
				StopCoroutine(_corsairTimerCoroutine);
			}
			_corsairTimerCoroutine = null;
		}

		void OnSecondTick(int second)
		{
			UpdateStarterKit();

		}

        /// <summary>
        /// Resets the ready state, then shows the panel only while the backend reports free gold as
        /// available.
        /// </summary>
        void UpdateFreeGold()
        {
			goldNotRdy.SetActive(false);	
			goldRdy.SetActive(true);
			freeGoldPanel.SetActive(BackendEx.IsFreeGoldAvailable());
        }

		/// <summary>
		/// Only a finished ad claims the gold. On a successful claim of a money reward, analytics
		/// gets a negated copy of the amount. The panel is refreshed whatever the result.
		/// </summary>
		void OnFreeGoldClick()
		{
			App.Ads.ShowRewarded(
				result => {
					AnalyticsData.VideoAdsWatchResult(result, name);
					if (result == UnityEngine.Advertisements.ShowResult.Finished)
					{
						var reward1 = App.Backend.RewardFreeGold();
						if (reward1.Success)
						{
							var rewardEx = App.Backend.Awards.FreeGold.Reward;
							if (rewardEx.Type == "money")
							{
								var money = (MoneyReward)rewardEx;
								MoneyPrice price = new MoneyPrice()
								{
									Kind = money.Kind,
									Value = -money.Value,
									Type = money.Type
								};
								AnalyticsData.ChangeMoney( "commercial_view/freeGold", "commercial_view", price, name);
							}
						}
					}
					UpdateFreeGold();
				}	
			);

		}

		/// <summary>
		/// UpdateCorsair sets this from the two award amounts, and OpenCorsairPatentPanel reads it.
		/// </summary>
		private enum CurrentCorsairPatentStatus
		{
			notHave = 0,
			sevenDays = 1,
			twentyoneDays = 2,
		}
	}
}
