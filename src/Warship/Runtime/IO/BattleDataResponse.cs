/*
 * A response carrying battle setup data: consumables, cannonball types, the fleet as a list of
 * item lists, the map and the mode.
 */
using System.Collections.Generic;
using Warship.Runtime.Data;
using Warship.Runtime.Data.Map;

namespace Warship.Runtime.IO
{
    public class BattleDataResponse
    {
        public BattleDataResponse()
        {
        }

        public List<ConsumableResource> Consumables { get; set; }

        public CannonballTypes Cannonballs { get; set; }

        public List<List<FleetItemData>> Fleet { get; set; }

        public MapData Map { get; set; }

        public BattleModeData Mode { get; set; }
    }
}
