/*
 * Action node with five child nodes registered under fixed names, so their events bubble up
 * through it; each child is kept in a property.
 */
namespace Warship.Models.Actions
{
    public class AwardsActions : ActionNode
    {
        public AwardsActions() : base(false)
        {
            Daily = AddNode<DailyActions>("daily");
            Commercial = AddNode<PeriodicActions>("commercial");
            // The child named freeGold is a CommercialActions, while the one named commercial is a
            // PeriodicActions.
            FreeGold = AddNode<CommercialActions>("freeGold");
            Corsair7 = AddNode<PeriodicActions>("corsair7");
            Corsair21 = AddNode<PeriodicActions>("corsair21");
        }

        public DailyActions Daily { get; private set; }
        public CommercialActions FreeGold { get; private set; }
        public PeriodicActions Commercial { get; private set; }
        public PeriodicActions Corsair7 { get; private set; }
        public PeriodicActions Corsair21 { get; private set; }
    }
}
