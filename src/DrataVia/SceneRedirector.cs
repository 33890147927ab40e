/*
 * On Start, loads the scene named in the inspector field; an empty or null name leaves the current
 * scene in place.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DrataVia {
	public class SceneRedirector : MonoBehaviour {
		[SerializeField]
		private string scene = string.Empty;

		private void Start() {
			if (string.IsNullOrEmpty(scene))
				return;
			SceneManager.LoadScene(scene);
		}
	}
}
