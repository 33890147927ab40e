/*
 * Contract for items carrying a settable integer Sort value.
 */
namespace Warship.Models.Data
{
    public interface ISortable
    {
        int Sort { get; set; }
    }
}
