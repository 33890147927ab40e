/*
 * Price paid from a counter looked up in the handbook by Reference: affordable when its current
 * value is at least Value, paid by changing it by minus Value.
 */
using Common.Models.Counter;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Price
{
    public class CounterPrice : Price
    {
        public string Reference { get; set; }
        public int Value { get; set; }

        public CounterPrice()
        {
        }

        public override bool Check(IPlayerData player, object[] options)
        {
            var counter = player.Handbook.Read<Common.Models.Counter.Counter>(Reference);
            return counter.GetValue(player) >= Value;
        }

        public override ITransactionResult Pay(IPlayerData player, object[] options)
        {
            var counter = player.Handbook.Read<Common.Models.Counter.Counter>(Reference);
            // The shown counters reject a change that would drop below zero.
            return counter.Change(player, -Value);
        }

    }
}
