/*
 * Measures progress as the growth of the integer at Reference since a baseline stored at Path, and
 * is met once that growth reaches Value.
 */
namespace Warship.Models.Data.Triggers
{
  using Common.Models.Data;
  using Warship.Models.State.Quests;
  
  public class DynamicTrigger : ReferenceTrigger
  {
    public override bool Check(IPlayerData player)
    {
      return this.GetCurrent(player) >= this.Value;
    }
    
    /// <summary>
    /// If no baseline is stored yet, the current value becomes the baseline and 0 is returned; with
    /// baseline 57 and a counter of 62, progress is 5, so a Value of 5 is met.
    /// </summary>
    public int GetCurrent(IPlayerData player)
    {
      var current = player.Read<int>(Reference);
      
      var state = player.Read<TriggerState>(Path);
      if (state != null)
      {
        return current - state.Value;
      }

      state = new TriggerState { Value = current };
      player.Update(Path, state);

      return current - state.Value;
    }

    public override void Initialize(IPlayerData player, TriggerState newState)
    {
      var current = player.Read<int>(Reference);

      newState.Value = current;
      player.Update(Path, newState);
    }
  }
}
