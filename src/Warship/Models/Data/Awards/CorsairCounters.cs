/*
 * Pairs a per-day reset counter with a capped amount counter.
 */
using Common.Models.Counter;

namespace Warship.Models.Data.Awards
{
  public class CorsairCounters
  {
    public ResetCounter PerDay { get; set; }
    public MaxCounter Amount { get; set; }
  }
}
