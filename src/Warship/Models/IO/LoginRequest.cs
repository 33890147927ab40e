/*
 * Login request that carries a username and a password.
 */
namespace Warship.Models.IO
{
    public class LoginRequest
    {
        public string username { get; set; }

        public string password { get; set; }
    }
}
