/*
 * Names disconnect reasons; Undefined is zero and thus the default value.
 */
namespace DrataVia{
	public enum TypeDisconnect{
		Undefined,
		Technical,
		Finish5x5Game,
		FinishGame
	}
}
