/*
 * Groups the warship resource definitions: one recovering Morale resource and a list of consumable
 * resources.
 */
using System.Collections.Generic;
using Common.Models.CommonResources;
using Warship.Runtime.Data;

namespace Warship.Models.Data
{
    public class WarshipResources
    {
        public RecoveryResource Morale { get; set; }
        public List<ConsumableResource> Consumables { get; set; }
    }
}
