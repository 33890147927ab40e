/*
 * Login request that carries a single authorization code.
 */
namespace Warship.Models.IO
{
    public class AuthCodeLoginRequest
    {
        public string auth_code { get; set; }
    }
}
