/*
 * Names supported languages; Ru is zero and thus the default value.
 */
namespace DrataVia{
	public enum Languages{
		Ru,
		Eng,
		Ch,
		Fr,
		Ger
	}
}
