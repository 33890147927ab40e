/*
 * A list of ShipSkinsData entries.
 */
using System.Collections.Generic;

namespace Warship.Models.Data.Skins
{
  public class Skins : List<ShipSkinsData>
  {
  }
}
