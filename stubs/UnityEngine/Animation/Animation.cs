// Stand-in for the Unity engine: Animator and Animation without clips: parameters are stored and read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length { get { return 0f; } }
	}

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

		// A trigger reads as set until a state would consume it; no states run here.
		public bool GetBool(string name)
		{
			bool v;
			return parameters.TryGetValue(StringToHash(name), out v) && v;
		}

		public void Play(int stateNameHash) { }
		public void Update(float deltaTime) { }
		public void StopPlayback() { }
	}

	// No clips are shipped: an animation has length 0 and is never playing.
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;

		public bool isPlaying { get { return false; } }
		public bool Play() { return true; }
		public void Stop() { }
	}
}
