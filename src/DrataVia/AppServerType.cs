/*
 * Names server environments; MaxType, value 4, equals the number of entries before it.
 */
namespace DrataVia
{
    public enum AppServerType
    {
        Test,
        Dev,
        Live,
        local,
        MaxType
    }


}
