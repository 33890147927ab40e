/*
 * Holds a ship's turn time; Copy returns a memberwise clone.
 */
namespace Warship.Runtime.Entity.Ship
{
    public class HandweelEntity
    {
        public HandweelEntity()
        {
        }

        public int TurnTime { get; set; }

        public HandweelEntity Copy()
        {
            return (HandweelEntity) MemberwiseClone();
        }
    }
}
