/*
 * Names a ship by integer id and gives a Min/Max BotPartData range for each of its five parts.
 */
namespace Warship.Models.Data.Bot
{
  public class BotShipData
  {
    public int Ship { get; set; }
    public BotPartData Handweel { get; set; }
    public BotPartData Hull { get; set; }
    public BotPartData Sail { get; set; }
    public BotPartData Main { get; set; }
    public BotPartData Support { get; set; }
  }
}
