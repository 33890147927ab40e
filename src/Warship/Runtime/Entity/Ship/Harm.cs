/*
 * Pairs a damage amount with the time it was dealt, both fixed at construction.
 */
namespace Warship.Runtime.Entity.Ship
{
    public class Harm
    {
        public Harm(int now, int damage)
        {
            Now = now;
            Value = damage;
        }

        public int Now { get; private set; }

        public int Value { get; private set; }
    }
}
