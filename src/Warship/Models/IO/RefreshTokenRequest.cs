/*
 * Request that carries a refresh token to get new tokens.
 */
namespace Warship.Models.IO
{
    public class RefreshTokenRequest
    {
        public string refresh_token { get; set; }
    }
}
