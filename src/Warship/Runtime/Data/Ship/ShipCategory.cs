/*
 * Names ship weight classes plus a Tutorial category, from 0 to 3.
 */
namespace Warship.Runtime.Data.Ship
{
    public enum ShipCategory
    {
        Light,
        Medium,
        Heavy,
        Tutorial
    }
}
