/*
 * Builds ShipDummy objects for a player's ship in one of two ways. One way starts from the saved
 * ship state plus the handbook WarshipData. The other starts from a runtime ShipEntity. Both paths
 * go through FillShipDummy, which copies the state fields (battles, flags, skins) and the handbook
 * stats. The state-based path then calls BattleEntityBuilder.FillShip. The entity path instead
 * copies the parts from the entity and passes a temporary state whose Battles is -1.
 */
using Common.Models.Data;
using Warship.Models.Data.Ship;
using Warship.Models.Dummy;
using Warship.Models.State.ShipState;
using Warship.Runtime.Entity.Ship;

namespace Warship.Models.Builders
{
    public static class ShipDummyBuilder
    {
        public static ShipDummy MakeShipDummy(IPlayerData playerData, int shipId)
        {
            StateShip state = playerData.Read<StateShip>("ships/" + shipId);
            // A ship the player has no stored state for yields no dummy.
            if (state == null) return null;
            // A Battles count of exactly 0 also yields null, so only ships with a nonzero count
            // (including -1) get a dummy.
            if (state.Battles == 0) return null;

            var data = playerData.Handbook.Read<WarshipData>($"ships/{shipId}");
            return MakeShipDummy(playerData, data, state, shipId);
        }

        public static ShipDummy MakeShipDummy(IPlayerData player, ShipEntity entity)
        {
            var data = player.Handbook.Read<WarshipData>($"ships/{entity.Id}");
            var dummy = new ShipDummy {
                Id = entity.Id
            };
            dummy.Hull = entity.Hull;
            dummy.Handweel = entity.Handweel;
            dummy.Sail = entity.Sail;
            dummy.Main = entity.Main;
            dummy.Support = entity.Support;
            dummy.FiringSectors = data.FiringSectors;
            // The temporary state sets only Battles = -1, so Flags, Skins, Flag and Skin come from
            // a fresh StateShip rather than from player data.
            FillShipDummy(data, new StateShip {Battles = -1}, dummy);
            return dummy;
        }

        static void FillShipDummy(WarshipData data, StateShip state, ShipDummy ship)
        {
            ship.Battles = state.Battles;
            ship.Flags = state.Flags;
            ship.Skins = state.Skins;
            ship.Flag = state.Flag;
            ship.Skin = state.Skin;
            ship.Template = data.Template;
            ship.SpeedReaction = data.SpeedReaction;
            ship.TurnReaction = data.TurnReaction;
            ship.Mass = data.Mass;
            ship.Category = data.Category;
            ship.Rank = data.Rank;
            ship.Name = data.Name;
            ship.Info = data.Info;
            // data.Main and data.Support must be set in the handbook entry, or these reads throw.
            ship.Gunbattery = data.Main.Gunbattery;
            ship.SupportCount = data.Support.Count;
        }

        static ShipDummy MakeShipDummy(IPlayerData player, WarshipData data, StateShip state, int id)
        {
            var dummy = new ShipDummy {
                Id = id
            };
            FillShipDummy(data, state, dummy);
            BattleEntityBuilder.FillShip(player, data, state, dummy);
            return dummy;
        }
    }
}
