/*
 * Confirms that a consumable took effect, with its start time, in 8 bytes: the code (2), player id
 * (1), 32-bit start time and consume type byte.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Events
{
    public class OnConsumeEvent: BattleEvent
    {
        public OnConsumeEvent()
            : base(GameplayEvents.OnConsumeEvent)
        {
        }

        public int StartTime { get; set; }

        public ConsumeType ConsumeType { get; set; }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                // The start time sits between the player id and the type, so a reader takes 4
                // bytes starting at offset 3.
                writer.Write(StartTime);
                writer.Write((byte) ConsumeType);

                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                EventCode = (GameplayEvents) reader.ReadInt16();
                PlayerId = reader.ReadByte();
                // The order must stay in step with Serialize; swapping the time and type reads
                // garbage.
                StartTime = reader.ReadInt32();
                ConsumeType = (ConsumeType) reader.ReadByte();
            }
        }
    }
}
