/*
 * Names sign-in methods, with Undefined at zero as the default value.
 */
namespace DrataVia
{
    public enum AuthType
    {
        Undefined,
        Develop,
        Common,
        Google,
    }
}
