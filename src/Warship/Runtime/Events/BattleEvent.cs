/*
 * Base for gameplay events that carry a 16-bit event code and a player id, and that turn into byte
 * arrays and back.
 */
namespace Warship.Runtime.Events
{
    public abstract class BattleEvent: IBattleEvent
    {
        protected BattleEvent(GameplayEvents eventCode)
        {
            EventCode = eventCode;
        }

        public abstract byte[] Serialize();
        public abstract void Deserialize(byte[] data);

        public GameplayEvents EventCode { get; protected set; }

        public ushort SequenceNumber { get; set; }
        public byte PlayerId { get; set; }

        /// <summary>
        /// A code absent from ReliabilitySettings yields false, the default that TryGetValue
        /// leaves.
        /// </summary>
        public static bool GetReliableSettings(short subCode)
        {
            bool rs;
            ReliabilitySettings.Reliabilities.TryGetValue(subCode, out rs);
            return rs;
        }

    }
}
