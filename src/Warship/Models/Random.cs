/*
 * Gives each player repeatable random numbers. Named seeds live in the player's randoms
 * dictionary, and each Range call advances one seed with a linear congruential step and saves the
 * dictionary back. Chance turns a percentage into a roll from 0 to 99.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models.Data;

namespace Warship.Models
{
    public class Random : IRandom
    {
        public static readonly string RootRandom = "root";

        public bool Chance(IPlayerData player, int chance, string randomKey = "")
        {
            // The first chance slots of 100 are true, so chance 30 succeeds on rolls 0 to 29, and
            // anything from 100 up always succeeds.
            var randArr = Enumerable.ToArray(Enumerable.Repeat(false, 100));
            for (int i = 0; i < chance && i < 100; i++)
            {
                randArr[i] = true;
            }

            if (string.IsNullOrEmpty(randomKey))
            {
                // Without a key, chances share one seed per band of five: 30 to 34 all use rnd6.
                randomKey = "rnd" + (chance / 5);
            }

            var idx = Range(player, 0, 100, randomKey);

            return randArr[idx];
        }

        public int Range(IPlayerData player, int start, int end, string randomKey)
        {
            if (string.IsNullOrEmpty(randomKey))
            {
                randomKey = "default_range";
            }

            var randms = player.Read<Dictionary<string, int>>("randoms");

            int prevSeed;
            // A new key is seeded by advancing the root seed, which is stored back so the next new
            // key starts from a different seed.
            if (!randms.TryGetValue(randomKey, out prevSeed))
            {
                prevSeed = makeRand(randms[RootRandom]);
                randms[RootRandom] = prevSeed;
            }

            int nextSeed = makeRand(prevSeed);
            randms[randomKey] = nextSeed;

            player.Update("randoms", randms);

            // The seed is never negative, so the result lies from start to end - 1; end must
            // exceed start.
            return (nextSeed % (end - start)) + start;
        }

        private int makeRand(int seed)
        {
            // The multiply wraps on overflow, and masking with int.MaxValue clears the sign bit,
            // keeping every seed from 0 to int.MaxValue.
            return seed * 1103515245 + 12345 & int.MaxValue;
        }
    }
}
