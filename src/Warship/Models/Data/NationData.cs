/*
 * Describes a nation with id, name, sort order and a Condition.
 */
using Common.Models.Condition;

namespace Warship.Models.Data
{
    public class NationData
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Sort { get; set; }

        public Condition Condition { get; set; }
    }
}
