/*
 * Main battery settings: an integer Gunbattery value and data for two cannon types.
 */
namespace Warship.Models.Data.Ship
{
  public class MainData
  {
    public int Gunbattery      { get; set; }
    public CannonData Ft42     { get; set; }
    public CannonData Ft36     { get; set; }
  }
}
