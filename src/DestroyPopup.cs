using UnityEngine;

/// <summary>
/// Destroys the assigned object when linked to a UI event.
/// </summary>
public class DestroyPopup : MonoBehaviour {

	public GameObject thisObjDestroy;

	public void DestroyPopAndUp () {
		Destroy(thisObjDestroy);
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
