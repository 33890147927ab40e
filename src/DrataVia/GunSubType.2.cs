/*
 * Names gun sub-types; Empty is zero and thus the default value.
 */
namespace DrataVia{
	public enum GunSubType{
		Empty,
		Barrel
	}
}
