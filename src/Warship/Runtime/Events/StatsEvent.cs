/*
 * Reports a player's running damage and kills in 11 bytes: the code (2), the player id (1), then
 * damage and kills as 32-bit ints.
 */
using System.IO;

namespace Warship.Runtime.Events
{
    public class StatsEvent: BattleEvent
    {
        public StatsEvent() : base(GameplayEvents.StatsEvent) { }

        public int Damage { get; set; }

        public int Kills { get; set; }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                writer.Write(Damage);
                writer.Write(Kills);

                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                // Reads back in the same order and widths that Serialize wrote.
                EventCode = (GameplayEvents) reader.ReadInt16();
                PlayerId = reader.ReadByte();
                Damage = reader.ReadInt32();
                Kills = reader.ReadInt32();
            }
        }
    }
}
