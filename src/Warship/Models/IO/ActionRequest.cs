/*
 * Request that names a data path, an event name and its parameters.
 */
using System.Collections.Generic;

namespace Warship.Models.IO
{
    public class ActionRequest
    {
        public string path { get; set; }
        public string event_name { get; set; }
        public List<object> parameters { get; set; }
    }
}
