/*
 * Base for counters whose value returns to Default when the clock enters a new span of Period
 * seconds counted from the Unix epoch; the stored value records which span it belongs to.
 */
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Counter
{
    public class PeriodCounterValue
    {
        public PeriodCounterValue()
        {
            
        }
        
        public PeriodCounterValue(long period, int value)
        {
            Period = period;
            Value = value;
        }
        
        /// <summary>
        /// Index of the span the value belongs to, not a length in seconds.
        /// </summary>
        public long Period { get; set; }
        public int Value { get; set; }
    }

    public abstract class PeriodCounter : Counter
    {
        protected PeriodCounter()
        {
        }

        public string Path { get; set; }
        public long Period { get; set; }
        public int Default { get; set; }
        public int Maximum { get; set; }

        internal PeriodCounterValue UpdateValue(IPlayerData player, PeriodCounterValue value)
        {
            var time = player.ToUnixTimeSeconds();
            // Integer division: with Period 86400, a time of 172800 gives span 2. A Period of zero
            // throws DivideByZeroException.
            var phase = time / Period;

            if (value == null)
                return new PeriodCounterValue(phase, Default);

            return phase > value.Period ? new PeriodCounterValue(phase, Default) : value;
        }
    }
}
