/*
 * A request holding two integer selectors, Map and Mode.
 */
namespace Warship.Runtime.IO
{
    public class BattleDataRequest
    {
        public BattleDataRequest()
        {
        }

        public int Map { get; set; }

        public int Mode { get; set; }
    }
}
