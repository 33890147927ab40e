namespace Warship.Models.Data.Procedure
{
  using Warship.Common.Models.Results;
  using Warship.Common.Models.Price;
  using Warship.Common.Models.Data;

  /// <summary>
  /// The price of restoring morale.
  /// </summary>
  public class RestoreMoraleData
  {
    public Price Price { get; set; }
  }
}
