/*
 * Checks the client's action queue. Actions run on a local profile are queued, posted as one batch
 * by Sync, and replayed on a second profile through ActionManager.Execute, which must produce the
 * same data. Both profiles come from separate loads of player.json and share the handbook and the
 * manager. TestPlayer's fixed clock keeps time-based actions equal between the two runs. The
 * second test holds POST replies with HeldPosts to see what a Sync sends while an earlier one is
 * still unanswered.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Client;
using Common.Client.Controllers;
using Common.Client.Data;
using Common.Client.Serializers;
using Common.Models.Results;
using Newtonsoft.Json.Linq;
using Warship.Models.Actions;
using Warship.Models.Data.Quests;
using Warship.Models.IO;
using Warship.Models.State;
using Xunit;

namespace Game.Tests.Core
{
    public class ActionTests
    {
        [Fact]
        public void Every_action_is_queued_with_its_path_and_replays_to_the_same_profile()
        {
            // FakeHttp answers handbook GETs at once and keeps only the body of the last POST,
            // which is the batch Sync sends.
            var http = new FakeHttp(Kit.Load("handbook.json"));
            var handbook = Kit.Handbook(http, new MemoryCache());
            var manager = new ActionManager(new ApiController(Kit.Domain, http, new UniversalAuthController(Kit.Domain, new MemoryCache(), http)));
            // Each Kit.Load parses the file again, so client and server start equal but share no
            // JSON objects.
            var client = new TestPlayer(Kit.Load("player.json"), handbook, manager);
            var server = new TestPlayer(Kit.Load("player.json"), handbook, manager);
            var root = (RootActions) manager.Root;

            // A refused action is not sent.
            Assert.False(root.ChangeName(client, "").Success);
            Dictionary<string, QuestData> quests;
            var results = new List<ITransactionResult>
            {
                root.ChangeShip(client, 2),
                root.ChangeName(client, "Captain"),
                root.ApplyMessages(client),
                root.Ships.Upgrade.UpgradePart(client, 1, "hull"),
                root.Ships.Upgrade.UpgradeWeapon(client, 1, "main", "ft42", "damage"),
                root.Ships.Part.BuyPremiumPart(client, 1, "main", "ft36"),
                root.Ships.Part.InstallPart(client, 1, "main", "ft36"),
                root.Market.BuyItem(client, "shop", "planks"),
                root.Chests.OpenChest(client, "bronze"),
                root.Procedures.RestoreResource(client, "buyMorale", "morale"),
                root.Awards.Daily.TakeDailyReward(client, true),
                root.Awards.Commercial.TakeReward(client),
                root.Awards.Corsair7.TakeReward(client),
                root.Awards.Corsair21.TakeReward(client),
                root.Awards.FreeGold.ViewCommercial(client),
                root.Awards.FreeGold.TakeReward(client),
                root.Battle.ApplyResult(client, true),
                root.Skins.BuySkin(client, 1, "flags", 1),
                root.Skins.InstallSkin(client, 1, "flags", 1),
                root.Tops.Init(client, "damage"),
                root.Tops.Enter(client, "damage"),
                root.Achievements.Check(client, "first"),
                root.DailyQuests.Update(client, out quests),
                root.DailyQuests.Replace(client, "win1"),
                root.DailyQuests.Execute(client, "win1"),
                root.Quests.Execute(client, "tutorial"),
            };
            for (var i = 0; i < results.Count; i++)
                Assert.True(results[i].Success, i + ": " + results[i].Message);

            manager.Sync();
            // Root-level actions have an empty path, which is why their entries in the expected
            // list start with a space.
            var sent = Json.Deserialize<List<ActionRequest>>(http.Posted);
            Assert.Equal(new[]
            {
                " change_current_ship", " change_name", " apply_messages", "/ships/upgrade upgrade_part",
                "/ships/upgrade upgrade_weapon", "/ships/part buy_premium", "/ships/part install_part", "/market buy_item",
                "/chests open", "/procedures restore_resource", "/awards/daily take", "/awards/commercial take",
                "/awards/corsair7 take", "/awards/corsair21 take", "/awards/freeGold view", "/awards/freeGold take",
                "/battle apply_result", "/skins buy_skin", "/skins install_skin", "/tops init", "/tops enter",
                "/achievements check", "/daily_quests update", "/daily_quests replace", "/daily_quests execute",
                "/quests execute",
            }, sent.Select(r => r.path + " " + r.event_name));

            foreach (var request in sent)
            {
                // Each request is replayed with its parameters as they came out of JSON, so the
                // replay also shows that the parameters survive serialization.
                var result = manager.Execute(server, request.path, request.event_name, request.parameters.ToArray());
                Assert.True(result.Success, request.path + " " + request.event_name + ": " + result.Message);
            }
            Assert.True(JToken.DeepEquals(client.Data, server.Data));
            // This stops a vacuous pass: the actions must actually have changed the profile.
            Assert.False(JToken.DeepEquals(client.Data, Kit.Load("player.json")));
            // The typed view reads the replayed profile, the day counter included.
            Assert.Equal(1, Json.ToObject<Player>(server.Data).Awards.Daily.Day);
            // An unknown path gives a failed result rather than an exception.
            Assert.False(manager.Execute(server, "/nowhere", "take").Success);
        }

        /// <summary>
        /// Keeps every POST body and holds its success reply until the test invokes it; GETs are
        /// never answered.
        /// </summary>
        private class HeldPosts : IHttpConnection
        {
            public readonly List<System.Action> Replies = new List<System.Action>();
            public readonly List<string> Posted = new List<string>();
            public void SendGet(string url, System.Action<string> ok, System.Action<string> fail) { }
            public void SendGet(string url, string header, string value, System.Action<string> ok, System.Action<string> fail) { }
            public void SendPost(string url, string data, System.Action<string> ok, System.Action<string> fail) { Posted.Add(data); Replies.Add(() => ok("{\"success\":true}")); }
            public void SendPost(string url, string data, string header, string value, System.Action<string> ok, System.Action<string> fail) { SendPost(url, data, ok, fail); }
        }

        [Fact]
        public void A_sync_while_another_is_pending_keeps_the_actions_raised_since()
        {
            var http = new HeldPosts();
            var manager = new ActionManager(new ApiController(Kit.Domain, http, new UniversalAuthController(Kit.Domain, new MemoryCache(), http)));
            // A name change needs no handbook, so null is passed.
            var client = new TestPlayer(Kit.Load("player.json"), null, manager);
            var root = (RootActions) manager.Root;

            root.ChangeName(client, "A");
            // The first batch, holding A, is posted and its reply held, so the next Sync runs
            // while that batch is still pending.
            manager.Sync();
            root.ChangeName(client, "B");
            manager.Sync();
            root.ChangeName(client, "C");
            // The held replies are released in order and a final Sync is run. The batch it posts
            // must hold only C, with neither A nor B in it.
            http.Replies.ForEach(reply => reply());
            manager.Sync();
            var sent = Json.Deserialize<List<ActionRequest>>(http.Posted.Last());
            Assert.Equal(new[] { "C" }, sent.Select(r => (string) r.parameters[0]));
        }
    }
}
