/*
 * Converts times to whole seconds or whole days counted from the Unix epoch; the player overload
 * reads player.Now, which PeriodCounter uses to split time into spans.
 */
using System;

namespace Common.Models.Data
{
    public static class TimeUtils
    {
        private static readonly DateTime StartEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly long Period = 86400;

        public static long ToUnixTimeSeconds(this IPlayerData player)
        {
            // DateTime.Subtract ignores Kind, so the count is epoch-based only when Now is UTC.
            var timestamp = player.Now.Subtract(StartEpoch);
            return (long)timestamp.TotalSeconds;
        }

        public static long ToUnixTimeSeconds(DateTime time)
        {
            var timestamp = time.Subtract(StartEpoch);
            return (long)timestamp.TotalSeconds;
        }
        
        public static long ToDay(DateTime time)
        {
            var timestamp = ToUnixTimeSeconds(time);
            // Example: 90000 seconds gives day 1.
            return timestamp / Period;
        }
        
        public static int GetUnixTimeStamp()
        {           
            var timespan = DateTime.UtcNow.Subtract(StartEpoch);
            return (int)timespan.TotalSeconds;
        }

    }
}
