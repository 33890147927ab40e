/*
 * A plain list of per-level data for one ship part.
 */
using System.Collections.Generic;

namespace Warship.Models.Data.Ship
{
  public class PartLevels<TData> : List<TData>
  {
  }
}
