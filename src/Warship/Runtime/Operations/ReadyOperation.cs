/*
 * Operation 3 has no payload beyond its 2-byte header of code and player id.
 */
using System.IO;

namespace Warship.Runtime.Operations
{
    public class ReadyOperation: Operation
    {
        public ReadyOperation()
            : base(3)
        {
        }

        public override byte[] Serialize()
        {
            using (var mStream = new MemoryStream())
            {
                var writer = new BinaryWriter(mStream);

                writer.Write(EventCode);
                writer.Write(PlayerId);

                writer.Flush();

                return mStream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                // Any bytes after the header are ignored, and fewer than 2 bytes throws
                // EndOfStreamException.
                EventCode = reader.ReadByte();
                PlayerId = reader.ReadByte();
            }
        }
    }
}
