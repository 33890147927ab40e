/*
 * Holds the Image that shows an item rewarded from a chest.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemRewardFromChest : MonoBehaviour
{
	public Image itemFromChestRewardSprite;
}
