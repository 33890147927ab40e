/*
 * Drives an ability button. SetAmount stores a count and enables the button only when that count
 * is positive. SetCooldown runs a coroutine that disables the button and counts down to a
 * server-time deadline. When the countdown ends, the stored amount is reapplied through SetAmount
 * to restore the button state.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace DrataVia
{
    public class UIAbility : BaseUI
    {
        [SerializeField] Image fill;
        [SerializeField] Button button;
        [SerializeField] Text text;
        int amount = 0;
        StringFast str = new StringFast(32);
        public Button Button { get { return button; } }

        public void SetAmount(int val)
        {
            amount = val;
            if (amount <= 0)
            {
                SetButton(false);
                text.text = "0";
            }
            else
            {
                SetButton(true);
                text.text = amount.ToString();
            }
        }

        public void SetCooldown(int endTime)
        {
            StartCoroutine(Cooldown(endTime));
        }

        IEnumerator Cooldown(int endTime)
        {
            // Times are Photon server milliseconds. Total is measured once at the start, so the
            // fill ratio is relative to the time that remained when the cooldown began.
            var total = endTime - PhotonNetwork.ServerTimestamp;
            var left = total;
            fill.gameObject.SetActive(true);
            SetButton(false);
            while (left > 0)
            {
                TimeSpan ts = TimeSpan.FromMilliseconds(left);
                text.text = str.S(ts.Minutes).A(":").A(ts.Seconds).ToString();
                // The fill grows from 0 toward 1: with total 10000 and left 4000 it is 0.6. The
                // loop runs only while left is positive, so total is never zero here.
                fill.fillAmount = (float)(total - left) / total;
                yield return new WaitForSeconds(0.2f);
                left = endTime - PhotonNetwork.ServerTimestamp;
            }

            // Restores the enabled state and text from the stored count, so a zero amount keeps
            // the button disabled after the cooldown.
            SetAmount(amount);
            yield return null;
        }

        /// <summary>
        /// A full fill marks the button as usable and an empty fill as unavailable. The cooldown
        /// loop overrides the fill while it runs.
        /// </summary>
        void SetButton(bool enabled)
        {
            button.interactable = enabled;
            if (!enabled)
                fill.fillAmount = 0;
            else
                fill.fillAmount = 1;
        }
    }
}
