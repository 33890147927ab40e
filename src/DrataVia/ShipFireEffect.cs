/*
 * An effect that stores the fire place index it occupies.
 */
namespace DrataVia
{
	public class ShipFireEffect : BaseEffect
	{
		public int FirePlace { get; private set; }
		public void SetFirePlace(int index)
		{
			FirePlace = index;
		}
	}
}
