/*
 * Names chest kinds; values follow declaration order, so gold is 1 and silver 2.
 */
namespace DrataVia{
	public enum ChestsType{
		bronze,
		gold,
		silver,
		vip
	}
}
