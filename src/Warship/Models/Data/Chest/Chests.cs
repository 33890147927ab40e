/*
 * Maps chest keys to their ChestData definitions.
 */
using System.Collections.Generic;

namespace Warship.Models.Data.Chest
{
  public class Chests : Dictionary<string, ChestData>
  {
  }
}
