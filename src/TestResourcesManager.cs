/*
 * A MonoBehaviour implementing ICoroutine, whose Start does nothing.
 */
using UnityEngine;
using DrataVia;

public class TestResourcesManager : MonoBehaviour, ICoroutine {
	void Start()
	{
	}
}
