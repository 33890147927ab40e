/*
 * One spawn point: team, X and Y coordinates, and rotation.
 */
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Data.Map {
    public class SpawnPoint {
        public Team Team { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
    }
}
