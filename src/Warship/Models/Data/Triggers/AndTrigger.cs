/*
 * A trigger holding a list of child triggers.
 */
using System.Collections.Generic;
using Common.Models.Data;

namespace Warship.Models.Data.Triggers
{
  public class AndTrigger : Trigger
  {
    public List<Trigger> Triggers { get; set; }
  }
}
