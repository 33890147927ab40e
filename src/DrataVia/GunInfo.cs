/*
 * Plain data for one gun: index, caliber, broadside sector, type and subtype.
 */
namespace DrataVia
{
    public class GunInfo
    {
        public int index;
        public int caliber;
        public Warship.Runtime.Entity.Plain.Broadside sector;
        public GunType type;
        public GunSubType subtype;
    }
}
