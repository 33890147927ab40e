/*
 * String cache: Get reads the data stored under a key and Set stores data under it.
 */
namespace Common.Models.Data
{
    public interface ICache
    {
        string Get(string key);
        void Set(string key, string data);
    }
}
