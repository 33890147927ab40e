/*
 * Trigger fields: the path of its state, the reference it reads and its Value.
 */
namespace Warship.Models.Data.Triggers
{
  public class ReferenceTrigger : Trigger, IDatabaseReference
  {
    public string Path { get; set; }
    public string Reference { get; set; }
    public int Value { get; set; }
  }
}
