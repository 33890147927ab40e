/*
 * A stored battle outcome that sorts by FinishTime.
 */
using System;

namespace Warship.Runtime.IO
{
    public class BattleStoreResult: IComparable<BattleStoreResult>
    {
        public BattleStoreResult()
        {
        }

        public DateTime FinishTime { get; set; }

        public int Ship { get; set; }

        public int Mode { get; set; }

        public BattleStatistics Stats { get; set; }

        public int CompareTo(BattleStoreResult other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (ReferenceEquals(null, other))
            {
                // A null other sorts before this instance.
                return 1;
            }

            // Equal times compare as 0 even when the ship, mode or stats differ.
            return FinishTime.CompareTo(other.FinishTime);
        }
    }
}
