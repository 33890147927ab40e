/*
 * Holds one integer for each named ship part (Main, Support, Handweel, Hull, Sail) and carries no
 * behaviour.
 */
using Newtonsoft.Json;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Utils;

namespace Warship.Runtime.State
{
    public class ShipEntityState
    {
        public int Main { get; set; }
        public int Support { get; set; }
        public int Handweel { get; set; }
        public int Hull { get; set; }
        public int Sail { get; set; }
    }
}
