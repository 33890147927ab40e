/*
 * Shows the local player's kills and damage on the in-battle score table. The numbers are read on
 * enable and reread on every Match.StatsChanged while enabled. The table is closed by the close
 * button, the stats button, or a press of the "Scores" input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DrataVia
{
    public class UITableBattle : BaseUI
    {
        [SerializeField]
        private Button close;
        [SerializeField]
        private Button stats;
        [SerializeField]
        private Text kills;
        [SerializeField]
        private Text damage;

        protected override void OnSpawn()
        {
            App.UIManager.Bind(close, UIEnums.UITableBattle_close, () => { App.UI.HideTableBattle(); });
            // Both buttons are bound to the same action, hiding the table.
            App.UIManager.Bind(stats, UIEnums.UITableBattle_stats, () => { App.UI.HideTableBattle(); });
        }

        public void SetKillsDamage(int kills, int damage)
        {
            this.kills.text = kills.ToString();
            this.damage.text = damage.ToString();
        }

        private void SetStatistics(object sender, System.EventArgs args)
        {
            var playerStatistics = App.PlayersHolder.SelfPlayer.PlayerEntity.Statistics;
            SetKillsDamage(playerStatistics.Kills, playerStatistics.Damage);
        }

        /// <summary>
        /// The event arguments are ignored. A stats change for any ship refreshes the display from
        /// the local player's own statistics.
        /// </summary>
        private void SetStatistics(Ship ship, int dmg, int k)
        {
            var playerStatistics = App.PlayersHolder.SelfPlayer.PlayerEntity.Statistics;
            SetKillsDamage(playerStatistics.Kills, playerStatistics.Damage);
        }

        void OnEnable()
        {
            // If the players or statistics don't exist yet, the texts keep their previous values,
            // but the handler is still attached.
            var selfStatistics = App.PlayersHolder?.SelfPlayer?.PlayerEntity?.Statistics;
            if (selfStatistics != null)
            {
                SetKillsDamage(selfStatistics.Kills, selfStatistics.Damage);
            }
            // Attaching in OnEnable and detaching in OnDisable keeps exactly one handler while the
            // table is active.
            App.Match.StatsChanged += SetStatistics;
        }
        void OnDisable()
        {
            App.Match.StatsChanged -= SetStatistics;
        }

        void Update()
        {
            // GetButtonDown is true only on the frame the button goes down, so holding it does not
            // repeat the call.
            if (CnControls.CnInputManager.GetButtonDown("Scores"))
            {
                App.UI.HideTableBattle();
            }
        }
    }
}
