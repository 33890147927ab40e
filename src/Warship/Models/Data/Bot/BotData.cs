/*
 * Describes a bot opponent: name, power, ship category, accuracy and its ship with per-part
 * Min/Max ranges.
 */
using Warship.Models.Data.Ship;
using Warship.Models.Data.Bot;

namespace Warship.Models.Data.Bot
{
  using Warship.Runtime.Data.Ship;

  public class BotData
  {
    public string Name { get; set; }
    public int Power { get; set; }
    public ShipCategory Category { get; set; }
    public double Accuracy { get; set; }
    public BotShipData Ship { get; set; }
  }
}
