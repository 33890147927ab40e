using UnityEngine;

/// <summary>
/// Empty component; it only exposes Unity's default Start and Update stubs.
/// </summary>
public class IControlsHolder : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
