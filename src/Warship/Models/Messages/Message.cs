/*
 * Base message type: Apply returns a failed result unless a subclass overrides it, as
 * TopAwardMessage does.
 */
using Common.Models.Data;
using Common.Models.Results;

namespace Warship.Models.Messages
{
    public class Message : IMessage
    {
        public string Type { get; set; }

        public virtual ITransactionResult Apply(IPlayerData player, params object[] options)
        {
            return (TransactionResult) false;
        }
    }
}
