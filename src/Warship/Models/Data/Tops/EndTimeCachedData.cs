/*
 * Declares EndTimeCachedData, an empty class with no members.
 */
namespace Warship.Models.Data.Tops
{
    public class EndTimeCachedData
    {
    }
}
