/*
 * Request that links an external token to an access token, with a replace flag.
 */
namespace Warship.Models.IO
{
    public class ConnectRequest
    {
        public string access_token { get; set; }
        public string extern_token { get; set; }
        public bool replace { get; set; }
    }
}
