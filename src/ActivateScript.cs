/*
 * Forces its GameObject back to active whenever the editor validates it.
 */
using UnityEngine;

public class ActivateScript : MonoBehaviour
{
	private void OnValidate()
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
	}
}
