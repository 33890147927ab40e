/*
 * Death screen that shows the killer's rank, name and ship stats next to the local player's rank
 * and name, with buttons to spectate or open the battle results. Init fills every field from the
 * killer and unlocks the results button. The results handler locks itself again, resets the UI
 * state and raises the defeat-result event, so it acts at most once per Init.
 */
using Common.Models.Reward;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

namespace DrataVia
{
    public class UIDeath : BaseUI
    {
        [SerializeField]
        private Button spectate;
        [SerializeField]
        private Button results;

        [SerializeField]
        private Image killerRank;
        [SerializeField]
        private Text killerName;

        [SerializeField]
        private Image myRank;
        [SerializeField]
        private Text myName;

        [SerializeField]
        private Text shipName;
        [SerializeField]
        private Image shipPic;
        [SerializeField]
        private Image shipType;
        [SerializeField]
        private Text shipTypeNum;

        [SerializeField]
        private Image premium;

        [SerializeField]
        private Text guns;

        [SerializeField]
        private Text health;

        [SerializeField]
        private Text damage;

        [SerializeField]
        private Text speed;

        [SerializeField]
        private Image mainDamage;
        [SerializeField]
        private Image mainRange;
        [SerializeField]
        private Image mainReload;

        [SerializeField]
        private Image supportDamage;
        [SerializeField]
        private Image supportRange;
        [SerializeField]
        private Image supportReload;

        /// <summary>
        /// Starts true, so the results button does nothing until Init has run.
        /// </summary>
        private bool IsBusy = true;

        protected override void OnSpawn()
        {
            App.UIManager.Bind(spectate, UIEnums.UIDeath_ShowSpectator, App.UI.ShowSpectator);
            App.UIManager.Bind(results, UIEnums.UIDeath_ShowReward, Reward);
        }

        /// <summary>
        /// Protects against repeated taps: the first tap after Init sets IsBusy, and any later tap
        /// returns early.
        /// </summary>
        private void Reward()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            App.UI.ResetState();

            App.EventsManager.Raise(EventLogic.DefeatBattleResult);
        }


        /// <summary>
        /// Init also clears IsBusy, so it must be called before the results button can work.
        /// </summary>
        public void Init(Ship killer)
        {
            IsBusy = false;

            killerRank.sprite = App.ViewData.RankIcon(killer.PlayerLevel);
            killerName.text = killer.Name;

            myRank.sprite = App.ViewData.RankIcon(App.PlayersHolder.SelfPlayer.Level);
            myName.text = App.PlayersHolder.SelfPlayer.Name;

            shipName.text = killer.Dummy.Name;
            shipPic.sprite = App.ViewData.ShipIconHD(killer.Dummy.Template);
            shipType.sprite = App.ViewData.ShipType(killer.Category).right;
            shipTypeNum.text = App.ViewData.RankToString(killer.Dummy.Rank);

            premium.gameObject.SetActive(killer.IsPremium);

            guns.text = killer.Dummy.FiringSectors.GetTotalCannons().ToString();
            health.text = killer.Dummy.Hull.Health.ToString();
            // Broadside damage and top speed are floored to whole numbers, so 123.9 shows as 123.
            damage.text = Mathf.FloorToInt((float)killer.Dummy.GetLeftBroadDamage()).ToString();
            speed.text = Mathf.FloorToInt((float)killer.Dummy.Sail.MaxSpeed).ToString();

            // Image.fillAmount clamps each progress value to the 0 to 1 range.
            mainDamage.fillAmount = killer.CalcMainDamageProgress();
            mainRange.fillAmount = killer.CalcMainRangeProgress();
            mainReload.fillAmount = killer.CalcMainReloadProgress();

            supportDamage.fillAmount = killer.CalcSupportDamageProgress();
            supportRange.fillAmount = killer.CalcSupportRangeProgress();
            supportReload.fillAmount = killer.CalcSupportReloadProgress();
        }
    }
}
