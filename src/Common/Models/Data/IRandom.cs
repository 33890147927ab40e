/*
 * Player-scoped randomness: a chance roll and an integer range, each taking a string key.
 */
using System;

namespace Common.Models.Data
{
    public interface IRandom
    {
        bool Chance(IPlayerData player, int chance, string randomKey = "");
        int Range(IPlayerData player, int start, int end, string randomKey);
    }
}
