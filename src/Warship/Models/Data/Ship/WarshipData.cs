/*
 * Static definition of one ship type: string and numeric ids, category, rank, premium, enabled and
 * fake flags, name and info text, handling values, mass, template, firing sectors, nation id, and
 * data for hull, handweel, main battery, support battery and sails.
 */
namespace Warship.Models.Data.Ship
{
  using Common.Models.Price;
  using Warship.Runtime.Data.Ship;
  using Warship.Runtime.Entity.Ship;

  public class WarshipData
  {
    public string InternalId          { get; set; }
    public int Id                     { get; set; }
    public ShipCategory Category      { get; set; }
    public bool Premium               { get; set; }
    public int Rank                   { get; set; }
    public bool Enabled               { get; set; }
    public string Name                { get; set; }
    public string Info                { get; set; }
    public double SpeedReaction       { get; set; }
    public double TurnReaction        { get; set; }
    public double Mass                { get; set; }
    public string Template            { get; set; }
    public FiringSectors FiringSectors { get; set; }
    /// <summary>
    /// Hull, handweel and sail data are indexed by level; main and support hold cannon data
    /// instead.
    /// </summary>
    public HullData Hull              { get; set; }
    public HandweelData Handweel      { get; set; }
    public MainData Main              { get; set; }
    public SupportData Support        { get; set; }
    public SailData Sail              { get; set; }
    public bool Fake                  { get; set; }
    public int NationId               { get; set; }
  }
}
