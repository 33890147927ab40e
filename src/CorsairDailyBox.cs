/*
 * One day cell in the corsair reward strip; its highlight starts hidden on wake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CorsairDailyBox : MonoBehaviour {

	public Image icon;
	public Image activeIcon;
	public Text dayText;		

	private void Awake()
	{
		activeIcon.gameObject.SetActive(false);
	}
}
