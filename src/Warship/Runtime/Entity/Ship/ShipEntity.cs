/*
 * Groups one ship's parts (hull, Handweel, main and support cannons, sail) with its firing
 * sectors. The default constructor creates empty parts to be filled in. The copy constructor
 * clones each part through its own Copy, so damage dealt to a copy stays off the sample it was
 * made from.
 */
namespace Warship.Runtime.Entity.Ship
{
    using global::Warship.Runtime.Data.Ship;

    public class ShipEntity
    {
        public ShipEntity()
        {
            Hull = new HullEntity();
            Handweel = new HandweelEntity();
            Main = new MainEntity();
            Support = new SupportEntity();
            Sail = new SailEntity();
        }

        public ShipEntity(ShipEntity sample)
        {
            Id = sample.Id;
            Category = sample.Category;

            Hull = sample.Hull.Copy();
            Handweel = sample.Handweel.Copy();
            Main = sample.Main.Copy();
            Support = sample.Support.Copy();
            Sail = sample.Sail.Copy();

            // Assigned directly rather than through a Copy like the parts above.
            FiringSectors = sample.FiringSectors;
        }

        public int Id { get; set; }

        public ShipCategory Category { get; set; }

        public HullEntity Hull { get; set; }

        public HandweelEntity Handweel { get; set; }

        public MainEntity Main { get; set; }

        public SupportEntity Support { get; set; }

        public SailEntity Sail { get; set; }

        public FiringSectors FiringSectors { get; set; }

        public ushort GetMaxSpeed(int now)
        {
            // The cast truncates the sail speed toward zero, so 11.7 becomes 11.
            return (ushort) Sail.GetSpeed(now);
        }

        public double GetLeftBroadDamage()
        {
            // Left sector cannon count times main cannon damage.
            return FiringSectors.Left.CannonCount*Main.Damage;
        }
    }
}
