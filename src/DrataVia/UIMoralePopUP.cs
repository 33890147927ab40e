/*
 * Popup that shows the player's morale as a percentage and a bar, marks the bonus step that has
 * been reached, counts down to the next morale restore and sells an immediate refill for gold.
 * OnSpawn builds one bonus widget for each morale award step of the first mode and caches the
 * morale resource limits. OnShow reads the current morale and subscribes to morale changes and to
 * the one-second tick, and OnHide removes both. Each morale change goes through UpdateContents,
 * which redraws the bar, the step borders and the refill price, while OnTick only rewrites the
 * countdown text.
 */
using System.Collections.Generic;
using Common.Models.Price;
using UnityEngine;
using UnityEngine.UI;
using Warship.Models.Data.Procedure;

namespace DrataVia
{
    public class UIMoralePopUP : BaseUI
    {
        [Header("Text Fields")] public Text currentStat;

        [Header("Progress bar")] public Image progressBar;

        [Header("Bottom panels")] public GameObject BottomPanelButton,
            NoButtonBottom;

        [Header("Time Countdown")] public Text countDown;

        [Header("Button Replenish")] public Tapper RecoverButton;
        public Text PriceText;
        private int Cost;

        [Header("Back Button")] public Button backButton;
        public Button closeButton;

        [Header("Prefabs zone")] public Transform currentPanel,
            panelForMul;

        public GameObject multPrefab;
        public List<GameObject> currentMults;
        /// <summary>
        /// Running sum of award percentages across the bonus steps; it starts at 0 and is only
        /// advanced by InitMoraleValues, which OnSpawn runs once.
        /// </summary>
        double startCount;
        int morale;
        public int defaultPrice;
        /// <summary>
        /// Morale threshold of each bonus step, index-aligned with currentMults so UpdateContents
        /// can map a threshold to its widget.
        /// </summary>
        List<int> moraleValues;

        [Header("Sprites")] public Sprite[] NeededSprites;

        private Localization _localization;
        private string _timerLoc;
        private int _moraleMax;
        /// <summary>
        /// Maximum minus default morale, the divisor that scales the refill price.
        /// </summary>
        private float _moraleRange;

        protected override void OnSpawn()
        {
            _localization = Boot.Localization;
            _localization.OnChanged += UpdateLocalization;
            UpdateLocalization();

            InitMoraleValues();

            App.UIManager.Bind(backButton, UIEnums.UIMoralePopUP_BackButton, App.UI.HideMoralePopUp);
            App.UIManager.Bind(closeButton, UIEnums.UIMoralePopUP_CloseButton, App.UI.HideMoralePopUp);

            App.UIManager.Bind(RecoverButton, UIEnums.UIMoralePopUP_RecoverButton, OnRecoverClick);

            var moraleResource = App.Backend.Resources.Morale;
            _moraleMax = moraleResource.Maximum;
            _moraleRange = moraleResource.Maximum - moraleResource.Default;
        }

        private void InitMoraleValues()
        {
            currentMults = new List<GameObject>();
            moraleValues = new List<int>();

            var list = App.Backend.Modes;

            defaultPrice = (App.Backend.Procedures.BuyMorale.Price as MoneyPrice).Value;
            // Only the first mode's morale awards define the steps.
            foreach (var stepAward in list[0].Awards.Morale)
            {
                GameObject mult = Instantiate(multPrefab, panelForMul);
                var currentBonus = mult.GetComponent<CurrentMoralBonus>();
                // Shows each step's cumulative bonus over the base: awards of 1.0 then 0.2 give
                // "+0%" then "+20%", since startCount carries the previous totals.
                currentBonus.currentMultValue.text = $"+{(double) stepAward.Award * 100 + startCount - 100}%";
                startCount += (double) stepAward.Award * 100;
                moraleValues.Add(stepAward.Value);
                currentMults.Add(mult);
            }
        }

        private void UpdateLocalization()
        {
            _timerLoc = _localization.Get("popop_morale_time");
        }

