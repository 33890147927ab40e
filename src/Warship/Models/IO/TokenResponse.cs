/*
 * Token pair response, each token with its own expires_in value.
 */
namespace Warship.Models.IO
{
    public class TokenResponse
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public string refresh_token { get; set; }
        public int refresh_expires_in { get; set; }
    }
}
