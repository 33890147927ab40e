/*
 * Pops up a frag reward value with an animator state and hides it again after a set timeout.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIFragReward : BaseUI
    {
        [SerializeField]
        private Animator animator;

        [SerializeField]
        private Text value;

        [SerializeField]
        private string stateName;

        [SerializeField]
        private float hideTimeout;

        private int stateHash;

        protected override void OnSpawn()
        {
            // The state name is hashed once at spawn, so Show can play the state by its hash.
            stateHash = Animator.StringToHash(stateName);

            Stop();
        }

        private void Stop()
        {
            animator.gameObject.SetActive(false);
            animator.StopPlayback();
        }

        public void Show(int val)
        {
            // Positive values get a plus sign: 5 shows as "+5", while -3 and 0 show unchanged.
            value.text = (val > 0 ? "+" : string.Empty) + val.ToString();

            animator.gameObject.SetActive(true);
            animator.Play(stateHash);

            // Hides the popup after hideTimeout seconds.
            Boot.WaitTime(hideTimeout, Stop);
        }
    }
}
