/*
 * Names battle modes; Count, value 3, equals the number of modes listed.
 */
namespace DrataVia{
	public enum BattleModes{
		TDM,
		Mode_1x1,
		Tutorial,
		Count
	}
}
