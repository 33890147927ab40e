/*
 * Searches reward trees for rewards of a given class and works out battle award multipliers for a
 * ship. FindReward walks nested "and", "roulette", "weight", "condition" and "battle_kills"
 * rewards depth first. The multiplier methods either combine the ship's effects with the battle
 * mode's premium effects, or pick the damage reward from the mode's main award tree.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Client.Extension;
using Common.Models.Counter;
using Common.Models.Data;
using Common.Models.Reward;
using Warship.Models;
using Warship.Models.Builders;
using Warship.Models.Data;
using Warship.Models.Data.Awards;
using Warship.Models.Data.Effects;
using Warship.Models.Data.Market;
using Warship.Models.Rewards;
using Warship.Models.State;
using Warship.Models.State.ShipState;

namespace Common.Client.Extension
{
	public static class RewardHelper
	{
		private static void FindReward<T>(Reward reward, List<T> rewards) where T : Reward
		{
			// Each node is collected before its children, so results come in pre-order and include
			// the root when it matches.
			if (reward as T != null) rewards.Add(reward as T);
			// Composite nodes are recognised by their Type string, which must match their class or
			// the cast yields null.
			switch (reward.Type)
			{
				case "and":
					foreach (var and in (reward as AndReward).Rewards)
					{
						FindReward(and, rewards);
					}
					break;
				case "roulette":
					foreach (var and in (reward as RouletteReward).Rewards)
					{
						FindReward(and, rewards);
					}
					break;
				case "weight":
					FindReward((reward as WeightReward).Reward, rewards);
					break;
				case "condition":
					FindReward((reward as ConditionReward).Reward, rewards);
					break;
				case "battle_kills":
					FindReward((reward as BattleKillsReward).Reward, rewards);
					break;
			}
		}

		public static List<T> FindReward<T>(Reward reward) where T : Reward
		{
			var result = new List<T>();
			FindReward(reward, result);
			return result;
		}

		public static T FindOneReward<T>(Reward reward) where T : Reward
		{
			var result = new List<T>();
			FindReward(reward, result);
			// Null when the tree holds no reward of type T.
			return result.FirstOrDefault();
		}

		public static MultiplierAward GetEffectMultiplier(IPlayerData player, WarshipBattleModeData mode, int shipId)
		{
			var total = new MultiplierAward()
			{
				Experience = 1,
				Silver = 1
			};

			var shipState = player.Read<StateShip>($"ships/{shipId}");
			if (shipState != null)
			{
				BattleEntityBuilder.ApplyEffects(player, shipState, total);
			}

			// Premium is read from the handbook entry for the ship, and is false when the entry is
			// absent.
			var prem = player.Handbook.Read<bool>($"ships/{shipId}/premium");
			if (prem)
			{
				var multiplier = new MultiplierAward
				{
					Experience = 1,
					Silver = 1
				};
				mode.Awards.PremiumEffects.Apply(multiplier);
				// Turning the applied multiplier into a bonus and adding it keeps premium
				// additive. Example: if ship effects give Silver 1.2 and premium effects turn 1
				// into 1.5, the total is 1.2 + 0.5 = 1.7.
				--multiplier.Silver;
				--multiplier.Experience;
				total.Silver += multiplier.Silver;
				total.Experience += multiplier.Experience;
			}

			return total;
		}

		public static MultiplierAward GetPremEffectMultiplier(IPlayerData player, WarshipBattleModeData mode, int shipId)
		{
			var total = new MultiplierAward()
			{
				Experience = 1,
				Silver = 1
			};

			var prem = player.Handbook.Read<bool>($"ships/{shipId}/premium");
			if (prem)
			{
				// Non-premium ships get 1 for both values, while premium ships get only the bonus,
				// e.g. 0.5 when premium effects turn 1 into 1.5.
				mode.Awards.PremiumEffects.Apply(total);
				--total.Silver;
				--total.Experience;
			}

			return total;
		}

		public static MultiplierAward GetBattleMultiplier(WarshipBattleModeData mode, bool premium)
		{
			var multiplier = new MultiplierAward
			{
				Silver = 0.01,
				Experience = 0.01
			};
			var battleReward = premium ? mode.Awards.Main.Premium : mode.Awards.Main.Casual;
			var damageReward = FindOneReward<BattleDamageReward>(battleReward);
			if (damageReward == null) return multiplier;
			multiplier.Experience = damageReward.Experience;
			multiplier.Silver = damageReward.Silver;
			return multiplier;
		}
	}
}
