/*
 * Advances a round-robin index over the audio sources on each shot, wrapping to zero after the
 * last.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrataVia
{
    public class ShipShootingAudio : MonoBehaviour
    {
        [SerializeField] private List<AudioSource> _sources;
        
        private int _onQueueIdx;

        public void OnShot()
        {
            _onQueueIdx++;
            if(_onQueueIdx>= _sources.Count)
                _onQueueIdx = 0;
        }



    }
}
