/*
 * Keeps two columns of rows, teammates and enemies, each ordered by player damage from highest to
 * lowest, with each side's top player named above it. OnSpawn collects the row components under
 * each box, then clears and hides them. OnShow subscribes to Match.StatsChanged and builds the
 * rows when there are teammates. ShowPlayersStats fills the rows from sorted copies of the
 * PlayersHolder lists. On each stats change, the changed ship's row is found and its damage is
 * compared with the rows directly above and below. The whole table is rebuilt only when that order
 * no longer holds.
 */
using Warship.Runtime.Data.Map;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace DrataVia
{
    public class UITable : BaseUI
    {
        [SerializeField] private Text teamBest;
        [SerializeField] private Text enemyBest;
        [SerializeField] private Transform boxTeam;
        [SerializeField] private Transform boxEnemy;
        private List<UITableItem> team = new List<UITableItem>();
        private List<UITableItem> enemy = new List<UITableItem>();

        protected override void OnSpawn()
        {
            // The list overload of GetComponentsInChildren fills the existing lists, so the row
            // order follows the order of the boxes' children.
            boxTeam.GetComponentsInChildren(team);
            boxEnemy.GetComponentsInChildren(enemy);
            for (int i = 0; i < team.Count; i++)
            {
                team[i].Clear();
                team[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < enemy.Count; i++)
            {
                enemy[i].Clear();
                enemy[i].gameObject.SetActive(false);
            }
        }

        protected override void OnShow()
        {
            App.Match.StatsChanged += OnStatsChange;
            // Once the finish has despawned the ships, the rows keep the final standings Match left in them.
            if (App.PlayersHolder.Teammates.Count > 0)
                ShowPlayersStats(true);
        }

        protected override void OnHide()
        {
            App.Match.StatsChanged -= OnStatsChange;
        }

        public void ShowPlayersStats(bool withInitEvent = false)
        {
            BattleModeData battleMode = App.Match.GetSelectedBattleModeDataByMode();
            // Rows shown per side. For example, 10 max players gives 5 and 9 gives 4. The loop
            // below indexes team[i] and enemy[i] up to this count, so each box needs at least that
            // many rows.
            int teamCount = battleMode.MaxPlayers / 2;
            // Refills the row lists when they were not collected yet, for example if this runs
            // before OnSpawn.
            if (team.Count == 0 || boxEnemy.childCount == 0)
            {
                boxTeam.GetComponentsInChildren(team);
                boxEnemy.GetComponentsInChildren(enemy);
            }
            // Sorting copies leaves the order of the PlayersHolder lists untouched.
            var teamList = new List<Player>(App.PlayersHolder.Teammates);
            var enemyList = new List<Player>(App.PlayersHolder.Enemies);

            teamList.Sort(SortPlayersByDamage);
            enemyList.Sort(SortPlayersByDamage);

            // After the descending sort, index 0 holds the highest damage. A side with no players
            // shows an empty name.
            teamBest.text = teamList.Count > 0 ? teamList[0].Name : string.Empty;
            enemyBest.text = enemyList.Count > 0 ? enemyList[0].Name : string.Empty;

            for (int i = 0; i < teamCount; i++)
            {
                // Rows past the player count, or whose player has no ship, are deinitialized. The
                // others are activated and bound to the ship in sorted position.
                if (i >= teamList.Count || teamList[i].Ship == null)
                {
                    team[i].Deinit();
                }
                else
                {
                    team[i].gameObject.SetActive(true);
                    team[i].Init(teamList[i].Ship);
                }
                if (i >= enemyList.Count || enemyList[i].Ship == null)
                {
                    enemy[i].Deinit();
                }
                else
                {
                    enemy[i].gameObject.SetActive(true);
                    enemy[i].Init(enemyList[i].Ship);
                }
            }
        }

        private void OnStatsChange(Ship ship, int damage, int kills)
        {
            Debug.Log($"{name} OnStatsChange: ship's player = {ship.Player.Name}, damage = {damage}, kills = {kills}");
            // Rows are matched by ship reference. A ship that is in neither column leaves the
            // table unchanged.
            int teamShipIndex = team.FindIndex(s => s.Ship == ship);
            Debug.Log($"teamShipIndex = {teamShipIndex}");
            if (teamShipIndex != -1)
            {
                UseCompareWithNeighbors(ship.Player.PlayerEntity.Statistics, team, teamShipIndex);
            }
            else
            {
                int enemyShipIndex = enemy.FindIndex(s => s.Ship == ship);
                Debug.Log($"enemyShipIndex = {enemyShipIndex}");
                if (enemyShipIndex != -1)
                {
                    UseCompareWithNeighbors(ship.Player.PlayerEntity.Statistics, enemy, enemyShipIndex);
                }
            }
        }

        private void OnStatisticsChange(object sender, EventArgs args)
        {
            // Only an exact BattleStatistics runtime type is handled. Its row is found by
            // comparing each row's player statistics reference.
            if (typeof(Warship.Runtime.IO.BattleStatistics) != sender.GetType()) { return; }
            Warship.Runtime.IO.BattleStatistics senderStats = sender as Warship.Runtime.IO.BattleStatistics;
            int teamPlayerIndex = team.FindIndex(s => s.Ship?.Player?.PlayerEntity?.Statistics == senderStats);
            if (teamPlayerIndex != -1)
            {
                UseCompareWithNeighbors(senderStats, team, teamPlayerIndex);
            }
            else
            {
                int enemyPlayerIndex = enemy.FindIndex(s => s.Ship?.Player?.PlayerEntity?.Statistics == senderStats);
                if (enemyPlayerIndex != -1)
                {
                    UseCompareWithNeighbors(senderStats, enemy, enemyPlayerIndex);
                }
            }
        }

        /// <summary>
        /// Picks the statistics of the rows directly above (index - 1) and below (index + 1), with
        /// null standing in at the ends. Because rows are sorted by descending damage, the row
        /// above should never have less damage than this one.
        /// </summary>
        private void UseCompareWithNeighbors(Warship.Runtime.IO.BattleStatistics senderStats, List<UITableItem> list, int index)
        {
            // An index outside the list throws before any neighbour lookup.
            if (index >= list.Count) { throw new IndexOutOfRangeException($"Tried to access index {index}, but team have only {list.Count} members"); }
            if (senderStats == null || list == null || team == null) { return; }
            if (index == 0 && team.Count-1 == index)
            {
                CompareWithNeighbors(null, senderStats, null);
            }
            else if (index == 0)
            {
                CompareWithNeighbors(null, senderStats, list[index + 1].Ship?.Player?.PlayerEntity?.Statistics);
            }
            else if (team.Count-1 == index)
            {
                CompareWithNeighbors(list[index - 1].Ship?.Player?.PlayerEntity?.Statistics, senderStats, null);
            }
            else
            {
                CompareWithNeighbors(list[index - 1].Ship?.Player?.PlayerEntity?.Statistics, senderStats, list[index + 1].Ship?.Player?.PlayerEntity?.Statistics);
            }
        }

        private void CompareWithNeighbors(Warship.Runtime.IO.BattleStatistics up, Warship.Runtime.IO.BattleStatistics current, Warship.Runtime.IO.BattleStatistics down)
        {
            // With no neighbours there is nothing to reorder. Otherwise a rebuild happens when
            // this row now beats the row above or falls below the row below. For example, with up
            // 500, current 620 and down 300, 620 > 500 triggers ShowPlayersStats.
            if (up == null && down == null)
            {
                return;
            }
            else if (up == null)
            {
                if (current.Damage < down.Damage) { ShowPlayersStats(false); }
            }
            else if (down == null)
            {
                if (current.Damage > up.Damage) { ShowPlayersStats(false); }
            }
            else if (current.Damage > up.Damage || current.Damage < down.Damage)
            {
                ShowPlayersStats(false);
            }
        }

        /// <summary>
        /// Compares right against left, which sorts the list by descending damage: damages 300,
        /// 1200, 800 become 1200, 800, 300. A null player compares as equal. List.Sort is not
        /// stable, so players with equal damage may swap places between rebuilds.
        /// </summary>
        private int SortPlayersByDamage(Player left, Player right)
        {
            if (right == null || left == null)
                return 0;

            return (right.Damage).CompareTo(left.Damage);
        }
    }
}
