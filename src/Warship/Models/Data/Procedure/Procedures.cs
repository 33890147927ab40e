/*
 * Holds procedure settings, with BuyMorale as its only one.
 */
namespace Warship.Models.Data.Procedure
{
  using Common.Models.Results;
  using Common.Models.Data;

  public class Procedures
  {
    public RestoreMoraleData BuyMorale { get; set; }
  }
}
