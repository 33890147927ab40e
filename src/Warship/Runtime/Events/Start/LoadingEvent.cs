/*
 * Sends a list of ship ids with a time left. The layout is the code (2), the player id (1), a
 * 32-bit time, a 16-bit count and then one 16-bit entry per ship.
 */
using System.IO;

namespace Warship.Runtime.Events.Start
{
    public class LoadingEvent: BattleEvent
    {
        public LoadingEvent() : base(GameplayEvents.Loading) { }

        public int[] Ships { get; set; }

        public int LeftTime { get; set; }

        public override byte[] Serialize()
        {
            using(var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                writer.Write(LeftTime);
                // The count and ids are cast to short, which keeps only their low 16 bits, so an
                // id of 70000 comes back as 4464.
                writer.Write((short) Ships.Length);

                foreach (var ship in Ships)
                {
                    writer.Write((short) ship);
                }

                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                EventCode = (GameplayEvents)reader.ReadInt16();

                PlayerId = reader.ReadByte();
                LeftTime = reader.ReadInt32();

                // The length prefix sizes the array; a count of zero gives an empty array.
                var length = reader.ReadInt16();
                Ships = new int[length];

                for (int i = 0; i < length; i++)
                {
                    Ships[i] = reader.ReadInt16();
                }
            }
        }
    }
}
