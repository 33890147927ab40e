/*
 * Extends a ship entity with display, rental and handling fields. The copy constructor takes only
 * Id and the part fields from a ShipEntity, so Battles, Rank and the other fields keep their
 * defaults.
 */
using System.Collections.Generic;
using Warship.Runtime.Entity.Ship;

namespace Warship.Models.Dummy
{
    public class ShipDummy : ShipEntity
    {
        public ShipDummy()
        {
            
        }

        public ShipDummy(ShipEntity ship)
        {
            Id = ship.Id;
            Hull = ship.Hull;
            Handweel = ship.Handweel;
            Main = ship.Main;
            Support = ship.Support;
            Sail = ship.Sail;
        }

        /// <summary>
        /// Battles doubles as ownership: -1 marks a bought ship and 0 a rental with no battles
        /// left.
        /// </summary>
        public bool IsBought => Battles == -1;
        public bool IsRentOver => Battles == 0;

        public int Battles { get; set; }
        public int Rank { get; set; }
        public bool Enabled { get; set; }
        public string Name { get; set; }
        public string Info { get; set; }
        public int Gunbattery { get; set; }
        public int SupportCount { get; set; }
        public string Template { get; set; }
        public int Flag { get; set; }
        public int Skin { get; set; }
        public List<int> Skins { get; set; }
        public List<int> Flags { get; set; }

        // Handling
        public double SpeedReaction { get; set; }
        public double TurnReaction { get; set; }
        public double Mass { get; set; }
    }
}
