/*
 * Gun subtype; none is the zero and default value.
 */
namespace DrataVia
{
    public enum GunSubType : int
    {
        none,
        naval,
        turret,
        cruiseMissile,
        ballisticMissile
    }
}
