using Common.Models.Data;
using Warship.Models.Data.Effects;
using Warship.Models.Data.Ship;
using Warship.Models.State.ShipState;
using Warship.Runtime.Entity.Ship;

namespace Warship.Models.Builders
{
    public static class BattleEntityBuilder
    {
        /// <summary>
        /// Turns the ship's part and cannon levels into entity stats, then applies the effects of
        /// its flag and skin. A level that is still upgrading counts as the one before it.
        /// </summary>
        public static void FillShip(IPlayerData player, WarshipData data, StateShip state, ShipEntity ship)
        {
            ship.Id = data.Id;
            ship.Category = data.Category;
            ship.FiringSectors = data.FiringSectors;

            ship.Hull.Health = data.Hull[state.Hull.GetLevel(player)].Health;
            ship.Handweel.TurnTime = data.Handweel[state.Handweel.GetLevel(player)].TurnTime;
            var sail = data.Sail[state.Sail.GetLevel(player)];
            ship.Sail.MaxSpeed = sail.MaxSpeed;
            ship.Sail.Durability = sail.Durability;

            // The installed mount names which of the two cannon types is in use.
            ship.Main = state.Main.Installed == "ft36"
                ? CannonStats(player, data.Main.Ft36, state.Main.Ft36)
                : CannonStats(player, data.Main.Ft42, state.Main.Ft42);

            var support = state.Support.Installed == "ft8"
                ? CannonStats(player, data.Support.Ft8, state.Support.Ft8)
                : CannonStats(player, data.Support.Ft14, state.Support.Ft14);
            ship.Support.EffectiveRange = support.EffectiveRange;
            ship.Support.MaxRange = support.MaxRange;
            ship.Support.Damage = support.Damage;
            ship.Support.Reload = support.Reload;

            ApplyEffects(player, state, ship);
        }

        /// <summary>
        /// Applies the effects of the ship's flag and skin (the "effects" handbook lists, indexed
        /// by the installed flag and skin) to a ShipEntity or a MultiplierAward; each effect acts
        /// only on the kind of object it knows.
        /// </summary>
        public static void ApplyEffects(IPlayerData player, StateShip state, object target)
        {
            var effects = player.Handbook.Read<EffectsData>("effects");
            effects.Flags[state.Flag].Effect?.Apply(target);
            effects.Skins[state.Skin].Effect?.Apply(target);
        }

        /// <summary>
        /// The four stats of a cannon type at the state's levels (each characteristic list is
        /// indexed by level), carried in a MainEntity for either battery; the support battery's
        /// are copied into its SupportEntity.
        /// </summary>
        private static MainEntity CannonStats(IPlayerData player, CannonData data, CannonState state)
        {
            var range = data.Range[state.Range.GetLevel(player)];
            return new MainEntity
            {
                EffectiveRange = range.Effective,
                MaxRange = range.Maximum,
                Damage = data.Damage[state.Damage.GetLevel(player)].Value,
                Reload = data.Reload[state.Reload.GetLevel(player)].Value
            };
        }
    }
}
