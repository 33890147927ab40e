// Stand-in for the Unity engine: the device services (Input, KeyCode, Screen, SystemInfo, QualitySettings, Caching, GUIUtility, Gizmos, Shader).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	// No keyboard, mouse or touch screen is attached; a test can release a key as the device would report it.
	public static class Input
	{
		static readonly Dictionary<KeyCode, int> released = new Dictionary<KeyCode, int>();

		/// <summary>Stand-in only: GetKeyUp reports the key during the next frame.</summary>
		public static void ReleaseKey(KeyCode key) { released[key] = Time.frameCount; }

		public static bool GetKeyUp(KeyCode key) => released.TryGetValue(key, out int frame) && frame == Time.frameCount;
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public static class SystemInfo
	{
		public static int systemMemorySize => 4096;
	}

	public static class QualitySettings
	{
		static int level;

		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() => level;
	}

	public static class Caching
	{
		public static bool ClearCache() => true;
	}

	public class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = "";
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public static int PropertyToID(string name)
		{
			if (!ids.TryGetValue(name, out int id))
				ids[name] = id = ids.Count + 1;
			return id;
		}
	}
}
