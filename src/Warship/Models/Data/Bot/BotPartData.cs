/*
 * Holds a Min and Max integer pair for one bot ship part.
 */
namespace Warship.Models.Data.Bot
{
  public class BotPartData
  {
    public int Min { get; set; }
    public int Max { get; set; }
  }
}
