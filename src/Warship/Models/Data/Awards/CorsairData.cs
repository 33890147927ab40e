/*
 * Extends BaseAwardData with the counters kept in CorsairCounters.
 */
namespace Warship.Models.Data.Awards
{
  public class CorsairData : BaseAwardData
  {
    public CorsairCounters Counters { get; set; }
  }
}
