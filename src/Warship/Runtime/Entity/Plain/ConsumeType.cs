/*
 * Names consumables stored as bytes: Plank, Sailcloth and SpeedBuff, from 0 to 2.
 */
namespace Warship.Runtime.Entity.Plain
{
    public enum ConsumeType : byte
    {
        Plank,
        Sailcloth,
        SpeedBuff
    }
}
