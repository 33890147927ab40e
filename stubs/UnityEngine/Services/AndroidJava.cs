// Stand-in for the Unity engine: AndroidJavaClass/AndroidJavaObject; only the device's android_id is answered.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string name;

		/// <summary>
		/// Unlike Unity, no Java object is made here; the class name only picks which answers below
		/// apply, and every other call logs and gives default(T).
		/// </summary>
		public AndroidJavaObject(string className) { name = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			if (name == "currentActivity" && methodName == "getContentResolver")
				return (T)(object)new AndroidJavaObject("contentResolver");
			return Unanswered<T>(methodName);
		}

		protected T Unanswered<T>(string member)
		{
			Debug.Log("AndroidJava: " + name + "." + member + " is not available here");
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName)
		{
			if (name == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject("currentActivity");
			return Unanswered<T>(fieldName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (name == "android.provider.Settings$Secure" && methodName == "getString" && args.Length == 2 && (args[1] as string) == "android_id")
				return (T)(object)AndroidId();
			return Unanswered<T>(methodName);
		}

		// 16 hex digits derived from the machine name: stable on this machine.
		static string AndroidId()
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
			return Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
		}
	}
}
