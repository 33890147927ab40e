/*
 * Picks the concrete Condition class for a JSON object from its "type" field, so a polymorphic
 * condition is read as the right subclass. ConditionTypes holds the recognised type strings. Json
 * registers ConditionSerializer among its converters, and JsonCreationConverter fills the chosen
 * instance from the same JSON after Create returns.
 */
using System;
using Common.Client.Serializers;
using Common.Models.Condition;
using Common.Models.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Warship.Models;
using Warship.Models.Conditions;
using Warship.Models.Data;

namespace Common.Client.Serializers
{
    public class ConditionTypes
    {
        public const string And = "and";
        public const string Level = "level";
        public const string Hull = "hull";
        public const string Sail = "sail";
        public const string Handweel = "handweel";
        public const string Period = "period";
        public const string NotShip = "not_ship";
        public const string BattlesModulo = "battles_modulo";

        public const string Bool = "bool";
        public const string Date = "date";
    }

    internal class ConditionSerializer : JsonCreationConverter<Condition>
    {
        protected override Condition Create(Type objectType, JObject data)
        {
            // Every condition object needs a "type" field; without one, data["type"] is null and
            // ToString throws.
            var type = data["type"].ToString();
            switch (type)
            {
                case ConditionTypes.And:
                    // And is the only case that presets Type on the new instance.
                    return new AndCondition {Type = ConditionTypes.And};
                case ConditionTypes.Level:
                    return new LevelCondition();
                case ConditionTypes.Period:
                    return new PeriodCondition();
                case ConditionTypes.Hull:
                    return new HullCondition();
                case ConditionTypes.Sail:
                    return new SailCondition();
                case ConditionTypes.Handweel:
                    return new HandweelCondition();
                case ConditionTypes.NotShip:
                    return new NotShipCondition();
                case ConditionTypes.BattlesModulo:
                    return new Modulo();
                case ConditionTypes.Bool:
                    return new BoolCondition();
                case ConditionTypes.Date:
                    return new DateCondition();
                // Unknown types fall back to a plain Condition rather than failing; note that
                // "battles_modulo" maps to Modulo.
                default:
                    return new Condition();
            }
        }
    }
}
