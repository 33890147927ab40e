/*
 * Applies every effect in its list to the same object in order and returns true whatever each
 * effect returns.
 */
namespace Warship.Models.Data.Effects
{
    using System.Collections.Generic;
    using Warship.Runtime.Entity.Ship;
    using Warship.Models.Data.Awards;

    public class AndEffect : Effect
    {
        public List<Effect> Effects;

        public override bool Apply(object obj)
        {
            foreach(var effect in Effects) {
                effect.Apply(obj);
            }
            return true;
        }
    }
}
