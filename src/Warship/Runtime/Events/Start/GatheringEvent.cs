/*
 * Sends the remaining gathering time in 6 bytes: the 16-bit code, then the 32-bit time. Unlike
 * most events, it writes no player id.
 */
using System.IO;

namespace Warship.Runtime.Events.Start
{
    public class GatheringEvent: BattleEvent
    {
        public GatheringEvent() : base(GameplayEvents.Gathering) { }

        public int LeftTime { get; set; }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((short) EventCode);
                writer.Write(LeftTime);

                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                // Reads exactly what Serialize wrote, so PlayerId stays at its default.
                EventCode = (GameplayEvents) reader.ReadInt16();
                LeftTime = reader.ReadInt32();
            }
        }
    }
}
