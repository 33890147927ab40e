/*
 * Login request that carries a single Google token.
 */
namespace Warship.Models.IO
{
    public class GoogleTokenLoginRequest
    {
        public string token { get; set; }
    }
}
