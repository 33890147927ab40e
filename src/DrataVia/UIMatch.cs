/*
 * Drives the in-battle HUD: team ship counters, a kills and damage readout, a match countdown and
 * a network quality icon. OnSpawn gathers the per-ship slot widgets under the two team transforms,
 * resets them, and listens for players joining either side. Each arrival fills the next free slot
 * and is stored in a player-id dictionary. Init subscribes to the match's ship and stats events
 * and to a once-per-second tick. Deinit removes those subscriptions, resets counters and slots,
 * and stops the countdown. Destroyed or removed ships are looked up by player id to grey their
 * slot and lower the team count.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIMatch : BaseUI
    {
        [SerializeField] private Text textTime;
        [SerializeField] private Text textMyTeam;
        [SerializeField] private Text textEnemyTeam;

        [SerializeField] private Text kills;
        [SerializeField] private Text damage;

        [SerializeField] private Transform myTeam;
        [SerializeField] private Transform enemyTeam;
        [SerializeField] private Button menu;
        [SerializeField] private Button stats;

        [SerializeField] private Image networkRate;

        private int myCount;
        private int enemyCount;

        /// <summary>
        /// Slot widgets in hierarchy order. A joining player takes the slot at the current team
        /// count, so this order decides which slot each arrival gets.
        /// </summary>
        private List<UIMatchShip> myShips = new List<UIMatchShip>();
        private List<UIMatchShip> enemyShips = new List<UIMatchShip>();

        /// <summary>
        /// Map player ids to their assigned slot, so ship events, which carry only the ship, can
        /// find the slot through Ship.PlayerId.
        /// </summary>
        private Dictionary<int, UIMatchShip> myShipsDic = new Dictionary<int, UIMatchShip>();
        private Dictionary<int, UIMatchShip> enemyShipsDic = new Dictionary<int, UIMatchShip>();

        protected override void OnSpawn()
        {
            // The slot lists are filled here before DeInitShips runs, because DeInitShips only
            // walks these lists.
            myTeam.GetComponentsInChildren(myShips);
            enemyTeam.GetComponentsInChildren(enemyShips);

            DeInitShips();

            App.UIManager.Bind(menu, UIEnums.UIMatch_Menu, App.UI.ShowSettingsBattle);
            App.UIManager.Bind(stats, UIEnums.UIMatch_Stats, App.UI.ShowTableBattle);

            // Deinit leaves these two subscriptions in place; only the match and tick
            // subscriptions are removed there.
            App.PlayersHolder.TeammatesAdded += OnTeammatesAdded;
            App.PlayersHolder.EnemiesAdded += OnEnemiesAdded;
        }

        private void DeInitShips()
        {
            foreach (var item in myShips)
            {
                item.Deinit();
            }

            foreach (var item in enemyShips)
            {
                item.Deinit();
            }
        }

        private void OnTeammatesAdded(object sender, EventArgsGeneric<Player> e)
        {
            // Takes the slot at index myCount. With three slots, a fourth teammate would index 3
            // and throw ArgumentOutOfRangeException, and a repeated player id makes Dictionary.Add
            // throw before the count changes.
            UIMatchShip shipUI = myShips[myCount];
            shipUI.Init(e.Object1.Id, e.Object1.Category, false);
            myShipsDic.Add(e.Object1.Id, shipUI);
            myCount++;
            textMyTeam.text = myCount.ToString();
        }

        private void OnEnemiesAdded(object sender, EventArgsGeneric<Player> e)
        {
            // Mirrors OnTeammatesAdded for the enemy side; the true flag gives the slot the enemy
            // tint.
            UIMatchShip shipUI = enemyShips[enemyCount];
            shipUI.Init(e.Object1.Id, e.Object1.Category, true);
            enemyShipsDic.Add(e.Object1.Id, shipUI);
            enemyCount++;
            textEnemyTeam.text = enemyCount.ToString();
        }

        public void Init()
        {
            myCount = 0;
            enemyCount = 0;

            myShipsDic.Clear();
            enemyShipsDic.Clear();

            var match = App.Match;
            match.ShipDestroyed += Match_OnShipDestroyed;
            // Destroyed and removed ships share one handler, so a ship that leaves the match
            // either way is shown dead and taken off its team count.
            match.ShipRemoved += Match_OnShipDestroyed;
            match.StatsChanged += Match_OnStatsChanged;

            App.Tickable.SecondTick += OnTick;
            SetKillsDamage(0, 0);

            // A negative value blanks the timer text until the countdown started by StartMatch
            // writes its first value.
            UpdateTime(-1);
        }

        public void StartMatch(DateTime endDT)
        {
            // The countdown starts after a one-second delay. The isActiveAndEnabled check is
            // needed because Unity will not start a coroutine on an inactive object, and the HUD
            // may have been hidden during the wait.
            Boot.WaitTime(1f,
                () =>
                {
                    if (isActiveAndEnabled)
                    {
                        StartCoroutine(MatchTime(endDT));
                    }
                });
        }

        private void OnTick(object sender, EventArgs e)
        {
            // indicator maps ping onto a scale where 10 ms and below gives 1. Ping 100 gives 1 -
            // 0.2 + 0.02 = 0.82 (icon hidden), and ping 300 gives 0.42 (icon shown red). Ping 510
            // gives 0 and higher pings give negative values; there no branch runs and the icon
            // keeps its last state.
            var max = 10f;
            var min = 500f;
            var indicator = 1 - Mathf.Max(max, App.Net.GetPing()) / min + max / min;

            if (indicator <= 0.5f && indicator > 0.2f)
            {
                networkRate.color = Color.red;
                networkRate.gameObject.SetActive(true);
            }
            else if (indicator <= 0.2f && indicator > 0f)
            {
                networkRate.color = Color.red;
                networkRate.gameObject.SetActive(true);
            }
            else if (indicator > 0.5f)
            {
                networkRate.gameObject.SetActive(false);
                networkRate.color = Color.white;
            }
        }

        private System.Collections.IEnumerator MatchTime(DateTime endDT)
        {
            // Uses UtcNow, so endDT must be a UTC time for the remaining seconds to come out
            // right.
            DateTime nowDT = DateTime.UtcNow;

            var waitSecond = new WaitForSeconds(1);
            while (nowDT < endDT)
            {
                // The cast truncates toward zero, so 90.7 seconds left shows as 90.
                UpdateTime((int) (endDT - nowDT).TotalSeconds);
                yield return waitSecond;
                nowDT = DateTime.UtcNow;
            }

            // The time is now at or past endDT. A difference under one second truncates to 0 and
            // shows zero time, while a second or more past gives a negative value and blanks the
            // text.
            UpdateTime((int) (endDT - nowDT).TotalSeconds);
            yield return null;
        }

        private void UpdateTime(int seconds)
        {
            if (seconds < 0)
            {
                textTime.text = string.Empty;
                return;
            }

            textTime.text = Utils.TimeSpanStr(TimeSpan.FromSeconds(seconds));
        }

        public void SetKillsDamage(int kills, int damage)
        {
            this.kills.text = kills.ToString();
            this.damage.text = damage.ToString();
        }

        private void Match_OnShipDestroyed(Ship ship)
        {
            UIMatchShip shipUI = null;
            // Enemy ids are checked first. An id found in neither map leaves shipUI null and
            // changes nothing.
            if (enemyShipsDic.ContainsKey(ship.PlayerId))
            {
                shipUI = enemyShipsDic[ship.PlayerId];
                enemyCount--;

                textEnemyTeam.text = enemyCount.ToString();
            }
            else if (myShipsDic.ContainsKey(ship.PlayerId))
            {
                shipUI = myShipsDic[ship.PlayerId];
                myCount--;

                textMyTeam.text = myCount.ToString();
            }

            if (shipUI != null) shipUI.SetDead();
        }

        private void Match_OnStatsChanged(Ship ship, int damage, int kills)
        {
            // The event's own damage and kills arguments are ignored; the totals are reread from
            // the local player's statistics, whichever ship raised the event.
            var statistics = App.PlayersHolder.SelfPlayer.PlayerEntity.Statistics;
            SetKillsDamage(statistics.Kills, statistics.Damage);
        }

        private void SetStatistics(object sender, EventArgs args)
        {
            // Expects the sender to be a BattleStatistics; the as cast yields null for any other
            // sender.
            var stats = sender as Warship.Runtime.IO.BattleStatistics;
            SetKillsDamage(stats.Kills, stats.Damage);
        }
        
        private void OnEnable()
        {
            // The null-conditional chain skips the refresh when the players holder, self player,
            // entity or statistics is not there yet.
            var statistics = App.PlayersHolder?.SelfPlayer?.PlayerEntity?.Statistics;
            if (statistics != null)
            {
                SetKillsDamage(statistics.Kills, statistics.Damage);
            }
        }

        private void OnDisable()
        {

        }
        
        public void Deinit()
        {
            myCount = 0;
            enemyCount = 0;
            myShipsDic.Clear();
            enemyShipsDic.Clear();

            // These must mirror the subscriptions in Init. Init does not remove earlier handlers,
            // so a second Init without a Deinit between them would run each handler twice per
            // event.
            App.Match.ShipDestroyed -= Match_OnShipDestroyed;
            App.Match.ShipRemoved -= Match_OnShipDestroyed;
            App.Match.StatsChanged -= Match_OnStatsChanged;

            App.Tickable.SecondTick -= OnTick;
            DeInitShips();

            StopAllCoroutines();
        }
    }
}
