/*
 * Defines the money kinds, the price type strings and the converter that creates the matching
 * Price subclass for each JSON price object. Json registers PriceSerializer, so every Price member
 * read through Json comes out as its concrete class, filled by the base converter from the same
 * object.
 */
using System;
using Common.Client.Serializers;
using Common.Models.Data;
using Common.Models.Price;
using Warship.Models.Data.Market;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Warship.Models.Prices;

namespace Common.Client.Serializers
{
    public class MoneyKinds
    {
        public const string Gold = "gold";
        public const string Silver = "silver";
        public const string Point = "point";
    }

    public class PriceTypes
    {
        public const string And = "and";
        public const string Money = "money";
        public const string Counter = "counter";
        public const string Real = "real";
        public const string Chest = "chest";
    }

    /// <summary>
    /// Picks the price class from "type"; unknown types become a DefaultPrice, whose Check passes
    /// and whose Pay succeeds without charging.
    /// </summary>
    public class PriceSerializer : JsonCreationConverter<Price>
    {
        protected override Price Create(Type objectType, JObject data)
        {
            // Requires a "type" field. The match uses the PriceTypes strings, so a new price class
            // needs both a constant there and a case here.
            var type = data["type"].ToString();
            switch (type)
            {
                case PriceTypes.And:
                    return new AndPrice();
                case PriceTypes.Money:
                    return new MoneyPrice();
                case PriceTypes.Counter:
                    return new CounterPrice();
                case PriceTypes.Real:
                    return new RealPrice();
                case PriceTypes.Chest:
                    return new ChestPrice();
                default:
                    return new DefaultPrice();
            }
        }
    }
}
