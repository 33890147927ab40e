namespace Common.Models.Data
{
    /// <summary>
    /// Root of an action tree. It has no members; callers cast it to the concrete root node.
    /// </summary>
    public interface IActionNode
    {
    }
}
