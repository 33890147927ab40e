/*
 * Keeps in-memory battle results for a session: wins, losses, cancelled battles, total played, the
 * current win streak, whether the last battle was won and the last finishing place. Every
 * increment path also raises the played count.
 */
using UnityEngine.Rendering;

namespace DrataVia
{
    public class SsesionBattleData
    {
        int _battlesPlayed;
        int _wins;
        int _lose;
        int _cancelBattle;
        bool _winInLastBattle = false;

        /// <summary>
        /// Grows by one on each win and resets to zero on a loss.
        /// </summary>
        int winStreak = 0;

        int lastBattlePlace;

        public int BattlesPlayed => _battlesPlayed;
        public int Wins => _wins;
        public int Lose => _lose;
        public int CancelBattle => _cancelBattle;
        public bool WinInLastBattle => _winInLastBattle;
        public int LastBattlePlace => lastBattlePlace;
        public int WinStreak => winStreak;

        public void IncrementBattle(bool victory)
        {
            if (victory)
                IncrementWins();
            else IncrementLose();
        }

        public void IncrementWins()
        {
            _winInLastBattle = true;
            _wins++;
            winStreak++;
            IncrementBattlesPlayed();
        }

        public void IncrementLose()
        {
            _winInLastBattle = false;
            _lose++;
            winStreak = 0;
            IncrementBattlesPlayed();
        }

        /// <summary>
        /// A cancelled battle counts as played and clears the last-win flag, but it leaves
        /// winStreak unchanged, unlike a loss.
        /// </summary>
        public void IncrementCancelBattle()
        {
            _winInLastBattle = false;
            _cancelBattle++;
            IncrementBattlesPlayed();
        }

        void IncrementBattlesPlayed()
        {
            _battlesPlayed++;
        }

        public void SetLastBattlePlace(int place)
        {
            // Stored as given, with no range check.
            lastBattlePlace = place;
        }
    }

    public class SsesionData
    {
        SsesionBattleData _battle = new SsesionBattleData();

        public SsesionBattleData Battle => _battle;
    }
}
