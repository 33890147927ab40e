/*
 * Groups ship actions without adding any of its own: it only hosts the upgrade and part child
 * nodes.
 */
namespace Warship.Models.Actions
{
	public class ShipsActions: ActionNode
	{
		public ShipsActions() : base(false)
		{
			Upgrade = AddNode<UpgradeShips>("upgrade");
            Part = AddNode<PartActions>("part");
		}

	    public UpgradeShips Upgrade { get; set; }
        public PartActions Part { get; set; }
    }
}
