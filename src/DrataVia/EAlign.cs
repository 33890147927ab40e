namespace DrataVia
{
    /// <summary>
    /// Перечисления для того чтоб показывать ник - игрока右边(справа) или 左边(слева) от
    /// аватара.
    /// </summary>
    public enum EAlign
    {
        /// <summary>
        /// Left is value zero and therefore the default alignment.
        /// </summary>
        Left,
        Right
    }
}
