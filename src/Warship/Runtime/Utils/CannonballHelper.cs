/*
 * Turns per-cannonball-type configuration into numbers used for firing and damage: percentage
 * damage ratios for sail or hull hits, a range-based falloff multiplier, a projectile lifetime in
 * milliseconds, and raw speed and dispersion lookups. Each method picks the Chain, Normal, Bomb or
 * Support entry of the CannonballTypes table by switching on the CannonballType. The distance and
 * lifetime methods also read the ship's Main or Support weapon ranges, and GetTtl relies on
 * GetSpeed. No state is kept between calls.
 */
using Warship.Runtime.Data;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;
using System;

namespace Warship.Runtime.Utils
{
    public static class CannonballHelper
    {
        /// <summary>
        /// 获取主要属性的伤害系数
        /// </summary>
        public static double GetMainRatio(this CannonballTypes cannonballs, CannonballType cannonball, PartType part)
        {
            // Sail hits read the Sail row of the chosen ammo entry; every other part type, not
            // only Hull, falls through to the Hull row.
            if (part == PartType.Sail)
            {
                switch (cannonball)
                {
                    case CannonballType.Chain:
                        // Stored values are percentages, so 80 becomes 0.8.
                        return cannonballs.Chain.Sail.Sail / 100d;
                    case CannonballType.Normal:
                        return cannonballs.Normal.Sail.Sail / 100d;
                    case CannonballType.Bomb:
                        return cannonballs.Bomb.Sail.Sail / 100d;
                    case CannonballType.Support:
                        return cannonballs.Support.Sail.Sail / 100d;
                    default:
                        break;
                }
            }
            else
            {
                switch (cannonball)
                {
                    case CannonballType.Chain:
                        return cannonballs.Chain.Hull.Hull / 100d;
                    case CannonballType.Normal:
                        return cannonballs.Normal.Hull.Hull / 100d;
                    case CannonballType.Bomb:
                        return cannonballs.Bomb.Hull.Hull / 100d;
                    case CannonballType.Support:
                        return cannonballs.Support.Hull.Hull / 100d;
                    default:
                        break;
                }
            }
            // Reached only for a cannonball type that no case names, which gives a zero ratio.
            return 0;
        }

        /// <summary>
        /// 获取主要与非主要属性的伤害系数
        /// </summary>
        public static double[] GetDamageRatioForAll(this CannonballTypes cannonballs, CannonballType cannonball, PartType part)
        {
            // Index 0 holds the ratio for the part that was hit and index 1 the ratio for the
            // other part; a new array is built on every call.
            double[] ratios = new double[2];

            if (part == PartType.Sail)
            {
                switch (cannonball)
                {
                    case CannonballType.Chain:
                        ratios[0] = cannonballs.Chain.Sail.Sail / 100d;
                        ratios[1] = cannonballs.Chain.Sail.Hull / 100d;
                        return ratios;
                    case CannonballType.Normal:
                        ratios[0] = cannonballs.Normal.Sail.Sail / 100d;
                        ratios[1] = cannonballs.Normal.Sail.Hull / 100d;
                        return ratios;
                    case CannonballType.Bomb:
                        ratios[0] = cannonballs.Bomb.Sail.Sail / 100d;
                        ratios[1] = cannonballs.Bomb.Sail.Hull / 100d;
                        return ratios;
                    case CannonballType.Support:
                        ratios[0] = cannonballs.Support.Sail.Sail / 100d;
                        ratios[1] = cannonballs.Support.Sail.Hull / 100d;
                        return ratios;
                }
            }
            else
            {
                // Mirror of the sail branch: Hull row, with Hull first and Sail second.
                switch (cannonball)
                {
                    case CannonballType.Chain:
                        ratios[0] = cannonballs.Chain.Hull.Hull / 100d;
                        ratios[1] = cannonballs.Chain.Hull.Sail / 100d;
                        return ratios;
                    case CannonballType.Normal:
                        ratios[0] = cannonballs.Normal.Hull.Hull / 100d;
                        ratios[1] = cannonballs.Normal.Hull.Sail / 100d;
                        return ratios;
                    case CannonballType.Bomb:
                        ratios[0] = cannonballs.Bomb.Hull.Hull / 100d;
                        ratios[1] = cannonballs.Bomb.Hull.Sail / 100d;
                        return ratios;
                    case CannonballType.Support:
                        ratios[0] = cannonballs.Support.Hull.Hull / 100d;
                        ratios[1] = cannonballs.Support.Hull.Sail / 100d;
                        return ratios;
                }
            }
            // Unlike GetMainRatio, an unmatched type yields null rather than zero, so callers
            // indexing the result must handle it.
            return null;
        }

