/*
 * Pairs an integer step Value with a double Award amount.
 */
namespace Warship.Models.Data.Awards
{
    public class StepAward
    {
        public int Value { get; set; }
        public double Award { get; set; }
    }
}
