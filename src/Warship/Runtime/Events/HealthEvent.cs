/*
 * Reports one part's health for a target in 9 bytes: the 16-bit code, the player id, the target
 * id, a 32-bit health value and a part byte.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Events
{
    public class HealthEvent: BattleEvent
    {
        public HealthEvent() : base(GameplayEvents.HealthEvent) { }

        public byte TargetPlayerId { get; set; }

        public int Health { get; set; }

        public PartType Part { get; set; }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                writer.Write(TargetPlayerId);
                // Health goes out as a full 32-bit int, between the two ids and the part byte.
                writer.Write(Health);
                writer.Write((byte) Part);

                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] param)
        {
            using (var reader = new BinaryReader(new MemoryStream(param)))
            {
                // Field order and widths mirror Serialize. Reading fewer than 9 bytes throws
                // EndOfStreamException.
                EventCode = (GameplayEvents) reader.ReadInt16();
                PlayerId = reader.ReadByte();
                TargetPlayerId = reader.ReadByte();
                Health = reader.ReadInt32();
                Part = (PartType) reader.ReadByte();
            }
        }
    }
}
