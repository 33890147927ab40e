// Stand-in for the Unity engine: Animator and Animation without clips: parameters are stored.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<int, bool> parameters = new Dictionary<int, bool>();

		// FNV-1a: the same name always gives the same id.
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
				h = (h ^ c) * 16777619;
			return (int)h;
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { parameters[id] = true; }
		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }

		public void Play(int stateNameHash) { }
		public void Update(float deltaTime) { }
		public void StopPlayback() { }
	}

	// No clips are shipped: an animation is never playing.
	public sealed class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
	}
}
