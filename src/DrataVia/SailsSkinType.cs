namespace DrataVia
{
    /// <summary>
    /// New types of sails should be added at the end of the list. Otherwise, bugs will appear.
    /// </summary>
    public enum SailsSkinType
    {
        Default,
        Conquistador,
        Democracy,
        Demon,
        Dragon,
        Lily,
        Neptune,
        Octopus,
        Phoenix,
        Pirate,
        Royal,
        Spades,
        Templar,
        /// <summary>
        /// New skins go directly above MaxSkin, which equals their count, thirteen now.
        /// </summary>
        MaxSkin
    }
}
