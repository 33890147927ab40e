/*
 * Tests the battle wire format and the client-side action checks without a server. The first test
 * round-trips every message type through Serialize and Deserialize. The others build a WorldEntity
 * or a bare ActorEntity by hand and check which shots, hits and consumables the client lets
 * through and what they cost.
 */
using System;
using System.Collections.Generic;
using Common.Client.Battle;
using Warship.Runtime.Data;
using Warship.Runtime.Data.Ship;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;
using Warship.Runtime.Events;
using Warship.Runtime.Events.Start;
using Warship.Runtime.Operations;
using Warship.Runtime.State.Resources;
using Xunit;

namespace Game.Tests.Core
{
    public class BattleTests
    {
        [Fact]
        public void Battle_messages_decode_to_what_was_encoded()
        {
            // Nested ship values are set so that the SpawnEvent round trip covers a ShipEntity
            // payload.
            var ship = new ShipEntity { Id = 3 };
            ship.Hull.Health = 900;
            ship.Sail.MaxSpeed = 12.5;
            ship.Main.Damage = 20;
            var messages = new IBattleEvent[]
            {
                new GatheringEvent { PlayerId = 1, LeftTime = 30 },
                new LoadingEvent { PlayerId = 1, LeftTime = 10, Ships = new[] { 1, 3 } },
                new SpawnEvent { PlayerId = 2, Team = Team.TeamB, Index = 4, Position = new Position(-5, 7), Data = ship },
                new StartEvent { LeftTime = 300, Bots = new byte[] { 2, 5 } },
                new ShootEvent { PlayerId = 1, Broadside = Broadside.Left, AmmoType = CannonballType.Chain },
                new HitEvent { PlayerId = 1, TargetPlayerId = 2, ShotDistance = 150, Part = PartType.Sail, AmmoType = CannonballType.Bomb },
                new ConsumeEvent { PlayerId = 1, ConsumeType = ConsumeType.Sailcloth },
                new OnConsumeEvent { PlayerId = 1, StartTime = 12345, ConsumeType = ConsumeType.Plank },
                new HealthEvent { PlayerId = 1, TargetPlayerId = 2, Part = PartType.Hull, Health = 640 },
                new DestroyEvent { PlayerId = 1, TargetPlayerId = 2 },
                new StatsEvent { PlayerId = 1, Damage = 500, Kills = 2 },
                new FinishEvent { PlayerId = 1, Win = true, Damage = 500, Kills = 2 },
                new LeaveEvent { PlayerId = 2 },
                new MoveOperation { PlayerId = 1, Position = new Position(100, -200) },
                new ReadyOperation { PlayerId = 1 },
                new EnteredOperation { PlayerId = 1, BattleToken = "token" },
            };
            foreach (var message in messages)
            {
                var bytes = message.Serialize();
                // Activator.CreateInstance needs a public parameterless constructor on each type.
                // Comparing the copy's bytes with the original's avoids needing equality on every
                // event type.
                var copy = (IBattleEvent) Activator.CreateInstance(message.GetType());
                copy.Deserialize(bytes);
                Assert.Equal(bytes, copy.Serialize());
            }
        }

        [Fact]
        public void Only_inputs_the_world_allows_are_sent()
        {
            var sent = new List<string>();
            var dispatcher = new EventDispatcher((code, ev) => sent.Add(code + " " + ev.GetType().Name));
            var ball = new CannonballAttribute { Speed = 100 };
            var cannonballs = new CannonballTypes { Normal = ball, Chain = ball, Bomb = ball, Support = ball };
            // The same resource entry fills all three consumable slots; the second Plank below
            // falls inside its reload.
            var consumable = new ConsumableResource { Duration = 5, Reload = 20, Amount = 30 };
            var world = new WorldEntity(new List<ConsumableResource> { consumable, consumable, consumable }, cannonballs);
            // Each side has one cannon and the main guns have a reload of 60, so a side fires once
            // and then refuses.
            var side = new FiringSector { CannonCount = 1 };
            var ship = new ShipEntity { Id = 1, FiringSectors = new FiringSectors { Front = side, Back = side, Left = side, Right = side } };
            ship.Main.Reload = 60;
            ship.Main.MaxRange = 300;
            // Only actor 1 is added, so actor 2, the hit target, is not in the world.
            world.AddPlayer(1, new ActorEntity(ship, new Ammo(), new Consumables { Plank = 5 }, new Buffs()), new Position(0, 0));
            var actions = new ActionController(world, dispatcher);

            // Trace: Left fires, and Left again is refused while it reloads. Right has its own
            // reload and fires. The Bomb shot is refused, and so is the shot from the unknown
            // actor 9.
            Assert.True(actions.Shoot(1, Broadside.Left, CannonballType.Normal));
            Assert.False(actions.Shoot(1, Broadside.Left, CannonballType.Normal));
            Assert.True(actions.Shoot(1, Broadside.Right, CannonballType.Normal));
            Assert.False(actions.Shoot(1, Broadside.Front, CannonballType.Bomb));
            Assert.False(actions.Shoot(9, Broadside.Front, CannonballType.Normal));
            // Only the Normal hit is sent; the Chain hit, whose ammo type no fired shot used, is
            // dropped. Target 2 is not checked, since its HitEvent still goes out.
            actions.Hit(1, 2, PartType.Hull, 100, CannonballType.Normal);
            actions.Hit(1, 2, PartType.Hull, 100, CannonballType.Chain);
            // There are 5 Planks in stock, but the second use falls in the cooldown, so only one
            // ConsumeEvent is sent.
            actions.Consume(1, ConsumeType.Plank);
            actions.Consume(1, ConsumeType.Plank);
            actions.Ready(1);
            actions.Entered(1, "token");

            // Gameplay events go out with code 5, Ready with 3 and Entered with 4, each in call
            // order.
            Assert.Equal(new[]
            {
                "5 ShootEvent", "5 ShootEvent", "5 HitEvent", "5 ConsumeEvent", "3 ReadyOperation", "4 EnteredOperation"
            }, sent);
        }

        [Fact]
        public void A_bomb_shot_the_broadside_refuses_keeps_the_bomb()
        {
            var side = new FiringSector { CannonCount = 1 };
            var ship = new ShipEntity { Id = 1, FiringSectors = new FiringSectors { Front = side, Back = side, Left = side, Right = side } };
            ship.Main.Reload = 60;
            var ammo = new Ammo { Bomb = 2 };
            var actor = new ActorEntity(ship, ammo, new Consumables(), new Buffs());

            // The second call differs only in its third argument and is refused. The bomb count
            // drops from 2 to 1 only, so a refused shot costs no ammo.
            Assert.True(actor.Shoot(Broadside.Left, CannonballType.Bomb, 1, 1000));
            Assert.False(actor.Shoot(Broadside.Left, CannonballType.Bomb, 2, 1000));
            Assert.Equal(1, ammo.Bomb);
        }
    }
}
