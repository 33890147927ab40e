using Common.Client.Serializers;
using Common.Models.Data;
using Warship.Models.Data.Market;
using Warship.Models.Serializition;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Client.Serializers
{
    /// <summary>
    /// Money kind names as they appear in price JSON.
    /// </summary>
    public class MoneyKinds
    {
        public const string Gold = "gold";
        public const string Silver = "silver";
        public const string Point = "point";
    }

    /// <summary>
    /// Price type names read from the "type" field of price JSON.
    /// </summary>
    public class PriceTypes
    {
        public const string And = "and";
        public const string Money = "money";
        public const string Counter = "counter";
        public const string Real = "real";
        public const string Chest = "chest";
    }
}
