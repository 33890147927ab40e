/*
 * Contract for playing sound effects by name or clip, and for reading and setting sound and music
 * volumes.
 */
using UnityEngine;

namespace DrataVia {
	public interface IAudioManager {
        float SoundVolume { get; }
        float MusicVolume { get; }
		void PlayFx(string name);
		void PlayFx(AudioClip clip);
        void SetSoundVolume(float value);
        void SetMusicVolume(float value);
        void SetCurrentSoundVolume();
        void SetCurrentMusicVolume();
    }
}
