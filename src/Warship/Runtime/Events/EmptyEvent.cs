/*
 * An event with only a code. It serializes to zero bytes, not even the code, and ignores any input
 * on deserialize.
 */
namespace Warship.Runtime.Events
{
    public class EmptyEvent: BattleEvent
    {
        public EmptyEvent(short eventType)
            : base((GameplayEvents) eventType)
        {
        }

        public override byte[] Serialize()
        {
            return new byte[0];
        }

        public override void Deserialize(byte[] data)
        {
        }
    }
}
