/*
 * Response that pairs player data with the issued tokens.
 */
namespace Warship.Models.IO
{
    public class AuthResponse
    {
        public object player { get; set; }
        public TokenResponse tokens { get; set; }
    }
}
