using Warship.Models.Data;
using Common.Models.Data;
using System;
using System.Collections.Generic;

namespace Warship.Models.State.ShipState {
	/// <summary>
	/// State ship.
	/// </summary>
	public class StateShip {
		/// <summary>
		/// Gets or sets the battles.
		/// </summary>
		/// <value>The battles.</value>
		public int Battles { get; set; }

		#region Ship mount parts

		/// <summary>
		/// Gets or sets the handwheel.
		/// </summary>
		/// <value>The handwheel.</value>
		public PartLevelState Handweel { get; set; }

		/// <summary>
		/// Gets or sets the hull.
		/// </summary>
		/// <value>The hull.</value>
		public PartLevelState Hull { get; set; }

		/// <summary>
		/// Gets or sets the main.
		/// </summary>
		/// <value>The main.</value>
		public MainState Main { get; set; }

		/// <summary>
		/// Gets or sets the sail.
		/// </summary>
		/// <value>The sail.</value>
		public PartLevelState Sail { get; set; }

		/// <summary>
		/// Gets or sets the support.
		/// </summary>
		/// <value>The support.</value>
		public SupportState Support { get; set; }
		#endregion

		#region Customize states

		/// <summary>
		/// Gets or sets the flag.
		/// </summary>
		/// <value>The flag.</value>
		public int Flag { get; set; }
		
		/// <summary>
		/// Gets or sets the skin.
		/// </summary>
		/// <value>The skin.</value>
		public int Skin { get; set; }

		/// <summary>
		/// Gets or sets the skins.
		/// </summary>
		/// <value>The skins.</value>
		public List<int> Skins { get; set; }

		/// <summary>
		/// Gets or sets the flags.
		/// </summary>
		/// <value>The flags.</value>
		public List<int> Flags { get; set; }
		#endregion
	}
}
