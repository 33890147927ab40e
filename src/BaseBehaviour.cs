using UnityEngine;

/// <summary>
/// The framework's MonoBehaviour: switches its whole GameObject on and off.
/// </summary>
public class BaseBehaviour : MonoBehaviour
{
	public void Enable()
	{
		SetEnabled(true);
	}

	public void Disable()
	{
		SetEnabled(false);
	}

	public void SetEnabled(bool active)
	{
		gameObject.SetActive(active);
	}
}
