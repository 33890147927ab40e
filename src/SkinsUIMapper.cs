/*
 * Static helpers that turn configuration strings into skin and effect enum values, plus a price
 * comparer for sorting customization items. Each lookup is an exact, case-sensitive string switch.
 * Any unknown string maps to the enum's last sentinel value (MAX_VALUE or MaxSkin) instead of
 * throwing, so callers can test for it.
 */
using System.Collections.Generic;
using DrataVia;

public static class SkinsUIMapper
{
	private static Dictionary<string, int> _sailsIndexMap;
	private static Dictionary<string, int> _flagsIndexMap;

	/// <summary>
	/// Orders items by Price, ascending, for use with List.Sort. Equal prices compare as 0, and
	/// because that sort is unstable, their relative order may change.
	/// </summary>
	public static int SkinDataComparer(IUICustomizationElementContent a, IUICustomizationElementContent b)
	{
		if (a.Price > b.Price)
		{
			return 1;
		}

		if (a.Price < b.Price)
		{
			return -1;
		}

		return 0;
	}

	/// <summary>
	/// The key "sailhealth" yields Durability, while "health" yields Health.
	/// </summary>
	public static SailsEffectsMap GetSailsEffectKindId(string effectKind)
	{
		switch (effectKind)
		{
			case "range":
				return SailsEffectsMap.Range;
			case "reload":
				return SailsEffectsMap.Reload;
			case "damage":
				return SailsEffectsMap.Damage;
			case "health":
				return SailsEffectsMap.Health;
			case "sailhealth":
				return SailsEffectsMap.Durability;
			case "maxspeed":
				return SailsEffectsMap.MaxSpeed;
			case "turntime":
				return SailsEffectsMap.TurnTime;
			default:
				return SailsEffectsMap.MAX_VALUE;
		}
	}

	public const string DEFAULT_SKIN_NAME = "Default";
	public const string CONQUISTADOR_SKIN_NAME = "Conquistador";
	public const string DEMOCRACY_SKIN_NAME = "Democracy";
	public const string DEMON_SKIN_NAME = "Demon";
	public const string DRAGON_SKIN_NAME = "Dragon";
	public const string LILY_SKIN_NAME = "Lily";
	public const string NEPTUNE_SKIN_NAME = "Neptune";
	public const string OCTOPUS_SKIN_NAME = "Octopus";
	public const string PHOENIX_SKIN_NAME = "Phoenix";
	public const string PIRATE_SKIN_NAME = "Pirate";
	public const string ROYAL_SKIN_NAME = "Royal";
	public const string SPADES_SKIN_NAME = "Spades";
	public const string TEMPLAR_SKIN_NAME = "Templar";

	/// <summary>
	/// Matches the name constants above exactly, so "Dragon" gives Dragon but "dragon" falls
	/// through to MaxSkin.
	/// </summary>
	public static SailsSkinType GetSailsEffectNameId(string effectName)
	{
		switch (effectName)
		{
			case DEFAULT_SKIN_NAME:
				return SailsSkinType.Default;
			case CONQUISTADOR_SKIN_NAME:
				return SailsSkinType.Conquistador;
			case DEMOCRACY_SKIN_NAME:
				return SailsSkinType.Democracy;
			case DEMON_SKIN_NAME:
				return SailsSkinType.Demon;
			case DRAGON_SKIN_NAME:
				return SailsSkinType.Dragon;
			case LILY_SKIN_NAME:
				return SailsSkinType.Lily;
			case NEPTUNE_SKIN_NAME:
				return SailsSkinType.Neptune;
			case OCTOPUS_SKIN_NAME:
				return SailsSkinType.Octopus;
			case PHOENIX_SKIN_NAME:
				return SailsSkinType.Phoenix;
			case PIRATE_SKIN_NAME:
				return SailsSkinType.Pirate;
			case ROYAL_SKIN_NAME:
				return SailsSkinType.Royal;
			case SPADES_SKIN_NAME:
				return SailsSkinType.Spades;
			case TEMPLAR_SKIN_NAME:
				return SailsSkinType.Templar;
			default:
				return SailsSkinType.MaxSkin;
		}
	}


	/// <summary>
	/// Anything other than "experience" or "silver" maps to MAX_VALUE.
	/// </summary>
	public static FlagsEffectsMap GetFlagEffectKindId(string effectKind)
	{
		switch (effectKind)
		{
			case "experience":
				return FlagsEffectsMap.Exp;
			case "silver":
				return FlagsEffectsMap.Money;
			default:
				return FlagsEffectsMap.MAX_VALUE;
		}
	}

	public enum SailsEffectsMap
	{
		Range = 0,
		Reload = 1,
		Damage = 2,
		Health = 3,
		Durability = 4,
		MaxSpeed = 5,
		TurnTime = 6,
		/// <summary>
		/// The seven kinds use 0 to 6, so 7 marks an unknown key.
		/// </summary>
		MAX_VALUE = 7
	};

	public enum FlagsEffectsMap
	{
		Exp = 0,
		Money = 1,
		/// <summary>
		/// Follows the two flag effect kinds and is returned for unknown strings.
		/// </summary>
		MAX_VALUE = 2
	};
}
