/*
 * A behaviour contract made of one Handle method with no parameters.
 */
namespace Common
{
    public interface IBehaviour
    {
        void Handle();
    }
}
