/*
 * Maps event codes to a reliable-delivery flag. Every listed code is true, and any code left out,
 * such as Finish or Spawn, reads as false through BattleEvent.GetReliableSettings.
 */
using System.Collections.Generic;

namespace Warship.Runtime.Events
{
    public struct ReliabilitySettings
    {
        /// <summary>
        /// A duplicate key here would throw when the type is first used.
        /// </summary>
        public static Dictionary<short, bool> Reliabilities = new Dictionary<short, bool>
        {
            {(short)GameplayEvents.ConsumeEvent, true},
            {(short)GameplayEvents.HitEvent, true},
            {(short)GameplayEvents.LeaveEvent, true},
            {(short)GameplayEvents.OnConsumeEvent, true},
            {(short)GameplayEvents.ShootEvent, true},
            {(short)GameplayEvents.StatsEvent, true},
            {(short)GameplayEvents.DestroyEvent, true},
            {(short)GameplayEvents.HealthEvent, true},
        };
    }
}
