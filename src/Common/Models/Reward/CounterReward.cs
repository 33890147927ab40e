/*
 * Reward that changes the handbook counter named by Reference by Value; the counter's own rules,
 * such as the cap or the floor of zero in the shown counters, decide the result.
 */
using Common.Models.Data;
using Common.Models.Counter;
using Common.Models.Results;

namespace Common.Models.Reward
{
    public class CounterReward : Reward
    {
        public CounterReward()
        {
        }

        public string Reference { get; set; }
        public int Value { get; set; }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            var counter = player.Handbook.Read<Common.Models.Counter.Counter>(Reference);
            return counter.Change(player, Value);
        }
    }
}
