/*
 * Request that asks for a battle token using an access token.
 */
namespace Warship.Models.IO
{
    public class BattleTokenRequest
    {
        public string access_token { get; set; }
    }
}
