public interface IUICustomizationElementContent
{
    /// <summary>
    /// Influences the order in which the elements will be arranged
    /// </summary>
    int SortKey { get; }

    /// <summary>
    /// IsChosen, IsSet and IsBought are independent flags, and nothing here makes one imply
    /// another.
    /// </summary>
    bool IsChosen { get; }

    bool IsSet { get; }

    bool IsBought { get; }

    bool IsRealMoneyItem { get; }

    int Price { get; }

    int BdIndex { get; }

}
