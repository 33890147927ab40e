/*
 * Holds a profile reply: the player's name, statistics, and ship states keyed by an integer.
 */
using System.Collections.Generic;
using Warship.Models.State;
using Warship.Models.State.ShipState;

namespace Common.Client.IO
{
	public class ProfileResponse
	{
		public string Name { get; set; }
		public Statistics Statistics { get; set; }
		public Dictionary<int, StateShip> Ships { get; set; }
	}
}
