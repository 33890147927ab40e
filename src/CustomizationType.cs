/// <summary>
/// Which list the customization window shows: sail skins or flags.
/// </summary>
public enum CustomizationType
{
	Sails,
	Flag,
}
