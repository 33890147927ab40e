/*
 * Carries a broadside shot in 4 bytes: the 16-bit code, the player id, the broadside byte and the
 * ammo type byte.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Events
{
    public class ShootEvent: BattleEvent
    {
        public ShootEvent()
            : base(GameplayEvents.ShootEvent)
        {
        }

        public Broadside Broadside { get; set; }

        public CannonballType AmmoType { get; set; }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                // Each enum is narrowed to a single byte.
                writer.Write((byte) Broadside);
                writer.Write((byte) AmmoType);

                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                // Reads the four fields in write order; fewer than 4 bytes throws
                // EndOfStreamException.
                EventCode = (GameplayEvents) reader.ReadInt16();
                PlayerId = reader.ReadByte();
                Broadside = (Broadside) reader.ReadByte();
                AmmoType = (CannonballType) reader.ReadByte();
            }
        }
    }
}
