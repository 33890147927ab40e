// Stand-in for the Unity engine: Time and Application, read from the simulated clock and set by the host.
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { Chinese = 6, English = 10 }

	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;

		public static float time { get { return (float)Engine.Now; } }
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : Engine.FrameTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Application
	{
		public static string version = "1.0.0";
		public static string identifier = "com.example.game";
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static string streamingAssetsPath = Path.Combine(Path.GetTempPath(), "game-streaming");
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		// Sends OnApplicationQuit to the live behaviours and ends the host's frame loop.
		public static void Quit()
		{
			Engine.Quit();
		}
	}
}
