/*
 * Plays the assigned clip through App.AudioManager when Play runs; without a clip it does nothing.
 */
using UnityEngine;

namespace DrataVia
{
    public class UISoundHolder : MonoBehaviour
    {
        [SerializeField]
        private AudioClip _clip;

        private void Play()
        {
            if (_clip)
                App.AudioManager.PlayFx(_clip);
        }
    }
}
