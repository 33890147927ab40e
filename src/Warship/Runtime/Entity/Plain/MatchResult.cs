/*
 * Byte-sized enums for match outcome, damaged ship part and team, each starting at zero.
 */
namespace Warship.Runtime.Entity.Plain {
    public enum MatchResult : byte {
        Win,
        Lose
    }

    public enum PartType : byte {
        Hull,
        Sail
    }

    public enum Team : byte {
        TeamA,
        TeamB
    }
}
