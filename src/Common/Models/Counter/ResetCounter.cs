/*
 * Counter stored as a span-stamped value that resets to Default in each new span, reads capped at
 * Maximum, and refuses changes that would go below zero.
 */
using System;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Counter
{
    public class ResetCounter : PeriodCounter
    {
        public ResetCounter()
        {
        }

        public override int GetValue(IPlayerData player)
        {
            var value = player.Read<PeriodCounterValue>(Path);
            var ret = UpdateValue(player, value);
            ret.Value = Math.Min(Maximum, ret.Value);
            return ret.Value;
        }

        public override ITransactionResult Change(IPlayerData player, int increment)
        {
            return player.Transaction(Path, (PeriodCounterValue value) =>
            {
                var ret = UpdateValue(player, value);
                var res = ret.Value;
                res += increment;

                if (res < 0)
                    return null;

                // Example: Default 3, Maximum 5, stale stored span: the value resets to 3, an
                // increment of 4 gives 7 and is stored as 5; an increment of -4 gives -1 and is
                // rejected.
                res = Math.Min(Maximum, res);
                ret.Value = res;
                return ret;
            });
        }
    }
}
