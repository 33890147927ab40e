/*
 * Holds the experience needed for a level and the reward tied to it.
 */
namespace Warship.Models.Data.Levels
{
  using Common.Models.Reward;

  public class LevelData
  {
    public int Exp { get; set; }
    public Reward Reward { get; set; }
  }
}
