/*
 * Operation 4 carries a battle token. It writes a code byte and a player id byte, then the token
 * as a length-prefixed UTF-8 string.
 */
using System.IO;

namespace Warship.Runtime.Operations
{
    public class EnteredOperation : Operation
    {
        public EnteredOperation()
            : base(4)
        {
        }

        public string BattleToken { get; set; }

        public override byte[] Serialize()
        {
            using (var mStream = new MemoryStream())
            {
                var writer = new BinaryWriter(mStream);

                writer.Write(EventCode);
                writer.Write(PlayerId);
                // BinaryWriter prefixes the string with its byte length in 7-bit encoded form, and
                // ReadString relies on that prefix.
                writer.Write(BattleToken);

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
                BattleToken = reader.ReadString();
            }
        }
    }
}
