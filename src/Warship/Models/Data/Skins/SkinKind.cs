/*
 * String keys for the flags and skins collections (plural) and for a single flag or skin field
 * (singular).
 */
using System;

namespace Warship.Models.Data.Skins
{
  public class SkinKind
  {
    public const string Flags = "flags";
    public const string Skins = "skins";
    
  }
  
  public class SkinField
  {
    public const string Flags = "flag";
    public const string Skins = "skin";
    
  }
}
