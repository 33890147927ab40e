/*
 * Drives the server's battle room end to end. Each test instance registers a fresh guest over
 * HTTP, fetches its battle token and makes ship 16 current. Enter then builds a room whose
 * outgoing events reach the client's BattleController and are collected in received. Tests act
 * either through client.Actions, which applies the client's own checks, or through Send, Shoot and
 * Hit, which push raw events past those checks. They then assert on the collected events and on
 * the profile the server stored. Enter must run before any send, because the room callback and
 * Send both use the room and client fields it sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Common.Client.Battle;
using Common.Client.Data;
using ExitGames.Client.Photon;
using GameServer;
using GameServer.Battle;
using Newtonsoft.Json.Linq;
using Warship.Models.Actions;
using Warship.Models.Data;
using Warship.Runtime;
using Warship.Runtime.Data;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Events;
using Warship.Runtime.Events.Start;
using Xunit;

namespace Game.Tests.Battle
{
    /// <summary>
    /// The battle room's rules, driven as a client drives it: a new player signed in on a server in a temp folder, with
    /// ship 16 (seven guns a side) in its stored profile, enters with its battle token; the room's events go to the
    /// game's own BattleController. Payloads the client's own checks would not send are built with the event
    /// classes and sent as they are.
    /// </summary>
    public sealed class RoomRulesTests : IClassFixture<RoomRulesTests.Backend>, IDisposable
    {
        /// <summary>One server for these tests, in a temp folder.</summary>
        public sealed class Backend : IDisposable
        {
            /// <summary>
            /// A new GUID per fixture keeps each run's data folder apart from those of earlier
            /// runs.
            /// </summary>
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "room-rules-" + Guid.NewGuid().ToString("N"));
            public readonly Server Server;

            public Backend()
            {
                Server = Server.Start(new ServerOptions { DataFolder = Folder });
            }

            /// <summary>The server runs to the end of the test run: its Dispose can end the process when its listening thread's end races Close.</summary>
            public void Dispose()
            {
                Directory.Delete(Folder, true);
            }
        }

        /// <summary>
        /// Actor numbers: Me is the client's own actor, and Bot is the first bot the room adds,
        /// which every test uses as its target.
        /// </summary>
        const byte Me = 1, Bot = 100;
        readonly Server server;
        readonly HttpClient http = new HttpClient();
        readonly string account, token;
        /// <summary>
        /// Holds every event the room sent to Me, as returned by the client's BattleController
        /// after executing it; tests read it through Received&lt;T&gt;.
        /// </summary>
        readonly List<BattleEvent> received = new List<BattleEvent>();
        BattleRoom room;
        BattleController client;
        PlayerData profile;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own guest account and
        /// token while all of them share the one server.
        /// </summary>
        public RoomRulesTests(Backend backend)
        {
            server = backend.Server;
            http.BaseAddress = new Uri(server.BaseUrl);
            // Registering answers with the new player's id and access token, and the token goes on
            // the default headers before the battle-token GET is made.
            var auth = Post("api/auth/register_guest", "{}");
            account = (string)auth["player"]["_id"];
            http.DefaultRequestHeaders.Add("Authorization", "Bearer " + auth["tokens"]["access_token"]);
            token = (string)JObject.Parse(http.GetStringAsync("api/auth/battle").Result)["battle_token"];
            // Ship 16 gets a copy of ship 1's stored entry and becomes current, before Enter reads
            // the profile back.
            server.ChangePlayer(account, player =>
            {
                player.Update("ships/16", player.Read<JObject>("ships/1"));
                player.Update("currentShip", 16);
            });
        }

        public void Dispose()
        {
            http.Dispose();
        }

        /// <summary>The client enters, the gathering time (none) passes, it is ready: the battle starts against bots 100 and up.</summary>
        void Enter(int maxPlayers)
        {
            // A gathering time and start time of 0 let the two Update calls in Enter pass through
            // those phases at once. MaxPlayers is the room size each test chooses, either 2 or 4.
            var properties = new Hashtable { { "mode", 1 }, { "map", 0 }, { "MaxPlayers", maxPlayers }, { "GatheringTime", 0 }, { "LoadingTime", 60 }, { "StartTime", 0 }, { "MatchTime", 600 } };
            // The callback keeps only messages addressed to Me. It reads client when a message
            // arrives, so client must be assigned before the room sends anything to Me.
            room = new BattleRoom(server, properties, (code, content, actors) =>
            {
                if (actors.Contains(Me))
                    received.Add(client.Execute(code, content));
            });
            // The profile is read after the constructor's change, so it holds ship 16. The last
            // test compares this client-side copy with the stored one.
            profile = server.ReadPlayer(account);
            var world = new WorldEntity(profile.Handbook.Read<WarshipResources>("resources").Consumables, profile.Handbook.Read<CannonballTypes>("cannonball_types"));
            // Whatever the client dispatches is serialized and handed to the room as sent by Me,
            // so client.Actions reaches the room by the same path as Send.
            client = new BattleController(token, world, new EventDispatcher((code, message) => room.EventReceived(Me, code, message.Serialize())));
            client.Mode = 1;
            client.Start(Me, profile);
            // Update runs after Entered and again after Ready so the room moves through its
            // phases; by the end, exactly one StartEvent must have reached the client.
            client.Actions.Entered(Me, token);
            room.Update();
            client.Actions.Ready(Me);
            room.Update();
            Assert.Single(Received<StartEvent>());
        }

        JObject Post(string path, string body)
        {
            return JObject.Parse(http.PostAsync(path, new StringContent(body, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// The event goes straight to the room with the gameplay operation code and skips the
        /// client's ActionController, so the room alone must refuse what it should not accept.
        /// </summary>
        void Send(BattleEvent message)
        {
            room.EventReceived(Me, BattleOperations.GameplayEvent, message.Serialize());
        }

        void Shoot(Broadside side)
        {
            Send(new ShootEvent { PlayerId = Me, Broadside = side, AmmoType = CannonballType.Normal });
        }

        /// <summary>
        /// The tests use a ShotDistance of 50 as close range and 400 as out of range.
        /// </summary>
        void Hit(byte target, short distance)
        {
            Send(new HitEvent { PlayerId = Me, TargetPlayerId = target, Part = PartType.Hull, ShotDistance = distance, AmmoType = CannonballType.Normal });
        }

        /// <summary>Broadsides fired and hitting at close range until the target is destroyed.</summary>
        void Sink(byte target)
        {
            // Each broadside keeps firing while the client's checks allow it; once Shoot returns
            // false because that side is reloading, the loop moves on to the other side. received
            // is filled inside the room callback, so the destroy check sees the result of each
            // hit.
            foreach (var side in new[] { Broadside.Left, Broadside.Right })
                while (!Received<DestroyEvent>().Any(e => e.TargetPlayerId == target) && client.Actions.Shoot(Me, side, CannonballType.Normal))
                    client.Actions.Hit(Me, target, PartType.Hull, 50, CannonballType.Normal);
            Assert.Contains(Received<DestroyEvent>(), e => e.PlayerId == Me && e.TargetPlayerId == target);
        }

        List<T> Received<T>()
        {
            return received.OfType<T>().ToList();
        }

        [Fact]
        public void Shots_while_reloading_or_out_of_range_do_no_damage()
        {
            // Trace: the first Front shot and the first hit count. The second Front shot arrives
            // while that side reloads, so the second hit must do nothing. The Back shot's hit at
            // 400 is out of range, so only one HealthEvent may result.
            Enter(2);
            Shoot(Broadside.Front);
            Shoot(Broadside.Front);
            Hit(Bot, 50);
            Hit(Bot, 50);
            Shoot(Broadside.Back);
            Hit(Bot, 400);

            // The stats must count exactly the hull health lost. With a spawn hull of H and a
            // reported health h, Damage is H - h, and h below H proves the first hit landed.
            var health = Assert.Single(Received<HealthEvent>());
            var hull = Received<SpawnEvent>().Single(e => e.PlayerId == Bot).Data.Hull.Health;
            Assert.InRange(health.Health, 0, hull - 1);
            Assert.Equal(hull - health.Health, Received<StatsEvent>().Single().Damage);
        }

        [Fact]
        public void A_consumable_is_refused_during_its_cooldown()
        {
            Enter(2);
            // Two Planks in a row are followed by a Sailcloth. The second Plank falls inside the
            // Plank cooldown while Sailcloth has its own, so exactly two OnConsumeEvents come
            // back, in that order.
            foreach (var consumable in new[] { ConsumeType.Plank, ConsumeType.Plank, ConsumeType.Sailcloth })
                Send(new ConsumeEvent { PlayerId = Me, ConsumeType = consumable });

            Assert.Equal(new[] { ConsumeType.Plank, ConsumeType.Sailcloth }, Received<OnConsumeEvent>().Select(e => e.ConsumeType));
        }

        [Fact]
        public void A_destroyed_ship_takes_no_more_hits()
        {
            // With four seats, other enemies are still afloat after Bot sinks, so no FinishEvent
            // is expected.
            Enter(4);
            Sink(Bot);
            // Taking the count after the sinking shows that the raw shot and hit which follow make
            // the room send nothing at all.
            var events = received.Count;
            Shoot(Broadside.Back);
            Hit(Bot, 50);

            Assert.Equal(events, received.Count);
            Assert.Equal(0, Received<HealthEvent>().Last().Health);
            Assert.Empty(Received<FinishEvent>());
        }

        [Fact]
        public void Sinking_the_last_enemy_wins_and_is_recorded_on_the_stored_profile_as_on_the_client()
        {
            Enter(2);
            // A plank and one bomb are spent through the client's checks before the sinking, so
            // the stored ammo and consumable counts show that both uses were recorded.
            client.Actions.Consume(Me, ConsumeType.Plank);
            Assert.True(client.Actions.Shoot(Me, Broadside.Front, CannonballType.Bomb));
            client.Actions.Hit(Me, Bot, PartType.Hull, 50, CannonballType.Bomb);
            Sink(Bot);

            Assert.True(Assert.Single(Received<FinishEvent>()).Win);
            // The server saved the battle outcome without any further client request, and the
            // client's own profile must match it on each listed path.
            var stored = server.ReadPlayer(account);
            Assert.Equal(1, stored.Read<int>("statistics/wins"));
            Assert.Equal(9, stored.Read<int>("ammo/bomb"));
            Assert.Equal(2, stored.Read<int>("consumables/plank"));
            foreach (var path in new[] { "statistics", "ammo", "consumables", "buffs", "battleResults/0/stats", "battleResults/0/ship", "battleResults/0/mode" })
                Assert.Equal(profile.Read<JToken>(path).ToString(), stored.Read<JToken>(path).ToString());

            // Both sides then apply the result: the client through BattleActions.Apply, the server
            // through the actions API with the parameter false. Money, experience, statistics and
            // battleResults must agree afterwards.
            BattleActions.Apply(profile);
            var body = new JArray(new JObject { { "path", "/battle" }, { "event_name", "apply_result" }, { "parameters", new JArray(false) } });
            Assert.True((bool)Post("api/player/actions", body.ToString())["success"]);
            stored = server.ReadPlayer(account);
            foreach (var path in new[] { "money", "experience", "statistics", "battleResults" })
                Assert.Equal(profile.Read<JToken>(path).ToString(), stored.Read<JToken>(path).ToString());
        }
    }
}
