/*
 * Maps gun subtypes between name tokens and enum values. GetStr output is built to be appended
 * straight after a gun type in a skin name.
 */
using UnityEngine;

namespace DrataVia
{
    public static class GunSubTypeTools
    {
        public static GunSubType ParseGunSubType(string type)
        {
            // A missing token, null or empty, means no subtype, which matches names with only six
            // parts.
            if (string.IsNullOrEmpty(type))
                return GunSubType.Empty;

            type = type.ToLower();
            switch (type)
            {
                case "barrel":
                    return GunSubType.Barrel;
                default:
                    throw new UnityException("Unknown Gun Sub Type: " + type);
            }
        }

        public static string GetStr(GunSubType type)
        {
            switch (type)
            {
                case GunSubType.Empty:
                    return string.Empty;
                case GunSubType.Barrel:
                    return "_barrel";
                default:
                    throw new UnityException("Unknown Gun Sub Type: " + type);
            }
        }
    }
}
