/*
 * Links a template name to an effect; ApplyEffect returns false when no effect is set or the
 * effect rejects the ship.
 */
namespace Warship.Models.Data.Effects
{
    using Warship.Runtime.Entity.Ship;
    using Warship.Models.Data.Effects;
    
    public class EffectData
    {
        public string Template { get; set; }
        public Effect Effect { get; set;}

        public bool ApplyEffect(ShipEntity ship)
        {
            return this.Effect != null && this.Effect.Apply(ship);
        }
    }
}
