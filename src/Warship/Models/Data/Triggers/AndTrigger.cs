using System.Collections.Generic;
using Warship.Common.Models.Data;

namespace Warship.Models.Data.Triggers
{
  /// <summary>
  /// A trigger made of a list of triggers.
  /// </summary>
  public class AndTrigger : Trigger
  {
    public List<Trigger> Triggers { get; set; }
  }
}
