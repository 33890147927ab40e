/*
 * Contract for a cannon exposing effective and maximum range as integers.
 */
namespace Warship.Runtime.Entity.Ship
{
    public interface ICannonEntity
    {
        int EffectiveRange { get; }
        int MaxRange { get; }
    }
}
