/*
 * Describes a hit in 8 bytes: the code (2), shooter id (1), target id (1), shot distance (2), part
 * (1) and ammo type (1).
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Events
{
    public class HitEvent: BattleEvent
    {
        public HitEvent() : base(GameplayEvents.HitEvent) { }

        public byte TargetPlayerId { get; set; }

        public short ShotDistance { get; set; }

        public PartType Part { get; set; }

        public CannonballType AmmoType { get; set; }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                writer.Write(TargetPlayerId);
                // Distance is a 16-bit value, so it is limited to -32768 through 32767.
                writer.Write(ShotDistance);
                // Both enums are narrowed to one byte, so any value above 255 loses its high bits.
                writer.Write((byte) Part);
                writer.Write((byte) AmmoType);

                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using(var reader = new BinaryReader(new MemoryStream(data)))
            {
                // Reads back in the same order and widths that Serialize wrote.
                EventCode = (GameplayEvents) reader.ReadInt16();
                PlayerId = reader.ReadByte();
                TargetPlayerId = reader.ReadByte();
                ShotDistance = reader.ReadInt16();
                Part = (PartType) reader.ReadByte();
                AmmoType = (CannonballType) reader.ReadByte();
            }
        }
    }
}
