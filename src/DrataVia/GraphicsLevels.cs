/*
 * Names quality levels, ordered from Low at 0 to High at 2.
 */
namespace DrataVia{
	public enum GraphicsLevels{
		Low,
		Medium,
		High
	}
}
