using Warship.Models.Data.Ship;
using Common.Models.Data;
using System.Linq;
using Warship.Models.Data;

namespace Warship.Models.State.ShipState {
	/// <summary>
	/// Mount state.
	/// </summary>
	public class MountState {
		/// <summary>
		/// Gets or sets the installed.
		/// </summary>
		/// <value>The installed.</value>
		public string Installed { get; set; }
		
		/// <summary>
		/// Gets or sets the available.
		/// </summary>
		/// <value>The available.</value>
		public string[] Available { get; set; }

		/// <summary>
		/// Buy the specified part.
		/// </summary>
		/// <param name="premiumPartName">Premium part name.</param>
		public bool Buy(string premiumPartName) {
			// Available must be non-null, or ToList throws. The name is appended with no check for
			// a duplicate.
			var parts = Available.ToList();
			parts.Add(premiumPartName);
			Available = parts.ToArray();
			return true;
		}

		/// <summary>
		/// Install the specified part.
		/// </summary>
		public bool Install() {
			return false;
		}
	}
}
