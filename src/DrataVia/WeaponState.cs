/*
 * Names weapon states; Unknown is zero and thus the default value.
 */
namespace DrataVia
{
    public enum WeaponState
    {
        Unknown,
        Prepare,
        Ready,
        Shooting,
        Loading,
        NoSector
    }
}
