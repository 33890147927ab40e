/*
 * Holds the effect lists for flags and for skins.
 */
namespace Warship.Models.Data.Effects
{
    using System.Collections.Generic;
    
    public class EffectsData
    {
        public List<EffectData> Flags { get; set; }
        public List<EffectData> Skins { get; set; }
    }
}
