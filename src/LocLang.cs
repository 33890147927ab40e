/// <summary>
/// Language identifiers with fixed integer values, where unknown is -1.
/// </summary>
public enum LocLang
{
    unknown = -1,
    ruru = 30,
    enus = 10,
    eseu = 34,
    esla = 341,
    pteu = 28,
    ptbr = 281,
    fr = 14,
    de = 15,
    ja = 22,
    ko = 23,
    zhs = 40,
    zht = 41
}
