/*
 * Names four ship sides as bytes; MaxSide, value 4, counts them.
 */
namespace Warship.Runtime.Entity.Plain
{
    public enum Broadside : byte
    {
        Front,
        Back,
        Left,
        Right,
        MaxSide
    }
}
