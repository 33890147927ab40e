/*
 * Reads shared data by path, either untyped or converted to type T.
 */
namespace Common.Models.Data
{
    public interface ICommonData
    {
        object Read(string path);
        T Read<T>(string path);
    }
}
