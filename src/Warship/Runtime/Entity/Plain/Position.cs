/*
 * Holds a pair of 16-bit map coordinates, set in place or through the two-argument constructor.
 */
namespace Warship.Runtime.Entity.Plain
{
    public class Position
    {
        public Position()
        {
        }

        public Position(short x, short y)
        {
            X = x;
            Y = y;
        }

        public short X { get; set; }

        public short Y { get; set; }
    }
}
