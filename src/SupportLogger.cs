/*
 * Creates a persistent PunSupportLogger object with a SupportLogging component that copies
 * LogTrafficStats, unless an object with that name already exists.
 */
using UnityEngine;

public class SupportLogger : MonoBehaviour
{
	public bool LogTrafficStats = true;

	public void Start()
	{
		GameObject obj = GameObject.Find("PunSupportLogger");
		if (obj == null)
		{
			obj = new GameObject("PunSupportLogger");
			Object.DontDestroyOnLoad(obj);
			SupportLogging supportLogging = obj.AddComponent<SupportLogging>();
			supportLogging.LogTrafficStats = LogTrafficStats;
		}
	}
}
