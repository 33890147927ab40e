/*
 * Pairs Attach, which takes a PlayerData, with a Detach that takes no arguments.
 */
namespace Common.Client.Data
{
    public interface IQuestLinteners
    {
        void Attach(PlayerData player);
        void Detach();
    }
}
