/*
 * Content record for one flag skin: its name, one effect with a kind and a value, and the sort,
 * state, price and index members of IUICustomizationElementContent.
 */
using DrataVia;

public class FlagItemData : IUICustomizationElementContent
{
	public string Name;
	public FlagsEffectSimpleData Effect;
	public int SortKey { get; set; }
	public bool IsChosen { get; set; }
	public bool IsSet { get; set; }
	public bool IsBought { get; set; }
	public bool IsRealMoneyItem { get; set; }
	public int Price { get; set; }
	public int BdIndex { get; set; }
	public int EffectIndex { get; set; }
}

public class FlagsEffectSimpleData
{
	public SkinsUIMapper.FlagsEffectsMap Kind;
	public float Value;
}
