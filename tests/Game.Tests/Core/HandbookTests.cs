/*
 * Loads and caches the game's handbook, and maps a JSON "type" field to a class. The first test
 * runs Kit.Handbook twice over a fake HTTP source and a memory cache. The second load sees a
 * raised "levels" version, edited data and a "shop" entry removed from the cache. It must fetch
 * only the versions, the changed collection and the missing one, and serve the rest unchanged from
 * the cache. The theory parses one small object per family and type. It checks the chosen class by
 * name, and that only reward classes ending in "View" implement IRewardView.
 */
using Common.Client.Serializers;
using Common.Models.CommonResources;
using Common.Models.Price;
using Common.Models.Reward;
using Warship.Models.Data.Levels;
using Warship.Models.Data.Ship;
using Warship.Models.Data.Triggers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests.Core
{
    public class HandbookTests
    {
        [Fact]
        public void Handbook_is_downloaded_once_and_then_served_from_cache_unless_its_version_changed()
        {
            var http = new FakeHttp(Kit.Load("handbook.json"));
            var cache = new MemoryCache();

            var first = Kit.Handbook(http, cache);
            // With an empty cache, the first load makes 15 requests.
            Assert.Equal(15, http.Gets.Count);
            Assert.Equal(1000, first.Read<LevelsData>("levels")[1].Exp);
            Assert.Equal(25, first.Read<WeaponCharData>("ships/1/main/ft42/damage/1").Value);

            http.Gets.Clear();
            // Only the levels version is raised, so only levels counts as changed.
            http.Data["versions"]["levels"] = 2;
            http.Data["levels"]["1"]["exp"] = 1500;
            // The morale maximum is edited without a version change for resources, so this edit
            // must stay unseen.
            http.Data["resources"]["morale"]["maximum"] = 80;
            // A collection gone from the cache is fetched again even though its version is
            // unchanged.
            cache.Remove("shop");
            var second = Kit.Handbook(http, cache);

            // The changed version and the collection missing from the cache are fetched again.
            Assert.Equal(new[] { "versions", "levels", "shop" }, http.Gets);
            Assert.Equal(1500, second.Read<LevelsData>("levels")[1].Exp);
            // This is still 100 and not 80, because resources kept its version and is read from
            // the cache.
            Assert.Equal(100, second.Read<RecoveryResource>("resources/morale").Maximum);
        }

        [Theory]
        [InlineData("price", "and", "AndPrice")]
        [InlineData("price", "money", "MoneyPrice")]
        [InlineData("price", "counter", "CounterPrice")]
        [InlineData("price", "real", "RealPrice")]
        [InlineData("price", "chest", "ChestPrice")]
        [InlineData("price", "other", "DefaultPrice")]
        [InlineData("reward", "and", "AndRewardView")]
        [InlineData("reward", "money", "MoneyRewardView")]
        [InlineData("reward", "premium", "PremiumRewardView")]
        [InlineData("reward", "ship", "ShipBuyRewardView")]
        [InlineData("reward", "consumable", "ConsumableRewardView")]
        [InlineData("reward", "ammo", "AmmoRewardView")]
        [InlineData("reward", "chest", "ChestRewardView")]
        [InlineData("reward", "roulette", "RouletteReward")]
        [InlineData("reward", "weight", "WeightReward")]
        [InlineData("reward", "condition", "ConditionReward")]
        [InlineData("reward", "battle_kills", "BattleKillsReward")]
        [InlineData("reward", "experience", "ExperienceReward")]
        [InlineData("reward", "skin", "SkinReward")]
        [InlineData("reward", "restore_resource", "RestoreResourceReward")]
        [InlineData("reward", "counter", "CounterReward")]
        [InlineData("reward", "range_money", "RangeMoneyReward")]
        [InlineData("reward", "buff", "BuffReward")]
        [InlineData("reward", "ship_rent", "ShipRentReward")]
        [InlineData("reward", "battle_damage", "BattleDamageReward")]
        [InlineData("reward", "other", "Reward")]
        [InlineData("trigger", "and", "AndTrigger")]
        [InlineData("trigger", "reference", "ReferenceTrigger")]
        [InlineData("trigger", "static", "StaticTrigger")]
        [InlineData("trigger", "dynamic", "DynamicTrigger")]
        [InlineData("trigger", "other", "Trigger")]
        public void Type_field_picks_the_class_and_shown_rewards_are_views(string family, string type, string expected)
        {
            // Only "type" varies between rows; "kind" and "value" are the same for every family.
            var data = JObject.Parse("{'type': '" + type + "', 'kind': 'gold', 'value': 3}");
            // The cast to object gives the nested conditional's branches a common type.
            object read = family == "price" ? Json.ToObject<Price>(data)
                : family == "reward" ? (object) Json.ToObject<Reward>(data)
                : Json.ToObject<Trigger>(data);

            Assert.Equal(expected, read.GetType().Name);
            // Price and trigger rows never end in "View", so they must not implement IRewardView
            // either.
            Assert.Equal(expected.EndsWith("View"), read is IRewardView);
        }
    }
}
