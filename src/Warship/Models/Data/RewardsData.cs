/*
 * Holds reward amounts as public fields: experience, money, chests and consumables.
 */
using Warship.Runtime.State.Resources;
using Warship.Models.State;
using Warship.Models.State.Resources;

namespace Warship.Models.Data
{
    public class RewardsData
    {
        public int exp;
        public Money money;
        public Chests chests;
        public Consumables consumables;
    }
}
