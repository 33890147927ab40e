/*
 * Lets the back action press this button. If the button is active in the hierarchy, it sets flag
 * to mark the event handled and invokes onClick. It listens from Awake until OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia {
	[RequireComponent(typeof(Button))]
	public class CancelButtonHandler : MonoBehaviour {
		private Button _button;

		private void Awake() {
			App.BackEvent.Back += OnBack;
			_button = GetComponent<Button>();
		}

		private void OnBack(object sender, FlagEventArgs e) {
			if (_button.gameObject.activeInHierarchy) {
				e.flag = true;
				_button.onClick.Invoke();
			}
		}

		private void OnDestroy() {
			App.BackEvent.Back -= OnBack;
		}
	}
}
