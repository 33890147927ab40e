/*
 * Base for client operations. Unlike BattleEvent, its code is a single byte, set by each
 * subclass's constructor.
 */
using Warship.Runtime.Events;

namespace Warship.Runtime.Operations
{
    public abstract class Operation: IBattleEvent
    {
        protected Operation(byte evCode)
        {
            EventCode = evCode;
        }

        public abstract byte[] Serialize();
        public abstract void Deserialize(byte[] data);

        public byte EventCode { get; protected set; }

        public byte PlayerId { get; set; }
    }
}
