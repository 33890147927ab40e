/*
 * Maps the JSON "type" of an effect to ShipEffect, BattleRewardEffect or AndEffect, with
 * EffectTypes naming the same strings. The base converter then fills the created object.
 */
using System;
using Common.Client.Serializers;
using Common.Models.Data;
using Warship.Models.Data.Effects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Client.Serializers
{
	public class EffectTypes
	{
		public const string And = "and";
		public const string Ship = "ship";
		public const string BattleReward = "battle_reward";
	}

	public class EffectSerializer : JsonCreationConverter<Effect>
	{
		protected override Effect Create(Type objectType, JObject data)
		{
			var type = data["type"].ToString();
			switch (type)
			{
				case "ship":
					return new ShipEffect();
				case "battle_reward":
					return new BattleRewardEffect();
				case "and":
					return new AndEffect {Type = "and"};
				default:
					// Unlike the other converters here, an unknown effect type throws
					// NotSupportedException instead of falling back.
					throw new NotSupportedException();
			}
		}
	}
}