        public static double GetDistanceRatio(this CannonballTypes cannonballs , CannonballType cannonball, ShipEntity ship, short distance)
        {
            // Normal's damage values and the Main weapon's ranges are the defaults for every type
            // except Support, so Chain and Bomb share them.
            int Effective = cannonballs.Normal.EffectiveDamage;
            int Minimum = cannonballs.Normal.MinDamage;
            int R1 = ship.Main.EffectiveRange;
            int R2 = ship.Main.MaxRange;
            if (cannonball == CannonballType.Support)
            {
                R1 = ship.Support.EffectiveRange;
                R2 = ship.Support.MaxRange;
                Effective = cannonballs.Support.EffectiveDamage;
                Minimum = cannonballs.Support.MinDamage;
            }
            // Checking max range first means a shot beyond it gets 0 even when R2 is below R1. The
            // interpolation below runs only when R1 < distance <= R2, so R2 - R1 is never zero
            // there.
            if (distance > R2)
            {
                return 0;
            }

            // Inside effective range the multiplier is a flat 1, not Effective / 100.
            if (distance <= R1)
            {
                return 1;
            }

            // Linear from Effective at R1 down to Minimum at R2, computed in integer math before
            // conversion to double. Example: Effective 100, Minimum 50, R1 100, R2 200, distance
            // 150 gives 50 + 50 * 50 / 100 = 75, then 0.75.
            double ratio = Minimum + ((Effective - Minimum) * (R2 - distance) / (R2 - R1));
            ratio /= 100;
            // A negative configured damage would give a negative ratio, so it is clamped at 0.
            return ratio < 0 ? 0 : ratio;
        }

        public static int GetTtl(this CannonballTypes cannonballs, CannonballType cannonball, ShipEntity ship)
        {
            // Speed comes from the fired type's own entry, while range comes from the Support or
            // Main weapon.
            int speed = GetSpeed(cannonballs, cannonball);
            if (cannonball == CannonballType.Support)
            {
                // Flight time is rounded up to whole seconds, then given in milliseconds: range
                // 250 at speed 100 gives ceil(2.5) = 3, so 3000.
                return 1000 * (int)System.Math.Ceiling((double)ship.Support.MaxRange / speed);
            }
            return 1000 * (int)System.Math.Ceiling((double)ship.Main.MaxRange / speed);
        }

        /// <summary>
        /// Not declared as an extension, so the table is passed explicitly; an unmatched type
        /// returns 0.
        /// </summary>
        public static int GetSpeed(CannonballTypes cannonballs, CannonballType cannonball)
        {
            int a = 0;
            switch (cannonball)
            {
                case CannonballType.Normal:
                    {
                        a = cannonballs.Normal.Speed;
                        break;

                    }
                case CannonballType.Chain:
                    {
                        a = cannonballs.Chain.Speed;
                        break;
                    }
                case CannonballType.Support:
                    {
                        a = cannonballs.Support.Speed;
                        break;
                    }
                case CannonballType.Bomb:
                    {
                        a = cannonballs.Bomb.Speed;
                        break;
                    }
            }
            return a;
        }

        /// <summary>
        /// Same lookup pattern as GetSpeed, returning the entry's Dispersion, or 0 for an unmatched
        /// type.
        /// </summary>
        public static double GetDispersion(CannonballTypes cannonballs, CannonballType cannonball)
        {
            double a = 0;
            switch (cannonball)
            {
                case CannonballType.Normal:
                {
                    a = cannonballs.Normal.Dispersion;
                    break;

                }
                case CannonballType.Chain:
                {
                    a = cannonballs.Chain.Dispersion;
                    break;
                }
                case CannonballType.Support:
                {
                    a = cannonballs.Support.Dispersion;
                    break;
                }
                case CannonballType.Bomb:
                {
                    a = cannonballs.Bomb.Dispersion;
                    break;
                }
            }
            return a;
        }
    }
}
