/*
 * TopStatePlayer adds nothing to CachedValue's EndTime and Value.
 */
namespace Warship.Models.Tops
{
    public class TopStatePlayer : CachedValue
    {
    }
}
