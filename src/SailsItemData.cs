/*
 * Content record for one sail skin: its skin type, a list of effects each with a kind and a value,
 * and the sort, state, price and index members of IUICustomizationElementContent.
 */
using System.Collections.Generic;
using DrataVia;

public class SailsItemData : IUICustomizationElementContent
{
	public SailsSkinType Name;
	public List<SailsEffectSimpleData> Effects;
	public int SortKey { get; set; }
	public bool IsChosen { get; set; }
	public bool IsSet { get; set; }
	public bool IsBought { get; set; }
	public bool IsRealMoneyItem { get; set; }
	public int Price { get; set; }
	public int BdIndex { get; set; }
	public int EffectIndex { get; set; }
}

public class SailsEffectSimpleData
{
	public SkinsUIMapper.SailsEffectsMap Kind;
	public float Value;
}
