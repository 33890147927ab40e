using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plane (XZ) helpers for positions: ships move on the water plane.
/// </summary>
public static class Vector3Ex
{
	public static Vector2 GetXZ(this Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}

	public static Vector3 GetX0Z(this Vector3 v)
	{
		return new Vector3(v.x, 0f, v.z);
	}

	public static float PlaneDistSquared(this Vector3 a, Vector3 b)
	{
		return a.GetXZ().DistSquared(b.GetXZ());
	}

	public static float DistSquared(this Vector2 a, Vector2 b)
	{
		return (a - b).sqrMagnitude;
	}
}

public static class ListEx
{
	public static T RandomElement<T>(this IList<T> list)
	{
		return list[list.RollIndex()];
	}

	public static T GetFirst<T>(this IList<T> list)
	{
		return list[0];
	}

	public static T GetLast<T>(this IList<T> list)
	{
		return list[list.Count - 1];
	}

	/// <summary>
	/// Calls the action with each item and its index.
	/// </summary>
	public static void For<T>(this IList<T> list, Action<T, int> action)
	{
		for (int i = 0; i < list.Count; i++)
		{
			action(list[i], i);
		}
	}
}

public static class AnimationEx
{
	/// <summary>
	/// A coroutine that plays the animation and calls back when it has stopped (one frame at least).
	/// </summary>
	public static IEnumerator PlayEnd(this Animation anim, Action callback)
	{
		anim.Play();
		do
		{
			yield return null;
		}
		while (anim.isPlaying);
		callback();
	}
}
