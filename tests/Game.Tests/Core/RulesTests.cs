/*
 * Tests of the shared game rules, each run on a TestPlayer built from a JSON profile whose clock,
 * Now, a test moves by hand. A test changes a counter, price, reward or resource against that
 * player, then reads the result back from the counter or from the profile's JSON paths. Random
 * draws are seeded from the profile's 'randoms' entry, so two profiles with the same root give the
 * same values.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Models.CommonResources;
using Common.Models.Counter;
using Common.Models.Price;
using Common.Models.Reward;
using Newtonsoft.Json.Linq;
using Warship.Models.Actions;
using Warship.Models.Rewards;
using Warship.Models.State.Awards;
using Xunit;

namespace Game.Tests.Core
{
    public class RulesTests
    {
        /// <summary>
        /// A command that logs its name when started but reports done only when Finish is called,
        /// so the test decides when the sequence may move on.
        /// </summary>
        private class Step : Command
        {
            private readonly string _name;
            private readonly List<string> _log;

            public Step(string name, List<string> log) { _name = name; _log = log; }
            public override void DoCommand() { _log.Add(_name); }
            public void Finish() { OnDoneCommand(); }
        }

        [Fact]
        public void Sequence_starts_each_command_when_the_previous_one_is_done()
        {
            var log = new List<string>();
            var a = new Step("a", log);
            var b = new Step("b", log);
            var sequence = new ProcSequenceCommands();
            sequence.AddCommand(a);
            sequence.AddCommand(b);
            sequence.AllCommandsDone += (s, e) => log.Add("all");

            sequence.StartExecute();
            Assert.Equal(new[] { "a" }, log);
            a.Finish();
            // A second Finish from the same command must neither start b again nor end the
            // sequence; the log still holds only a and b.
            a.Finish();
            Assert.Equal(new[] { "a", "b" }, log);
            b.Finish();
            Assert.Equal(new[] { "a", "b", "all" }, log);

            // A sequence with no commands raises AllCommandsDone as soon as it starts.
            var empty = new ProcSequenceCommands();
            var done = false;
            empty.AllCommandsDone += (s, e) => done = true;
            empty.StartExecute();
            Assert.True(done);
        }

        [Fact]
        public void Random_repeats_per_profile_and_key()
        {
            var random = new Warship.Models.Random();
            var a = new TestPlayer(JObject.Parse("{'randoms': {'root': 7}}"));
            var b = new TestPlayer(JObject.Parse("{'randoms': {'root': 7}}"));

            // Both profiles share root 7, so five draws on key "x" match one for one, and they
            // must not all be the same value.
            var fromA = Enumerable.Range(0, 5).Select(_ => random.Range(a, 0, 1000, "x")).ToList();
            var fromB = Enumerable.Range(0, 5).Select(_ => random.Range(b, 0, 1000, "x")).ToList();
            Assert.Equal(fromA, fromB);
            Assert.True(fromA.Distinct().Count() > 1);

            // A new key draws its seed from the root; the other keys go on unchanged.
            random.Range(a, 0, 1000, "y");
            Assert.Equal(random.Range(b, 0, 1000, "x"), random.Range(a, 0, 1000, "x"));
            // With this profile, Chance succeeds at 100 and fails at 0.
            Assert.True(random.Chance(a, 100));
            Assert.False(random.Chance(a, 0));
        }

        [Fact]
        public void Period_counters_start_again_each_period_and_stay_within_bounds()
        {
            var player = new TestPlayer(JObject.Parse("{'keep': {'period': 0, 'value': 0}}"));
            var reset = new ResetCounter { Path = "reset", Period = 86400, Default = 2, Maximum = 3 };
            // The profile has no "reset" entry, so the counter reads its Default of 2.
            Assert.Equal(2, reset.GetValue(player));
            // 2 - 2 = 0 succeeds, then a further -1 would go below zero and fails.
            Assert.True(reset.Change(player, -2).Success);
            Assert.False(reset.Change(player, -1).Success);
            // 0 + 5 succeeds, but the value is held at Maximum, 3.
            Assert.True(reset.Change(player, 5).Success);
            Assert.Equal(3, reset.GetValue(player));
            player.Now = player.Now.AddDays(1);
            // One Period later the counter starts again from Default.
            Assert.Equal(2, reset.GetValue(player));

            // An autoreset counter keeps its value for Duration more periods.
            var keep = new AutoresetCounter { Path = "keep", Period = 86400, Default = 0, Maximum = 9, Duration = 1 };
            // From 0 the counter goes to 4; with Duration 1 it still reads 4 a day later and falls
            // back to 0 two days later.
            keep.Change(player, 4);
            player.Now = player.Now.AddDays(1);
            Assert.Equal(4, keep.GetValue(player));
            player.Now = player.Now.AddDays(1);
            Assert.Equal(0, keep.GetValue(player));
        }

        [Fact]
        public void Max_counter_keeps_the_bare_number_the_player_state_reads()
        {
            var player = new TestPlayer(JObject.Parse("{'awards': {'daily': {'day': 0}}}"));
            var days = new MaxCounter { Path = "awards/daily/day" };

            Assert.True(days.Change(player, 2).Success);
            Assert.Equal(2, days.GetValue(player));
            // The counter writes a plain number at the path, so AwardsState reads it as its
            // Daily.Day.
            Assert.Equal(2, player.Read<AwardsState>("awards").Daily.Day);
            // 2 - 3 would go below zero, so the change fails.
            Assert.False(days.Change(player, -3).Success);
            // A path the profile does not have still accepts a change.
            Assert.True(new MaxCounter { Path = "awards/none" }.Change(player, 1).Success);
        }

        [Fact]
        public void Morale_recovers_a_point_per_period_and_buying_it_back_costs_the_missing_share()
        {
            var handbook = Kit.Handbook(new FakeHttp(Kit.Load("handbook.json")), new MemoryCache());
            var morale = handbook.Read<RecoveryResource>("resources/morale");
            // With no morale entry the value is 50, which comes from the handbook.
            Assert.Equal(50, morale.GetValue(new TestPlayer(new JObject(), handbook)));

            // Full at 02:30, one point per 360 s: 25 points are missing at 00:00.
            var player = new TestPlayer(JObject.Parse("{'money': {'gold': 60}, 'morale': {'time': '2024-01-01T02:30:00Z'}}"), handbook);
            Assert.Equal(75, morale.GetValue(player));
            // 361 s is one full 360 s step, so one more point: 76.
            player.Now = Kit.Now.AddSeconds(361);
            Assert.Equal(76, morale.GetValue(player));
            player.Now = Kit.Now;

            var procedures = new RootActions(true).Procedures;
            // Refilling the 25 missing points takes 50 of the 60 gold.
            Assert.True(procedures.RestoreResource(player, "buyMorale", "morale").Success);
            Assert.Equal(10, player.Read<int>("money/gold"));
            Assert.Equal(100, morale.GetValue(player));

            var value = player.Read<RecoveryResourceValue>("morale");
            value.Change(player, -30);
            // The changed value only counts once it is written back to the profile.
            player.Update("morale", value);
            Assert.Equal(70, value.GetValue(player));
            // With 30 points missing and 10 gold left, buying fails and morale stays at 70.
            Assert.False(procedures.RestoreResource(player, "buyMorale", "morale").Success);
            Assert.Equal(70, morale.GetValue(player));
            // As a reward the restore needs no gold and fills morale to 100.
            Assert.True(new RestoreResourceReward { Resource = "morale" }.Award(player).Success);
            Assert.Equal(100, morale.GetValue(player));
        }

        [Fact]
        public void Timer_counter_keeps_the_part_of_a_period_already_waited()
        {
            var player = new TestPlayer(new JObject());
            var views = new TimerCounter { Path = "views", Period = 600, Default = 3, Maximum = 3 };
            Assert.True(views.Change(player, -3).Success);
            player.Now = Kit.Now.AddMinutes(25);
            // At 25 minutes two 600 s periods have passed, so 0 has become 2, and using one leaves
            // 1; the 5 minutes already waited toward the next point are kept.
            Assert.True(views.Change(player, -1).Success);
            player.Now = Kit.Now.AddMinutes(30);
            // Five more minutes complete that period: 1 + 1 = 2.
            Assert.Equal(2, views.GetValue(player));
        }

        [Fact]
        public void And_price_takes_nothing_when_one_part_cannot_be_paid()
        {
            var player = new TestPlayer(JObject.Parse("{'money': {'gold': 10, 'silver': 0}}"));
            var price = new AndPrice { Prices = new List<Price> { new MoneyPrice { Kind = "gold", Value = 5 }, new MoneyPrice { Kind = "silver", Value = 5 } } };
            // Gold could pay its 5 but silver has 0, so the whole price fails.
            Assert.False(price.Pay(player).Success);
            // The gold part is not taken either.
            Assert.Equal(10, player.Read<int>("money/gold"));
        }

        [Fact]
        public void And_price_and_reward_take_a_free_part_and_an_empty_list()
        {
            var player = new TestPlayer(JObject.Parse("{'money': {'gold': 10}}"));
            var price = new AndPrice { Prices = new List<Price> { new DefaultPrice(), new MoneyPrice { Kind = "gold", Value = 5 } } };
            // The DefaultPrice part costs nothing, so only 5 gold is taken.
            Assert.True(price.Pay(player).Success);
            Assert.Equal(5, player.Read<int>("money/gold"));
            // An empty list of prices, and likewise of rewards, succeeds.
            Assert.True(new AndPrice { Prices = new List<Price>() }.Pay(player).Success);
            Assert.True(new AndReward { Rewards = new List<Reward>() }.Award(player).Success);
        }

        [Fact]
        public void Roulette_never_draws_a_zero_weight_variant()
        {
            var player = new TestPlayer(JObject.Parse("{'randoms': {'root': 7}, 'money': {'gold': 0, 'silver': 0}}"));
            var roulette = new RouletteReward { Random = "x", Rewards = new List<Reward>
            {
                new WeightReward { Weight = 0, Reward = new MoneyReward { Kind = "gold", Value = 1 } },
                new WeightReward { Weight = 1, Reward = new MoneyReward { Kind = "silver", Value = 1 } },
            } };
            Assert.True(roulette.Award(player).Success);
            // Only the weight-1 silver variant can be drawn, so gold stays at 0.
            Assert.Equal(0, player.Read<int>("money/gold"));
            // A roulette with no variants still reports success.
            Assert.True(new RouletteReward { Random = "x", Rewards = new List<Reward>() }.Award(player).Success);
        }
    }
}
