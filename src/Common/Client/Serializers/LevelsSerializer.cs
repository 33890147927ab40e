/*
 * Builds the level table from a JSON object whose keys are level numbers, converting each value to
 * LevelData.
 */
using System;
using Common.Client.Serializers;
using Common.Models.Data;
using Warship.Models.Data.Levels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Client.Serializers
{
    public class LevelsSerializer : JsonCreationConverter<LevelsData>
    {
        protected override LevelsData Create(Type objectType, JObject data)
        {
            var result = new LevelsData();
            foreach (var level in data)
            {
                // Every key must parse as an integer, which is why CommonData drops "max" before
                // storing "levels".
                result.Add(int.Parse(level.Key), Json.ToObject<LevelData>(level.Value));
            }
            // Max is the number of entries read.
            result.Max = result.Count;
            return result;
        }
    }
}
