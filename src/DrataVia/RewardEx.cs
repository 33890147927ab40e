/*
 * Extension methods that read the amount from a MoneyReward and throw for any other Reward type.
 * GetMoney ignores Kind; the other methods return Value only when Kind matches exactly and 0
 * otherwise. For example, a gold reward of 50 gives GetGold 50 and GetSilver 0.
 */
using System;
using Common.Models.Reward;
using UnityEngine;

namespace DrataVia {
	public static class RewardEx
	{
		public static int GetMoney(this Reward reward)
		{
			MoneyReward moneyReward = reward as MoneyReward;
			if(moneyReward == null)
			{
				// A null reward throws a NullReferenceException here instead, because
				// reward.GetType() is called on it.
				throw new Exception("Money Reward Not Found In " + reward.GetType());
			}
			return moneyReward.Value;
		}

		public static int GetSilver(this Reward reward)
		{
			MoneyReward moneyReward = reward as MoneyReward;
			if (moneyReward == null)
			{
				throw new Exception("Money Reward Not Found In " + reward.GetType());
			}
			if(moneyReward.Kind == "silver")
			{
				return moneyReward.Value;
			}
			return 0;
		}

		public static int GetGold(this Reward reward)
		{
			MoneyReward moneyReward = reward as MoneyReward;
			if (moneyReward == null)
			{
				throw new Exception("Money Reward Not Found In " + reward.GetType());
			}
			if (moneyReward.Kind == "gold")
			{
				return moneyReward.Value;
			}
			return 0;
		}

		public static int GetPoint(this Reward reward)
		{
			MoneyReward moneyReward = reward as MoneyReward;
			if (moneyReward == null)
			{
				throw new Exception("Money Reward Not Found In " + reward.GetType());
			}
			if (moneyReward.Kind == "point")
			{
				return moneyReward.Value;
			}
			return 0;
		}
	}
}
