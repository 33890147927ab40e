/*
 * Announces a spawn as the code (2), player id, team, index, X and Y (2 each), followed by the
 * ship's 72-byte stats block from Serializer, 81 bytes in total.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;

namespace Warship.Runtime.Events.Start
{
    public class SpawnEvent: BattleEvent
    {
        public SpawnEvent() : base(GameplayEvents.Spawn) { }

        public Team Team { get; set; }

        public int Index { get; set; }

        public Position Position { get; set; }

        public ShipEntity Data { get; set; }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);

                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                writer.Write((byte) Team);
                // Index is narrowed to a byte, so 300 is sent as 44.
                writer.Write((byte) Index);
                writer.Write(Position.X);
                writer.Write(Position.Y);

                // Position and Data must be set. The ship block comes last and must stay after the
                // coordinates in Deserialize.
                Data.Serialize(writer);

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
                Team = (Team) reader.ReadByte();
                Index = reader.ReadByte();

                Position = new Position()
                {
                    X = reader.ReadInt16(),
                    Y = reader.ReadInt16(),
                };

                // A fresh ShipEntity supplies the part objects that Deserialize fills, while
                // Category and FiringSectors keep their defaults.
                Data = new ShipEntity();
                Data.Deserialize(reader);
            }
        }
    }
}
