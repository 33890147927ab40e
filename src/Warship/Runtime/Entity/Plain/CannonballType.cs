/*
 * Names ammunition kinds stored as bytes, with Support at zero.
 */
namespace Warship.Runtime.Entity.Plain
{
    public enum CannonballType : byte
    {
        Support,
        Normal,
        Chain,
        Bomb
    }
}
