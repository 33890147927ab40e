/*
 * Counter that refills over time: each full Period seconds since the stored Time adds Increment,
 * up to Maximum. Reads and changes both first bring the stored value up to now through the private
 * UpdateValue, and Change then applies its increment inside player.Transaction, rejecting a result
 * below zero and capping at Maximum.
 */
using System;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Counter
{
    public class TimeCounterValue
    {
        public TimeCounterValue()
        {
            
        }

        public TimeCounterValue(DateTime time, int value)
        {
            Time = time;
            Value = value;
        }

        public DateTime Time { get; set; }
        public int Value { get; set; }
    }
    
    public class TimerCounter : Counter
    {
        public TimerCounter()
        {
            // Without other configuration each elapsed period adds one.
            Increment = 1;
        }

        public string Path { get; set; }
        public int Period { get; set; }
        public int Increment { get; set; }
        public int Default { get; set; }
        public int Maximum { get; set; }

        public override int GetValue(IPlayerData player)
        {
            var value = player.Read<TimeCounterValue>(Path);
            // GetValue never calls Transaction, so the caught-up value is stored only when Change
            // runs.
            var ret = UpdateValue(player, value);
            return ret.Value;
        }

        public override ITransactionResult Change(IPlayerData player, int increment)
        {
            return player.Transaction(Path, (TimeCounterValue value) =>
            {
                var ret = UpdateValue(player, value);
                ret.Value += increment;

                if (ret.Value < 0)
                    return null;

                ret.Value = Math.Min(ret.Value, Maximum);
                return ret;
            });
        }

        /// <summary>
        /// 更新数据至当前时间
        /// 在期间内，自动增加数量
        /// </summary>
        private TimeCounterValue UpdateValue(IPlayerData player, TimeCounterValue value)
        {
            var time = player.Now;

            // No stored value yet: start at Default with the clock at now.
            if (value == null)
                return new TimeCounterValue(time, Default);

            var timestamp = time - value.Time;
            // Example: Period 60, Increment 1, Maximum 5, stored value 2 at t0, now t0+150 s:
            // phase is 2, the value becomes 4, and Time becomes t0+120.
            var phase = (int)Math.Floor(timestamp.TotalSeconds / Period);
            value.Value += phase * Increment;
            value.Value = Math.Min(value.Value, Maximum);
            // Time moves to the last period boundary, so the leftover part of a period carries
            // over to the next update; once Maximum is reached it moves to now.
            // This mutates the object passed in.
            if (value.Value >= Maximum)
                value.Time = time;
            else
                value.Time = value.Time.AddSeconds((double)phase * Period);

            return value;
        }
    }
}
