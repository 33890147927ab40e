/*
 * Each EnableSettings call instantiates the settings prefab under the nearest parent Canvas and
 * activates it. It then makes the copy the last sibling, so it draws above the rest of that
 * canvas.
 */
using UnityEngine;

public class SettingButton : MonoBehaviour {
	public GameObject settings;

	public void EnableSettings() {
		Canvas canvas = gameObject.GetComponentInParent<Canvas>();
		var go = Object.Instantiate(settings, canvas.gameObject.transform);
		go.SetActive(true);
		go.transform.SetAsLastSibling();
	}
}
