/*
 * Maps level numbers to LevelData and finds the level reached for an experience total.
 */
namespace Warship.Models.Data.Levels
{
    using System.Collections.Generic;

    public class LevelsData : Dictionary<int, LevelData>
    {
        public int Max { get; set; }

        /// <summary>
        /// Scans keys 0 to Max-1 in order, skipping missing or null entries, and keeps the last key
        /// whose Exp is at most exp, stopping at the first one above it; with 0:0, 1:100, 2:250 and
        /// exp 180 it returns 1. The key Max is never checked, and 0 is returned if none qualifies.
        /// </summary>
        public static int GetLevel(int exp, LevelsData levels)
        {
            var level = 0;
            for (var i = 0; i < levels.Max; i++)
            {
                LevelData levelData;
                if (!levels.TryGetValue(i, out levelData) || levelData == null)
                {
                    continue;
                }

                if (exp >= levelData.Exp) 
                {
                    level = i;
                } 
                else 
                {
                    break;
                }
            }
            
            return level;
        }
    }
}
