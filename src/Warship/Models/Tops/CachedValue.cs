/*
 * Pairs an integer Value with the DateTime at which it ends.
 */
using System;

namespace Warship.Models.Tops
{
    public class CachedValue
    {
        public DateTime EndTime { get; set; }
        public int Value { get; set; }
    }
}
