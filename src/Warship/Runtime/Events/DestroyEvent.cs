/*
 * Reports a destroyed target in 4 bytes: the 16-bit event code, the acting player id and the
 * target player id.
 */
using System.IO;

namespace Warship.Runtime.Events
{
    public class DestroyEvent: BattleEvent
    {
        public DestroyEvent() : base(GameplayEvents.DestroyEvent) { }

        public byte TargetPlayerId { get; set; }

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var writer = new BinaryWriter(ms);

                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                writer.Write(TargetPlayerId);

                writer.Flush();

                return ms.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                // Fields are read in write order, and a shorter array throws EndOfStreamException.
                EventCode = (GameplayEvents) reader.ReadInt16();
                PlayerId = reader.ReadByte();
                TargetPlayerId = reader.ReadByte();
            }
        }
    }
}
