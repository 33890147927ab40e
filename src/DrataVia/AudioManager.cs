/*
 * Plays one-shot sound effects through AudioSource components attached to a persistent "Audio"
 * GameObject, and stores and applies the sound and music volumes. PlayFx takes a clip (or loads
 * one from Resources by path), refuses it while a clip of the same name is playing, and starts a
 * coroutine that takes a source from the _free queue, plays the clip, waits its length, then
 * releases the name and returns the source to the queue. New sources are created on demand and
 * routed to the first mixer group matching "UI". Volume setters clamp to 0..1, save the value in
 * Settings and push it to the mixer; the constructor re-applies the saved volumes.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;

namespace DrataVia
{
    public class AudioManager : IAudioManager
    {
        /// <summary>
        /// Number of GetAudioSource calls the constructor makes.
        /// </summary>
        const int CACHED = 5;
        private AudioMixerGroup _mixerGroup;
        private AudioMixer _mixer;
        private GameObject _audioSourceHolder;
        private Queue<AudioSource> _free = new Queue<AudioSource>();
        /// <summary>
        /// Names of clips now playing; only the keys are used, the value is always 0.
        /// </summary>
        private Dictionary<string, int> _currPlaying = new Dictionary<string, int>();

        private readonly ICoroutine _coroutine;

        public AudioManager(ICoroutine coroutine)
        {
            _coroutine = coroutine;
            // The mixer must be available from App before construction, because the volume calls
            // at the end of the constructor write to it.
            _mixer = App.Mixer;
            _audioSourceHolder = new GameObject("Audio");
            GameObject.DontDestroyOnLoad(_audioSourceHolder);

            // With the queue empty, each call adds a new AudioSource component to the holder and
            // returns it.
            for (int i = 0; i < CACHED; i++)
                GetAudioSource();

            SetCurrentSoundVolume();
            SetCurrentMusicVolume();
        }

        public void PlayFx(string name)
        {
            var clip = Resources.Load<AudioClip>(name);
            PlayFx(clip);
        }

        public void PlayFx(AudioClip clip)
        {
            if (clip == null)
                return;

            // Matching is by clip name, so a second request for the same sound, or any clip
            // sharing that name, is dropped until the first finishes.
            if (_currPlaying.ContainsKey(clip.name))
                return;
                
            _currPlaying.Add(clip.name, 0);            
            _coroutine.StartCoroutine(PlayFXCoroutine(clip));
        }

        private IEnumerator PlayFXCoroutine(AudioClip clip)
        {
            AudioSource source = GetAudioSource();

            source.clip = clip;
            source.Play();

            // WaitForSeconds uses scaled time, so a changed Time.timeScale changes when the name
            // is released.
            yield return new WaitForSeconds(clip.length);

            // Releasing the name lets the same clip be played again.
            _currPlaying.Remove(clip.name);

            source.clip = null;
            _free.Enqueue(source);
        }

        private AudioSource GetAudioSource()
        {
            if (_free.Count == 0)
            {
                AudioSource source = _audioSourceHolder.AddComponent<AudioSource>();

                // The group is looked up once, on the first source created, and reused for all
                // later ones.
                if (_mixerGroup == null)
                    _mixerGroup = _mixer.FindMatchingGroups("UI")[0];

                source.outputAudioMixerGroup = _mixerGroup;

                _free.Enqueue(source);
            }

            return _free.Dequeue();
        }

        public float SoundVolume { get { return Mathf.Clamp01(Settings.Inst.SoundVolume.Float); } }
        public float MusicVolume { get { return Mathf.Clamp01(Settings.Inst.MusicVolume.Float); } }

        public void SetSoundVolume(float vol)
        {
            // Clamping first means Settings and the mixer both get the same 0..1 value, e.g. 1.4
            // becomes 1.
            vol = Mathf.Clamp01(vol);

            Settings.Inst.SoundVolume.SetFloat(vol);
            _mixer.SetFloat("SoundVol", Utils.SoundLinearToDecibel(vol));
        }

        public void SetMusicVolume(float vol)
        {
            vol = Mathf.Clamp01(vol);

            Settings.Inst.MusicVolume.SetFloat(vol);
            _mixer.SetFloat("MusicVol", Utils.SoundLinearToDecibel(vol));
        }

        /// <summary>
        /// Re-applies the stored value, so the mixer matches Settings after startup.
        /// </summary>
        public void SetCurrentSoundVolume()
        {
            SetSoundVolume(SoundVolume);
        }

        public void SetCurrentMusicVolume()
        {
            SetMusicVolume(MusicVolume);
        }
    }
}
