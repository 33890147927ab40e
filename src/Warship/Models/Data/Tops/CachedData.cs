/*
 * Holds a Cache string, a Path, a first end time and a Period, plus a virtual GetValue that
 * returns 0 unless a subclass overrides it.
 */
using System;
using Common.Models.Data;

namespace Warship.Models.Data.Tops
{
    public class CachedData
    {
        public string Cache { get; set; }
        public string Path { get; set; }
        public DateTime FirstEnd { get; set; }
        public int Period { get; set; }

        public virtual int GetValue(IPlayerData player)
        {
            return 0;
        }
    }
}
