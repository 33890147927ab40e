/*
 * Empty class with a no-argument constructor and no state.
 */
using Warship.Models.Actions;
using Common.Models.Results;
using Common.Client.Controllers;

namespace Common.Client.Data
{
    public class QuestController
    {
        public QuestController()
        {
        }
    }
}
