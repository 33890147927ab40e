/*
 * Shows or hides the assigned GameObject through a public method that takes a bool.
 */
using UnityEngine;

namespace DrataVia {
public class SetActiveUI : MonoBehaviour
{
    public GameObject activateUIElement;

    public void activateUI(bool active)
    {
        activateUIElement.SetActive(active);
    }
}
}
