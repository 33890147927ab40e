/*
 * Changes one ship stat by a relative amount: Kind picks the stat by one of the ShipKindEffect
 * names, and the stat becomes its old value times 1 plus Value. Only ShipEntity targets are
 * accepted; any other object, or a Kind not listed, makes Apply return false and leaves the ship
 * unchanged. The range kind scales both the effective and the maximum range of the main battery.
 */
namespace Warship.Models.Data.Effects
{
    using System.Collections.Generic;
    using Warship.Runtime.Entity.Ship;

    /// <summary>
    /// Kind values matched in ShipEffect.Apply; each maps to one ship stat, except range, which
    /// maps to two.
    /// </summary>
    public class ShipKindEffect
    {
        public const string Range = "range";
        public const string Reload = "reload";
        public const string Damage = "damage";
        public const string Health = "health";
        public const string Durabulity = "sailhealth";
        public const string MaxSpeed = "maxspeed";
        public const string Turntime = "turntime";
    }

    public class ShipEffect : Effect
    {
        private static Dictionary<string, int> aks;

        public string Kind { get; set; }
        public double Value { get; set; }

        public override bool Apply(object sub)
        {
            var ship = sub as Warship.Runtime.Entity.Ship.ShipEntity;
            if (ship == null)
            {
                return false;
            }

            switch (Kind)
            {
            case ShipKindEffect.Range: 
                ship.Main.EffectiveRange = this.Mult(ship.Main.EffectiveRange); 
                ship.Main.MaxRange = this.Mult(ship.Main.MaxRange); 
                break;
            case ShipKindEffect.Reload: 
                ship.Main.Reload = this.Mult(ship.Main.Reload);
                break;
            case ShipKindEffect.Damage: 
                ship.Main.Damage = this.Mult(ship.Main.Damage);
                break;
            case ShipKindEffect.Health: 
                ship.Hull.Health = this.Mult(ship.Hull.Health);
                break;
            case ShipKindEffect.Durabulity: 
                ship.Sail.Durability = this.Mult(ship.Sail.Durability);
                break;
            case ShipKindEffect.MaxSpeed: 
                ship.Sail.MaxSpeed = this.Mult(ship.Sail.MaxSpeed);
                break;
            case ShipKindEffect.Turntime: 
                ship.Handweel.TurnTime = this.Mult(ship.Handweel.TurnTime);
                break;
            default:
                return false;
            }

            return true;
        }

        /// <summary>
        /// Integer stats are truncated toward zero after scaling: with Value 0.15 a stat of 10
        /// becomes 11, not 11.5.
        /// </summary>
        private int Mult(int oldValue)
        {
            return (int)(oldValue * (1.0 + this.Value));
        }

        /// <summary>
        /// Used where the stat is a double, so no truncation happens.
        /// </summary>
        private double Mult(double oldValue)
        {
            return oldValue * (1.0 + this.Value); 
        }
    }
}
