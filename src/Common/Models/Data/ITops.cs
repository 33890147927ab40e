/*
 * Looks up a top's state by name and enters a player into a named top.
 */
using Common.Models.Top;

namespace Common.Models.Data
{
    public interface ITops
    {
        TopState GetTop(string topName);

        bool Enter(IPlayerData player, string topName);
    }
}
