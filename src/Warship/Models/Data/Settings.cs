/*
 * Holds global settings: a current value, battle and maintenance flags, and a maintenance time.
 */
using System;

namespace Warship.Models.Data
{
  public class Settings
  {
    public int Current { get; set; }
    public bool CanBattle { get; set; }
    public bool Maintenance { get; set; }
    public DateTime MaintenanceTime { get; set; }
  }
}
