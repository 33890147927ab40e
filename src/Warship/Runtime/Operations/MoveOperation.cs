/*
 * Operation 2 sends a position in 6 bytes: the code, the player id, then X and Y as 16-bit values.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Operations
{
    public class MoveOperation: Operation
    {
        public MoveOperation()
            : base(2)
        {
        }

        public Position Position { get; set; }

        public override byte[] Serialize()
        {
            using (var mStream = new MemoryStream())
            {
                var writer = new BinaryWriter(mStream);

                writer.Write(EventCode);
                writer.Write(PlayerId);
                // Position must be set before serializing.
                writer.Write(Position.X);
                writer.Write(Position.Y);

                writer.Flush();

                return mStream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                EventCode = reader.ReadByte();
                PlayerId = reader.ReadByte();
                // A new Position is built from the two shorts in the order they were written, X
                // then Y.
                Position = new Position()
                {
                    X = reader.ReadInt16(),
                    Y = reader.ReadInt16()
                };
            }
        }
    }
}
