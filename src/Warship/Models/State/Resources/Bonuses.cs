using Warship.Models.Data;
using Common.Models.Data;
using Common.Models.CommonResources;

namespace Warship.Models.State.Resources {
	/// <summary>
	/// Bonuses.
	/// </summary>
	public class Bonuses {
	}
}
