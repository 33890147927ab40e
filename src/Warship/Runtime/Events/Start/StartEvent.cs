/*
 * Starts the battle with a time left and a byte list of bots. The layout is the 16-bit code, a
 * 32-bit time, a 32-bit count and one byte per bot, with no player id.
 */
using System.IO;

namespace Warship.Runtime.Events.Start
{
    public class StartEvent: BattleEvent
    {
        public StartEvent() : base(GameplayEvents.Start) { }

        public int LeftTime { get; set; }

        public byte[] Bots { get; set; }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((short) EventCode);
                writer.Write(LeftTime);

                // The count is a full 32-bit int, unlike the 16-bit count in LoadingEvent.
                writer.Write(Bots.Length);

                foreach (var bot in Bots)
                {
                    writer.Write(bot);
                }

                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                EventCode = (GameplayEvents) reader.ReadInt16();
                LeftTime = reader.ReadInt32();

                var botsLength = reader.ReadInt32();
                // A zero or negative count returns early with Bots set to an empty array.
                if (botsLength <= 0)
                {
                    Bots = new byte[0];
                    return;
                }

                var stream = reader.BaseStream;
                // A count larger than the bytes left is rejected before allocating. A count of
                // 1000 with 3 bytes remaining throws EndOfStreamException instead of allocating
                // 1000 bytes.
                if (botsLength > stream.Length - stream.Position)
                {
                    throw new EndOfStreamException();
                }

                Bots = new byte[botsLength];
                for (var i = 0; i < botsLength; i++)
                {
                    Bots[i] = reader.ReadByte();
                }
            }
        }
    }
}
