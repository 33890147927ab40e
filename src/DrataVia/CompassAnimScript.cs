using UnityEngine;

namespace DrataVia
{
	/// <summary>
	/// The menu compass; gotoscale sets how much it scales up.
	/// </summary>
	public class CompassAnimScript : MonoBehaviour
	{
		public float upScaleFactor = 1f;
	}
}
