/*
 * Codes for battle network messages: a byte parameter key, short gameplay event codes from 1 to
 * 13, and byte operation codes.
 */
namespace Warship.Runtime {

    public enum ParameterCode : byte {
        Data = 245
    }

    public enum GameplayEvents : short {
        /// <summary>
        /// Values are assigned explicitly, so reordering members keeps each wire code unchanged.
        /// </summary>
        Gathering = 1,
        Loading = 2,
        Spawn = 3,
        Start = 4,
        ShootEvent = 5,
        HitEvent = 6,
        HealthEvent = 7,
        DestroyEvent = 8,
        ConsumeEvent = 9,
        OnConsumeEvent = 10,
        FinishEvent = 11,
        StatsEvent = 12,
        LeaveEvent = 13,
    }

    public struct BattleOperations {
        public const byte PawnMovedEvent = 2;
        public const byte ReadyEvent = 3;
        public const byte EnteredEvent = 4;
        public const byte GameplayEvent = 5;
    }
}
