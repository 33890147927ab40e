/*
 * Empty BaseBehaviour subclass that adds no fields or methods.
 */
namespace DrataVia
{
    public class SpawnPoint : BaseBehaviour
    {

    }
}
