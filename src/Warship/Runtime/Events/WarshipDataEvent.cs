/*
 * An empty class with only a parameterless constructor and no data.
 */
namespace Warship.Runtime.Events
{
    public class WarshipDataEvent
    {
        public WarshipDataEvent()
        {

        }
    }
}
