/*
 * Base for scene maps that handles background music. On load the music source moves under the
 * camera, is set to loop and gets a random clip that starts after one second. On unload it goes
 * back under the map and is stopped and cleared, and view skins are unloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DrataVia
{
    public class MapBase : Map
    {
        [SerializeField] private Transform camSlot;
        public Transform CamSlot { get { return camSlot; } }

        [SerializeField] private AudioSource music;
        [SerializeField] private List<AudioClip> musics;

        protected override void OnLoad()
        {
            // спавним музыку
            music.Stop();
            music.transform.SetParent(Boot.UnityCamera.transform, false);

            music.loop = true;
            // With no clips, nothing plays.
            if (musics.Count > 0)
            {
                music.clip = musics.RandomElement();

                StartCoroutine(PlayDelayedSound());
            }
        }

        IEnumerator PlayDelayedSound()
        {
            yield return new WaitForSeconds(1);
            music.Play();
        }

        protected override void OnUnload()
        {
            music.transform.SetParent(transform, false);
            music.clip = null;
            music.Stop();
            App.ViewData.UnloadSkins();
        }
    }
}
