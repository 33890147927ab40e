// Stand-in for the Unity engine: audio (no sound device): sources, clips and mixers keep what is set on them.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public AudioMixerGroup outputAudioMixerGroup;

		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}

	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}

		// The mixer's groups are not shipped: each path asked for names one group, made on first request.
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			AudioMixerGroup g;
			if (!groups.TryGetValue(subPath, out g))
				groups[subPath] = g = new AudioMixerGroup { name = subPath };
			return new[] { g };
		}
	}
}
