/*
 * Turns an underscore-separated gun name into a GunInfo. In the other direction, it builds a skin
 * name from a GunInfo and uses it to spawn and initialise a GunView under a parent transform.
 */
using System;
using UnityEngine;

namespace DrataVia
{
    using Warship.Runtime.Entity.Plain;

    public static class GunInfoTools
    {
        public static GunInfo ParseGunInfo(string name)
        {
            var gunInfo = new GunInfo();
            var strs = name.Split('_');
            // The name needs at least six parts. Parts 0 and 2 are never read, and part 6 is an
            // optional subtype.
            if (strs == null || strs.Length < 6)
                throw new NotSupportedException(string.Format("Unsupported Gun Info Name \"{0}\"", name));

            if (!int.TryParse(strs[1], out gunInfo.index))
                throw new UnityException("Unknown Gun Index: " + strs[1]);
            // The name carries a 1-based index, so a "2" in part 1 becomes index 1.
            --gunInfo.index;

            if (!int.TryParse(strs[3], out gunInfo.caliber))
                throw new UnityException("Unknown Gun Caliber: " + strs[3]);

            gunInfo.sector = BroadsideTools.ParseSector(strs[4]);
            gunInfo.type = GunTypeTools.ParseGunType(strs[5]);
            gunInfo.subtype = GunSubTypeTools.ParseGunSubType(strs.Length > 6 ? strs[6] : null);

            return gunInfo;
        }

        public static GunView SpawnShipGun(GunInfo info, Transform parent)
        {
            // For caliber 152, Heavy and Barrel this yields "Gun_caliber_152_heavy_barrel"; an
            // Empty subtype adds nothing.
            var skinName = string.Format("Gun_caliber_{0}_{1}{2}", info.caliber, GunTypeTools.GetStr(info.type), GunSubTypeTools.GetStr(info.subtype));
            return App.ViewData.SpawnGun(skinName, parent).Init(info);
        }
    }
}
