/*
 * Names selectable flags: Default at zero, then countries and regions, then a cross design.
 */
namespace DrataVia
{
    public enum FlagType
    {
        Default,
        Argentina,
        Australia,
        Austria,
        Belgium,
        Brazil,
        Canada,
        Chile,
        China,
        CzechRepublic,
        Denmark,
        Egypt,
        Finland,
        France,
        Germany,
        Greece,
        HongKong,
        Hungary,
        India,
        Indonesia,
        Ireland,
        Israel,
        Italy,
        Japan,
        Kuwait,
        Latvia,
        Lebanon,
        Malasya,
        Mexico,
        Netherlands,
        NewZealand,
        Norway,
        Philippines,
        Poland,
        Portugal,
        Romania,
        Russia,
        SouthKorea,
        SAR,
        SaudiArabia,
        Singapore,
        Spain,
        Sweden,
        Switzerland,
        Taiwan,
        Thailand,
        Turkey,
        UAE,
        UK,
        Ukraine,
        USA,
        Vietnam,
        Belarus,
        StAndrews, //St Andrews Cross
        /// <summary>
        /// MaxFlag has value 54, the count of entries above it from Default to StAndrews, so a flag
        /// added after MaxFlag would not be counted by it; new flags belong before it.
        /// </summary>
        MaxFlag,
    }
}
