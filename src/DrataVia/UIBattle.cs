/*
 * Drives the battle HUD. On spawn it subscribes to battle input activation, binds the tutorial
 * buttons through the UI manager, sends ammo panel changes to the local player and turns ability
 * clicks into raised logic events. On show it selects the control scheme that matches the current
 * input mode and resets the damage display. The selected control's MoveHelper stays deactivated
 * until the match starts or the battle settings close; that close hook only exists after
 * Initialize is called. Broadside cooldowns are kept as start and end time pairs per side, and
 * UpdateScope turns them into the fill amount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Warship.Runtime.Entity.Plain;
using Debug = UnityEngine.Debug;

namespace DrataVia
{
    public class UIBattle : BaseUI
    {
        [SerializeField]
        private UIAmmoTypePanel _ammoPanel;

        [SerializeField]
        private UIAbility repairSails;

        [SerializeField]
        private UIAbility speedBuff;

        [SerializeField]
        private UIAbility repairHulls;

		[SerializeField]
		private Transform sailsModes;

		[SerializeField]
		private UIDamage damage;

		[SerializeField]
		private Transform[] _controls;

        [SerializeField]
        private Transform _wheelRoot;

        [SerializeField]
        private Transform _wheelCenter;

        [SerializeField]
        private UIDraggHandler _draggHandler;

        [SerializeField]
        private Image _fillImage; 

        [SerializeField]
        private Button _tutorMoveBtn;

        [SerializeField]
        private Button _tutorSteerBtn;

        [SerializeField]
        private Button _tutorFireBtn;

        [SerializeField]
        private Button _tutorZoomBtn;

        [SerializeField]
        private Button _tutorHullBtn;

        [SerializeField]
        private Button _tutorSailsBtn;

        [SerializeField]
        private Button _tutorOpenAmmoBtn;

        [SerializeField]
        private Button _tutorSelectChainsBtn;

        [SerializeField]
        private Button _tutorSelectBombsBtn;

        [SerializeField]
        private Button _tutorSelectCoreBtn;

        [SerializeField]
        private Transform _buffs;

        [SerializeField]
        private Transform _fire;

        [SerializeField]
        private Transform _zoom;

		/// <summary>
		/// Set only inside SelectControl; OnActivateControl, OnMatchStarted and
		/// OnCloseBattleSettings read it and assume a control has already been selected.
		/// </summary>
		private Transform _currentControl;

        public void ShowBuffs(bool showBuffs)
        {
            _buffs.gameObject.SetActive(showBuffs);
        }

        public void ShowFireButton(bool showFire)
        {
            _fire.gameObject.SetActive(showFire);
        }

        public void ShowZoomButton(bool showZoom)
        {
            _zoom.gameObject.SetActive(showZoom);
        }

        protected override void OnSpawn()
        {
            App.BattleInput.Activate += OnActivateControl;

            // Each tutorial binding passes an action and a condition that always returns true;
            // only the zoom binding's action does anything, raising ZoomBtn.
            App.UIManager.Bind(_tutorMoveBtn, UIEnums.UIBattle_moveBtn_tutor, () => { }, () => true);
            App.UIManager.Bind(_tutorSteerBtn, UIEnums.UIBattle_rotateBtn_tutor, () => { }, () => true);
            App.UIManager.Bind(_tutorFireBtn, UIEnums.UIBattle_fireBtn_tutor, () => { }, () => true);
            App.UIManager.Bind(_tutorZoomBtn, UIEnums.UIBattle_zoomBtn_tutor, () => { App.EventsManager.Raise(EventLogic.ZoomBtn); }, () => true);
            App.UIManager.Bind(_tutorSelectBombsBtn, UIEnums.UIBattle_bombsBtn_tutor, () => { }, () => true);
            App.UIManager.Bind(_tutorOpenAmmoBtn, UIEnums.UIBattle_chooseBtn_tutor, () => { }, () => true);
            App.UIManager.Bind(_tutorHullBtn, UIEnums.UIBattle_hullsBtn_tutor, () => { }, () => true);
            App.UIManager.Bind(_tutorSelectChainsBtn, UIEnums.UIBattle_chainsBtn_tutor, () => { }, () => true);
            App.UIManager.Bind(_tutorSailsBtn, UIEnums.UIBattle_sailsBtn_tutor, () => { }, () => true);
            App.UIManager.Bind(_tutorSelectCoreBtn, UIEnums.UIBattle_coreBtn_tutor, () => { }, () => true);

            _ammoPanel.OnTypeChaned += ChangePlayerAmmo;

            repairSails.Button.onClick.AddListener(OnRepairSailsClick);
            repairHulls.Button.onClick.AddListener(OnRepairHullClick);
            speedBuff.Button.onClick.AddListener(OnSpeedBuff);

            // Seeds a cooldown for every Broadside with Dictionary.Add, so it relies on both
            // dictionaries still being empty when it runs.
            InitCoolDownTimeValues();
        }

        public UIAbility RepairSails { get { return repairSails; } }
        public UIAbility SpeedBuff { get { return speedBuff; } }
        public UIAbility RepairHulls { get { return repairHulls; } }

        /// <summary>
        /// Reselecting the control deactivates its MoveHelper, so it is reactivated straight
        /// afterwards to keep movement working once the settings window closes.
        /// </summary>
        private void OnCloseBattleSettings(object sender, System.EventArgs e)
        {
            UpdateControls();

            var mh = _currentControl.GetComponent<MoveHelper>();

            if (mh)
            {
                mh.Activate();
            }
        }

        protected override void OnShow()
		{
			UpdateControls();
			damage.Reset();
            _ammoPanel.Init();

            // Paired with the unsubscribe in OnMatchStarted, so the MoveHelper is activated once
            // when the match begins.
            App.Match.MatchStarted += OnMatchStarted;
		}

        private void UpdateControls()
        {
            // The enum value is used directly as an index into _controls, so the array order must
            // follow the input enum order.
            SelectControl((int)App.BattleInput.CurrentInput);
        }

        private void OnMatchStarted(object sender, System.EventArgs e)
        {
            // Removes itself first, so one subscription made in OnShow yields exactly one
            // activation.
            App.Match.MatchStarted -= OnMatchStarted;

            var mh = _currentControl.GetComponent<MoveHelper>();

            if (mh)
            {
                mh.Activate();
            }
        }

        private void OnActivateControl(object sender, EventArgsGeneric<bool> e)
        {
            // True sends "SelectActive" to every component on the current control;
            // DontRequireReceiver lets controls without that method ignore it.
            string selecctMessage = e.Object1 ? "SelectActive" : "SelectNonActive";
            _currentControl.SendMessage(selecctMessage, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
		/// Enables control frame for selected wheel
		/// </summary>
		/// <param name="idx">Index of wheel.</param>
		private void SelectControl(int idx)
		{
			// Only the child at idx stays active; an idx out of range hides every control, leaves
			// _currentControl as it was and skips InitInput.
			for (var i = 0; i < _controls.Length; i++)
			{
				_controls[i].gameObject.SetActive(i == idx);

                if (i == idx)
                {
                    _currentControl = _controls[i];

                    var mh = _currentControl.GetComponent<MoveHelper>();

                    if(mh != null)
                    {
                        // Deactivated on selection; activation is deferred to match start or to
                        // the settings window closing.
                        mh.DeActivate();
                    }

                    // A control without a MoveHelper passes null to InitInput.
                    App.BattleInput.InitInput(_draggHandler, mh);
                }
			}
		}

		protected override void OnHide()
		{
			_ammoPanel.Deinit();
		}

		private void ChangePlayerAmmo(CannonballType type)
		{
			var player = App.PlayersHolder.SelfPlayer;

			// With no local player, the ammo change is dropped.
			if (null != player)
			{
				player.SetAmmoType(type);
			}
		}

		public void SetBombs(int val)
		{
			_ammoPanel.SetBombs(val);
		}
			
        private void SetButton(UnityEngine.UI.Button button, bool enabled)
        {
            Image image = button.GetComponent<Image>();
            // A disabled button becomes fully transparent and stops receiving raycasts, so it
            // can't be seen or clicked while its object stays active.
            image.color = enabled ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.0f);
            image.raycastTarget = enabled;
        }

		public void SetSpeedMode(int mode)
		{
			// Shows only the child at index mode; a mode outside the child range hides all of
			// them.
			for (int i = 0; i < sailsModes.childCount; i++)
			{
				sailsModes.GetChild(i).gameObject.SetActive(i == mode);
			}
		}

		private void OnRepairSailsClick()
		{
            App.EventsManager.Raise(EventLogic.RepairSails);
        }

		private void OnRepairHullClick()
		{
            App.EventsManager.Raise(EventLogic.RepairHull);
        }

        private void OnSpeedBuff()
        {
            Debug.Log(">>>>>>>>>>>>>> SPEED!!!");
            App.EventsManager.Raise(EventLogic.SpeedBuff);
        }
        
		public void ShowDamage()
		{
			damage.ShowDamage(0.5f);
        }

        public void Initialize()
        {
            // Kept out of OnSpawn; until this runs, closing the battle settings does not reselect
            // the control.
            App.UI.SettingsBattle.Closed += OnCloseBattleSettings;
        }

        public void UpdateScope(WeaponSector weaponSector)
        {
            // InverseLerp maps the current time between the side's start and end, clamped to 0..1:
            // start 10, end 14 and time 12 give a fill of 0.5. Every Broadside key exists because
            // InitCoolDownTimeValues seeds them all.
            _fillImage.fillAmount =
                Mathf.InverseLerp(broadsideCoolDownTimeStartValues[weaponSector.Type],
                                                        broadsideCoolDownTimeEndValues[weaponSector.Type],
                                                        Time.time);
        }

        private Dictionary<Broadside, float> broadsideCoolDownTimeStartValues = new Dictionary<Broadside, float>();
        private Dictionary<Broadside, float> broadsideCoolDownTimeEndValues = new Dictionary<Broadside, float>();

        public void AddCooldown(Broadside side, float startTime, float endTime)
        {
            // The indexer replaces any earlier cooldown for that side, so repeated calls simply
            // overwrite it.
            broadsideCoolDownTimeStartValues[side] = startTime;
            broadsideCoolDownTimeEndValues[side] = endTime;
        }

        private void InitCoolDownTimeValues()
        {
            foreach(Broadside type in System.Enum.GetValues(typeof(Broadside)))
            {
                // Start is 1 ms before the end so that InverseLerp gets a nonzero range and
                // reports a finished cooldown (1). With equal values it would return 0.
                broadsideCoolDownTimeStartValues.Add(type, Time.time - 0.001f);
                broadsideCoolDownTimeEndValues.Add(type, Time.time);
            }
        }
    }
}
