/*
 * Announces that a player used a consumable, in 4 bytes: the 16-bit event code, the player id byte
 * and the consume type byte.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Events
{
    public class ConsumeEvent: BattleEvent
    {
        public ConsumeEvent()
            : base(GameplayEvents.ConsumeEvent)
        {
        }

        public ConsumeType ConsumeType { get; set; }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                writer.Write((byte) ConsumeType);

                // Flush pushes any bytes the writer holds into the stream before ToArray copies
                // them.
                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                // The code read here overwrites the one set by the constructor. Fewer than 4 bytes
                // makes a read throw EndOfStreamException.
                EventCode = (GameplayEvents) reader.ReadInt16();
                PlayerId = reader.ReadByte();
                ConsumeType = (ConsumeType) reader.ReadByte();
            }
        }
    }
}
