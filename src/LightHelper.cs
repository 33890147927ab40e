/*
 * Turns off this Light's shadows on devices whose system memory, in megabytes, is below
 * _shadowMinMemorySize.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightHelper : MonoBehaviour
{
    [SerializeField] private int _shadowMinMemorySize = 1024;

    private void Awake()
    {
        var comp = GetComponent<Light>();
        comp.shadows = SystemInfo.systemMemorySize >= _shadowMinMemorySize ? comp.shadows : LightShadows.None;
    }
}
