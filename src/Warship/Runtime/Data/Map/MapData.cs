/*
 * Describes a map by name, info and template, plus its spawn points.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Warship.Runtime.Data.Map {
    public class MapData {
        public string Name { get; set; }
        public string Info { get; set; }
        public string Template { get; set; }
        public List<SpawnPoint> SpawnPoints { get; set; }
    }
}
