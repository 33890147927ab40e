/*
 * Names battle outcomes; Unknown is zero, so it is the default value.
 */
namespace DrataVia{
	public enum BattleResult{
		Unknown,
		Victory,
		Defeat
	}
}
