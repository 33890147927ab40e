/*
 * Gives maps Load and Unload entry points that subclasses extend by overriding OnLoad and
 * OnUnload.
 */
using UnityEngine;

public class Map : BaseBehaviour
{
    public void Load()
    {
        OnLoad();
    }

    public void Unload()
    {
        OnUnload();
    }

    protected virtual void OnLoad() { }
    protected virtual void OnUnload() { }
}
