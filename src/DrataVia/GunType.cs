/*
 * Gun category; conventional is the zero and default value.
 */
namespace DrataVia
{
    public enum GunType : int
    {
        conventional,
        missile
    }
}
