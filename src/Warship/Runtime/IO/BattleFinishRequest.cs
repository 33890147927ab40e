/*
 * An end-of-battle report of the ship, the mode and the player's statistics.
 */
namespace Warship.Runtime.IO
{
    public class BattleFinishRequest
    {
        public BattleFinishRequest()
        {
        }

        public int Ship { get; set; }

        public int Mode { get; set; }

        public BattleStatistics Statistics { get; set; }
    }
}
