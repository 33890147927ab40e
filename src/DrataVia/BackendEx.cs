/*
 * Declares a small container for battle rewards and static helpers that read App.Backend state.
 * CalcRewards estimates battle experience, silver and gold from damage and kills; the other
 * helpers give the time left on the commercial chest, choose an offer, check free gold and past
 * donations, look up a ship's flag and skin with defaults, turn the premium silver multiplier into
 * a percent, and map a cannonball type to its speed.
 */
using System;
using Common.Client.Extension;
using Common.Models.Data;
using Common.Models.Reward;
using Warship.Models.Data.Awards;
using Warship.Models.State;
using Warship.Models.State.Resources;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;
using UnityEngine;

namespace DrataVia
{
    /// <summary>
    /// Filled by CalcRewards; chests is left as a new, empty Chests.
    /// </summary>
    public class RewardsData
    {
        public int exp;
        public Money money;
        public Chests chests;

        public RewardsData()
        {

        }
    }

    public static class BackendEx
    {
        public static RewardsData CalcRewards(int damage, int kills)
        {
            var rew = new RewardsData();
            rew.money = new Money();
            rew.chests = new Chests();

            var mode = App.Backend.Modes[0];
            var moraleMult = App.Backend.GetMoraleMult(mode);
            var baseMult = RewardHelper.GetBattleMultiplier(mode, App.Backend.IsPremium);
            var effectMult = RewardHelper.GetEffectMultiplier(App.Backend.PlayerData, mode, App.Backend.CurrentShip);
            
            // Experience and silver are damage times base, effect and morale multipliers,
            // truncated; e.g. 1000 damage at 1.5, 1.0 and 0.8 gives 1200.
            rew.exp = (int)(damage * baseMult.Experience * effectMult.Experience * moraleMult);
            rew.money.Silver = (int)(damage * baseMult.Silver * effectMult.Silver * moraleMult);

            // E.g. 3 kills at a kill reward of 5 gold gives 15.
            rew.money.Gold = kills * App.Backend.KillReward.Value;

            // The first mode's special award must be a ConditionReward, otherwise this throws.
            var condReward = mode.Awards.Special as ConditionReward;
            if (condReward == null)
                throw new Exception("Special IS NOT ConditionReward");

            if (condReward.Condition.Check(App.Backend.PlayerData) && damage > 0)
            {
            }

            return rew;
        }

        public static TimeSpan GetBronzeChestCommercialTimeLeft()
        {
            var counters = App.Backend.Awards.Commercial.Counters;
            var state = App.Backend.PlayerData.Player.Awards.Commercial;

            // With no period state there is nothing to wait for, so zero is returned.
            if (state.PerPeriod == null)
                return new TimeSpan(0);

            // The period start plus its length minus now, which goes negative once the period has
            // passed; e.g. a start of 12:00 and a 3600 s period gives 20 minutes at 12:40.
            return state.PerPeriod.Time.AddSeconds(counters.PerPeriod.Period) - DateTime.UtcNow;
        }

        public static bool IsOfferAvailable()
        {
            return GetOffer() != null;
        }

        public static ProductData GetOffer()
        {
            var offers = App.Purchaser.Offers;

            // Only the first two offers are checked; the first wins when both qualify.
            if (offers[0].IsInTimeSpan() && offers[0].GetConditionResult())
                return offers[0];

            if (offers[1].IsInTimeSpan() && offers[1].GetConditionResult())
                return offers[1];

            return null;
        }

        public static bool IsFreeGoldAvailable()
        {
            var counter = App.Backend.Awards.FreeGold;

            // Free gold is available while today's counter is above zero.
            return counter.Counters.PerDay.GetValue(App.Backend.PlayerData) > 0;
        }

        public static bool WasRealMoneySpent()
        {
            // Any recorded donation time is later than DateTime.MinValue.
            return App.Backend.PlayerData.Player.Statistics.LastDonate > DateTime.MinValue;
        }

		public static FlagType GetShipFlag(int shipIndex) {

			// A ship the player does not own gets the default flag.
			if (App.Backend.PlayerData.Player.Ships.ContainsKey(shipIndex))
				return (FlagType)App.Backend.PlayerData.Player.Ships[shipIndex].Flag;
			else
				return FlagType.Default;
                
		}

		public static SailsSkinType GetShipSkin(int shipIndex) {

			if (App.Backend.PlayerData.Player.Ships.ContainsKey(shipIndex))
				return (SailsSkinType)App.Backend.PlayerData.Player.Ships[shipIndex].Skin;
			else
				return SailsSkinType.Default;
                
		}
        
        public static int GetPremiumShipSilverPercentBonus(int shipId)
        {
            // Converting to decimal before multiplying keeps a value like 0.15 at exactly 15
            // percent, so rounding up does not turn it into 16.
            return (int)System.Math.Ceiling(100 * (decimal)RewardHelper.GetPremEffectMultiplier(App.Backend.PlayerData, App.Backend.Modes[0], shipId).Silver);
        }
        
        public static int GetBallSpeed(CannonballType type)
        {
            if (type == CannonballType.Normal)
                return App.Backend.CannonballTypes.Normal.Speed;
            else if (type == CannonballType.Bomb)
                return App.Backend.CannonballTypes.Bomb.Speed;
            else if (type == CannonballType.Chain)
                return App.Backend.CannonballTypes.Chain.Speed;
        
            // Types other than Normal, Bomb and Chain are logged and get a speed of 0.
            Debug.LogError("Unknown ball speed for type " + type);           
            return 0;
        }
    }
}
