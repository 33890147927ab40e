/*
 * Indexes per-level part data; reading past the last level yields default instead of throwing,
 * while writes go straight to the list.
 */
namespace Warship.Models.Data.Ship
{
  public abstract class LevelsData<TData>
  {
    protected LevelsData()
    {
    }

    public PartLevels<TData> Levels { get; set; }

    public TData this[int i]
    {
      get
      {
        if (i >= Levels.Count)
        {
          return default(TData);
        }

        return Levels[i];
      }
      set { Levels[i] = value; }
    }
  }
}
