/*
 * A request naming a single ship by an integer.
 */
namespace Warship.Runtime.IO
{
    public class BattleRequest
    {
        public BattleRequest()
        {
        }

        public int Ship { get; set; }
    }
}
