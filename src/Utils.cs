using System;
using System.Collections.Generic;
using DrataVia;
using UnityEngine;
using Warship.Runtime.Entity.Plain;

/// <summary>
/// Small math, text and sound helpers shared by the game.
/// </summary>
public static class Utils
{
	static readonly RaycastHit[] obstacleHit = new RaycastHit[1];
	static readonly Comparer<RaycastHit> byDistance = Comparer<RaycastHit>.Create((a, b) => a.distance.CompareTo(b.distance));
	static readonly int[] romanValues = { 10, 9, 5, 4, 1 };
	static readonly string[] romanDigits = { "X", "IX", "V", "IV", "I" };

	/// <summary>
	/// The angle in (-180, 180]: 270 gives -90.
	/// </summary>
	public static float WrapAngle(float angle)
	{
		return Mathf.DeltaAngle(0f, angle);
	}

	/// <summary>
	/// The angle of dir from forward on the plane, 0..360, growing towards right: right itself is 90.
	/// </summary>
	public static float Angle360(Vector2 forward, Vector2 dir, Vector2 right)
	{
		float angle = Vector2.Angle(forward, dir);
		return Vector2.Dot(right, dir) < 0f ? 360f - angle : angle;
	}

	public static float PlaneDistSquared(Vector3 a, Vector3 b)
	{
		return a.PlaneDistSquared(b);
	}

	/// <summary>
	/// A random point on the water around the target, within the ball type's dispersion (a share of
	/// the distance) of it.
	/// </summary>
	public static Vector3 DispersePoint(Vector3 from, Vector3 target, CannonballType type)
	{
		float radius = Vector3.Distance(from, target) * App.Backend.GetDispersion(type);
		float angle = UnityEngine.Random.Range(0f, 2f * Mathf.PI);
		float dist = radius * Mathf.Sqrt(UnityEngine.Random.value);
		return target + new Vector3(Mathf.Cos(angle) * dist, 0f, Mathf.Sin(angle) * dist);
	}

	/// <summary>
	/// Whether ground (an island) lies between the two ships.
	/// </summary>
	public static bool AreShotObstacles(Ship from, Ship to)
	{
		Vector3 start = from.transform.position;
		Vector3 line = to.transform.position - start;
		return Physics.RaycastNonAlloc(start, line.normalized, obstacleHit, line.magnitude, 1 << App.LayerGround) > 0;
	}

	/// <summary>
	/// Sorts the first count hits, nearest first.
	/// </summary>
	public static void SortHitsByDistance(RaycastHit[] hits, int count)
	{
		Array.Sort(hits, 0, count, byDistance);
	}

	/// <summary>
	/// A mixer level in decibels for a linear volume 0..1; silence is -80 dB.
	/// </summary>
	public static float SoundLinearToDecibel(float linear)
	{
		return linear > 0.0001f ? 20f * (float)Math.Log10(linear) : -80f;
	}

	/// <summary>
	/// A ship rank as a Roman numeral: 4 gives "IV".
	/// </summary>
	public static string GetRankText(int rank)
	{
		string res = string.Empty;
		for (int i = 0; i < romanValues.Length; i++)
		{
			for (; rank >= romanValues[i]; rank -= romanValues[i])
			{
				res += romanDigits[i];
			}
		}
		return res;
	}

	/// <summary>
	/// Minutes and seconds, "mm:ss": 90 seconds give "01:30".
	/// </summary>
	public static string TimeSpanStr(TimeSpan time)
	{
		return string.Format("{0:D2}:{1:D2}", (int)time.TotalMinutes, time.Seconds);
	}
}