        protected override void OnShow()
        {
            morale = App.Backend.PlayerMorale;
            // OnHide undoes these subscriptions; pairing them keeps repeated show and hide cycles
            // from stacking handlers.
            App.Backend.OnMoraleChanged += OnPlayerMoraleUpdate;

            Boot.OnSecondTick += OnTick;
            UpdateContents();
            // Called once directly so the countdown text is filled before the first tick arrives.
            OnTick(0);
        }

        protected override void OnHide()
        {
            App.Backend.OnMoraleChanged -= OnPlayerMoraleUpdate;
            Boot.OnSecondTick -= OnTick;
        }

        private void OnPlayerMoraleUpdate(int newVal)
        {
            morale = newVal;
            UpdateContents();
        }

        private void UpdateContents()
        {
            currentStat.text = $"{morale}%";
            progressBar.fillAmount = morale / 100F;
            // Resets every step border to the first sprite before the reached step is marked.
            foreach (var unit in currentMults)
            {
                var img = unit.GetComponent<CurrentMoralBonus>().Border;
                img.sprite = NeededSprites[0];
            }

            // Scans from the highest threshold down and marks only the first step that morale
            // reaches; index 0 is never visited, so it keeps the default border.
            for (int i = moraleValues.Count - 1; i > 0; i--)
            {
                if (morale >= moraleValues[i])
                {
                    Image img = currentMults[i].GetComponent<CurrentMoralBonus>().Border;
                    img.sprite = NeededSprites[1];
                    break;
                }
            }

            if (morale < 100)
            {
                // Price grows with missing morale: with defaultPrice 50, maximum 120, default 20
                // and morale 70, it is 50 * 50 / 100 = 25; the float division lets CeilToInt round
                // partial amounts up.
                var price = defaultPrice * (_moraleMax - morale) / _moraleRange;
                PriceText.text = Mathf.CeilToInt(price).ToString();
                BottomPanelButton.SetActive(true);
                NoButtonBottom.SetActive(false);
            }
            else
            {
                BottomPanelButton.SetActive(false);
                NoButtonBottom.SetActive(true);
            }
        }

        private void OnTick(int t)
        {
            if (morale < 100)
            {
                // Time remaining until the stored morale time, passed as hours, minutes and
                // seconds to the localized pattern; at 100 or more the text is left as it was.
                var time = App.Backend.PlayerData.Player.Morale.Time - App.Backend.PlayerData.Now;
                countDown.text = string.Format(_timerLoc, time.Hours, time.Minutes, time.Seconds);
            }
        }

        private void OnRecoverClick()
        {
            Procedures procs = App.Backend.Procedures;
            int defaultCost = (procs.BuyMorale.Price as MoneyPrice).Value; //*Get the default value for moral*
            var moraleResource = App.Backend.Resources.Morale;
            // Recomputes the same scaled price as UpdateContents, so the gold check matches the
            // number on screen.
            int moralRange = moraleResource.Maximum - morale;
            double force = moralRange / ((double) moraleResource.Maximum - moraleResource.Default);
            double totalForce = force * defaultCost;
            var finalPrice = (int) Mathf.Ceil((float)totalForce);
            var fullPrice = new MoneyPrice {Kind = ((MoneyPrice)procs.BuyMorale.Price).Kind, Value = finalPrice};
            string source = "buy/morale";
            string trigger = "buy";
            // Gold is checked here before the restore call; when gold is short, a message links to
            // the bank's gold page instead.
            if (finalPrice <= App.Backend.PlayerData.Player.Money.Gold)
            {
                var rsl = App.Backend.Actions.Procedures.RestoreResource(App.Backend.PlayerData, "buyMorale", "morale");
                if (rsl.Success)
                {
                    // Analytics is recorded only when the restore reports success, using the price
                    // computed above.
                    AnalyticsData.ChangeMoney(source, trigger, fullPrice, name);
                }
                UpdateContents();
            }
            else
            {
                App.UI.DialogWindow.ShowMessageLink(Boot.Localization.Get("popup_nomoney_description"),
                    Boot.Localization.Get("popup_nomoney_ref"), () => { App.UI.ShowBank("gold"); });
            }
        }
    }
}
