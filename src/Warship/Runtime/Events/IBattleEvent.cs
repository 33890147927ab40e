/*
 * Battle event contract: a player id plus conversion to and from bytes.
 */
namespace Warship.Runtime.Events {
    public interface IBattleEvent {
        byte PlayerId { get; }
        byte[] Serialize();
        void Deserialize(byte[] data);
    }
}
