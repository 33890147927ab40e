/*
 * Extension methods that write a ship's numeric stats to a binary stream and read them back in the
 * same fixed order, 72 bytes in all.
 */
using System.IO;
using Warship.Runtime.Entity.Ship;

namespace Warship.Runtime.Events
{
    public static class Serializer
    {
        /// <summary>
        /// Writes Id, Health, Durability (ints), MaxSpeed (double) and TurnTime (int). Then, for
        /// main and then support, it writes damage and reload (doubles) and effective and max range
        /// (ints). Category and FiringSectors are not written.
        /// </summary>
        public static void Serialize(this ShipEntity ship, BinaryWriter bw)
        {
            bw.Write(ship.Id);
            bw.Write(ship.Hull.Health);
            bw.Write(ship.Sail.Durability);
            bw.Write(ship.Sail.MaxSpeed);
            bw.Write(ship.Handweel.TurnTime);
            bw.Write(ship.Main.Damage);
            bw.Write(ship.Main.Reload);
            bw.Write(ship.Main.EffectiveRange);
            bw.Write(ship.Main.MaxRange);
            bw.Write(ship.Support.Damage);
            bw.Write(ship.Support.Reload);
            bw.Write(ship.Support.EffectiveRange);
            bw.Write(ship.Support.MaxRange);
        }

        /// <summary>
        /// Fills the existing parts in place, so Hull, Sail, Handweel, Main and Support must
        /// already exist, as they do after new ShipEntity(). Any change of order here must be
        /// matched in Serialize.
        /// </summary>
        public static void Deserialize(this ShipEntity ship, BinaryReader br)
        {
            ship.Id = br.ReadInt32();
            ship.Hull.Health = br.ReadInt32();
            ship.Sail.Durability = br.ReadInt32();
            ship.Sail.MaxSpeed = br.ReadDouble();
            ship.Handweel.TurnTime = br.ReadInt32();
            ship.Main.Damage = br.ReadDouble();
            ship.Main.Reload = br.ReadDouble();
            ship.Main.EffectiveRange = br.ReadInt32();
            ship.Main.MaxRange = br.ReadInt32();
            ship.Support.Damage = br.ReadDouble();
            ship.Support.Reload = br.ReadDouble();
            ship.Support.EffectiveRange = br.ReadInt32();
            ship.Support.MaxRange = br.ReadInt32();
        }
    }
}
