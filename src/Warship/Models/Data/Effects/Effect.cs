/*
 * Base for effects that change an object and report whether they applied.
 */
namespace Warship.Models.Data.Effects
{
    using Warship.Runtime.Entity.Ship;
    
    public abstract class Effect
    {
        public string Type { get; set; }

        public abstract bool Apply(object ship);
    }
}
