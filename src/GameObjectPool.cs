/*
 * Keeps a reusable set of inactive copies of one template object as children of this component's
 * transform, so callers can borrow and return instances instead of creating and destroying them.
 * Init stores the template and name, then creates the first batch. Spawn pops a free copy, growing
 * the set when none is left. Despawn deactivates a copy, puts it back under the pool and returns
 * it to the free stack.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : BaseBehaviour
{
    GameObject orig;
    string objName;
    /// <summary>
    /// Every copy ever created, spawned or not; its count is the base for the next growth step.
    /// </summary>
    List<GameObject> list = new List<GameObject>();
    /// <summary>
    /// Copies that are ready to hand out; Spawn takes from the top and Despawn pushes back on top.
    /// </summary>
    Stack<GameObject> free = new Stack<GameObject>();
    List<GameObject> spawned = new List<GameObject>();

    public bool Ready { get; private set; }

    public void Init(GameObject _orig, string _objName)
    {
        orig = _orig;
        objName = _objName;
        orig = _orig;
        Enlarge();
        Ready = true;
    }

    /// <summary>
    /// Growth starts at 16 and then doubles the total, so successive Enlarge calls bring the pool
    /// to 16, 32, 64 copies.
    /// </summary>
    int NewCapacity()
    {
        if (list.Count == 0)
        {
            return 16;
        }
        else
        {
            return list.Count * 2;
        }
    }
    void Enlarge()
    {
        int cap = NewCapacity();
        while (list.Count < cap)
        {
            // Copies are created inactive under the pool's own transform, so an unused copy never
            // shows in the scene.
            GameObject res = Instantiate(orig, transform, false);
            res.name = objName;
            res.gameObject.SetActive(false);
            list.Add(res);
            free.Push(res);
        }
    }
    public GameObject Spawn(Transform parent)
    {
        if (free.Count > 0)
        {
            return SpawnFromFree(parent);
        }
        else
        {
            Enlarge();
            return SpawnFromFree(parent);
        }
    }
    GameObject SpawnFromFree(Transform parent)
    {
        GameObject res = free.Pop();
        spawned.Add(res);
        // The pose is reset before any reparenting, so a reused copy does not keep the position it
        // had when it was returned.
        res.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        if(parent != null)
        {
            // Passing false keeps the zeroed local pose, so the copy sits at the parent's origin;
            // with a null parent it stays under the pool.
            res.transform.SetParent(parent, false);
        }
        res.gameObject.SetActive(true);
        return res;
    }
    public void Despawn(GameObject res)
    {
        res.gameObject.SetActive(false);
        // Reparenting back to the pool means destroying the caller's former parent no longer
        // destroys this copy.
        res.transform.SetParent(transform, false);
        free.Push(res);
        spawned.Remove(res);
    }
}
