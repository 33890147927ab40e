/*
 * Maps the gun type token of a gun name to GunType, and back to the lowercase string used in skin
 * names. Any other value throws.
 */
using UnityEngine;

namespace DrataVia
{
    public static class GunTypeTools
    {
        public static GunType ParseGunType(string type)
        {
            // Lower-cases first so "Heavy" and "HEAVY" parse as well. There is no null check, so a
            // null token throws here.
            type = type.ToLower();
            switch (type)
            {
                case "small":
                    return GunType.Small;
                case "heavy":
                    return GunType.Heavy;
                default:
                    throw new UnityException("Unknown Gun Type: " + type);
            }
        }

        public static string GetStr(GunType type)
        {
            switch (type)
            {
                case GunType.Small:
                    return "small";
                case GunType.Heavy:
                    return "heavy";
                default:
                    throw new UnityException("Unknown Gun Type: " + type);
            }
        }
    }
}
