/*
 * Rotates its transform by _speedByDirection degrees every frame, so the speed depends on the
 * frame rate.
 */
using UnityEngine;

public class InfinityRotation : MonoBehaviour 
{
	[SerializeField]
	Vector3 _speedByDirection;	
	
	void Update () 
	{  
		transform.Rotate(_speedByDirection);
	}
}
