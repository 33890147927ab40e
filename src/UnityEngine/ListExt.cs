/*
 * Adds an in-place shuffle and a random index pick to any list.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class ListExt
    {
        public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                // Next(n + 1) returns 0 to n inclusive, so an element may stay in place. For 3
                // items, slot 2 takes from 0 to 2, then slot 1 takes from 0 to 1.
                int k = ThreadSafeRandom.ThisThreadsRandom.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
        public static int RollIndex<T>(this IList<T> list)
        {
            // The integer Range excludes the upper bound, giving 0 to Count - 1; an empty list
            // gives 0.
            return Random.Range(0, list.Count);
        }
    }
}
