/*
 * Signals that a player left, in 3 bytes: the 16-bit event code and the player id.
 */
using System.IO;

namespace Warship.Runtime.Events
{
    public class LeaveEvent: BattleEvent
    {
        public LeaveEvent() : base(GameplayEvents.LeaveEvent) { }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((short) EventCode);
                writer.Write(PlayerId);

                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                // Only the header is read; any extra bytes are ignored.
                EventCode = (GameplayEvents) reader.ReadInt16();
                PlayerId = reader.ReadByte();
            }
        }
    }
}
