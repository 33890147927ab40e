/*
 * Request that names a command and its list of parameters.
 */
namespace Warship.Models.IO
{
    using System.Collections.Generic;

    public class CommandRequest
    {
        public string command { get; set; }
        public List<object> parameters { get; set; }
    }
}
