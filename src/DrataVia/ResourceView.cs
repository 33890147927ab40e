using UnityEngine;

namespace DrataVia
{
	/// <summary>
	/// View of a resource in a shop entry; UIResourceShopItem holds one but draws its texts itself.
	/// </summary>
	public class ResourceView : MonoBehaviour
	{
	}
}
