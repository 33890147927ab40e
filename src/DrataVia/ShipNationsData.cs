using System.Collections.Generic;

namespace DrataVia
{
	/// <summary>
	/// Ship nations. OriginCountry values are the backend's nation ids (NationData.Id,
	/// WarshipData.NationId); 0 is a ship of no nation.
	/// </summary>
	public static class ShipNationsData
	{
		public enum OriginCountry
		{
			NoCountry,
			Britain,
			France,
			Russia,
			Netherlands,
			Sweden,
			Spain,
			Usa,
		}

		/// <summary>
		/// The flag of each nation, by nation id.
		/// </summary>
		public static readonly FlagType[] FlagsAccordance =
		{
			FlagType.Default, FlagType.UK, FlagType.France, FlagType.Russia, FlagType.Netherlands, FlagType.Sweden, FlagType.Spain, FlagType.USA,
		};

		/// <summary>
		/// The shipyard's button of each nation.
		/// </summary>
		public static readonly Dictionary<OriginCountry, UIEnums> CountryToButton = new Dictionary<OriginCountry, UIEnums>
		{
			{ OriginCountry.Britain, UIEnums.UIShipYard_Britain },
			{ OriginCountry.France, UIEnums.UIShipYard_France },
			{ OriginCountry.Russia, UIEnums.UIShipYard_Russia },
			{ OriginCountry.Netherlands, UIEnums.UIShipYard_Netherlands },
			{ OriginCountry.Sweden, UIEnums.UIShipYard_Sweden },
			{ OriginCountry.Spain, UIEnums.UIShipYard_Spain },
			{ OriginCountry.Usa, UIEnums.UIShipYard_Usa },
		};
	}
}
