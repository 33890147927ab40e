namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Values match Android's Gravity constants and can be ORed, for example TOP |
    /// CENTER_HORIZONTAL = 0x31.
    /// </summary>
    public enum Gravity
    {
        // ReSharper disable InconsistentNaming
        TOP = 0x30,
        BOTTOM = 0x50,
        LEFT = 0x03,
        RIGHT = 0x05,
        CENTER_HORIZONTAL = 0x01
        // ReSharper restore InconsistentNaming
    }
}
