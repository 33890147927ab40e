// Stand-in for the Unity engine: Debug and LogType, written to the console with the level.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Warning,
		Log,
		Exception,
	}

	public static class Debug
	{
		/// <summary>Stand-in only: raised for every message, after it is written.</summary>
		public static event Action<LogType, string> Logged;

		public static void Log(object message) => Write(LogType.Log, message);
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine("[" + type + "] " + text);
			Logged?.Invoke(type, text);
		}
	}
}
