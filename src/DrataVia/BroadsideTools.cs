/*
 * Maps a sector name to a Broadside value without regard to case. Any other name throws a
 * UnityException that quotes the lowercased input.
 */
using UnityException = UnityEngine.UnityException;
using Broadside = Warship.Runtime.Entity.Plain.Broadside;

namespace DrataVia
{
    public static class BroadsideTools
    {
        public static Broadside ParseSector(string sector)
        {
            // A null sector throws NullReferenceException here. ToLower() uses the current
            // culture.
            sector = sector.ToLower();

            if (sector == "front")
                return Broadside.Front;
            if (sector == "right")
                return Broadside.Right;
            if (sector == "back")
                return Broadside.Back;
            if (sector == "left")
                return Broadside.Left;

            throw new UnityException("Unknown Sector Type: " + sector);
        }
    }
}
