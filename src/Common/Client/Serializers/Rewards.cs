/*
 * Turns the "type" field of reward JSON into a new reward object of the matching class.
 * RewardTypes holds the accepted names, and RewardSerializer's Create switches on them. Create
 * returns a fresh instance with no data of its own, one class per name. A missing or unknown name
 * still yields an object, never a failure, except when "type" is absent.
 */
using System;
using Common.Models.Reward;
using Newtonsoft.Json.Linq;
using Warship.Models.Rewards;

namespace Common.Client.Serializers
{
	/// <summary>
	/// Reward type names read from the "type" field of reward JSON.
	/// </summary>
	public class RewardTypes
	{
		/// <summary>
		/// Names are matched exactly by the string switch, case included, so "Money" or "money "
		/// falls to the default plain Reward.
		/// </summary>
		public const string And = "and";
		public const string Money = "money";
		public const string Premium = "premium";
		public const string Ship = "ship";
		public const string Consumable = "consumable";
		public const string Roulette = "roulette";
		public const string Weight = "weight";
		public const string Condition = "condition";
		public const string BattleKills = "battle_kills";
		public const string Ammo = "ammo";
		public const string Chest = "chest";
		public const string Experience = "experience";
		public const string Skin = "skin";
		public const string RestoreResource = "restore_resource";
		public const string Counter = "counter";
		public const string RangeMoney = "range_money";
		public const string Buff = "buff";
		public const string ShipRent = "ship_rent";
		public const string BattleDamage = "battle_damage";
	}

	/// <summary>
	/// Picks the reward class from "type". Rewards the screens show are built as their view
	/// subclass, so they can be cast to IRewardView; unknown types stay a plain Reward, which grants
	/// nothing.
	/// </summary>
	public class RewardSerializer : JsonCreationConverter<Reward>
	{
		protected override Reward Create(Type objectType, JObject data)
		{
			// A missing "type" gives null here, so ToString throws. A non-string value such as 5
			// becomes the text "5" and ends in the default case.
			var type = data["type"].ToString();
			switch (type)
			{
				// Each case builds a new object, so no two decoded rewards share an instance.
				case RewardTypes.And:
					return new AndRewardView();
				case RewardTypes.Money:
					return new MoneyRewardView();
				case RewardTypes.Premium:
					return new PremiumRewardView();
				case RewardTypes.Ship:
					return new ShipBuyRewardView();
				case RewardTypes.Consumable:
					return new ConsumableRewardView();
				case RewardTypes.Ammo:
					return new AmmoRewardView();
				case RewardTypes.Chest:
					return new ChestRewardView();
				case RewardTypes.Roulette:
					return new RouletteReward();
				case RewardTypes.Weight:
					return new WeightReward();
				case RewardTypes.Condition:
					return new ConditionReward();
				case RewardTypes.BattleKills:
					return new BattleKillsReward();
				case RewardTypes.Experience:
					return new ExperienceReward();
				case RewardTypes.Skin:
					return new SkinReward();
				case RewardTypes.RestoreResource:
					return new RestoreResourceReward();
				case RewardTypes.Counter:
					return new CounterReward();
				case RewardTypes.RangeMoney:
					return new RangeMoneyReward();
				case RewardTypes.Buff:
					return new BuffReward();
				case RewardTypes.ShipRent:
					return new ShipRentReward();
				case RewardTypes.BattleDamage:
					return new BattleDamageReward();
				default:
					return new Reward();
			}
		}
	}
}
