/*
 * Shows a battle countdown in two phases: a loading count started by BattleLoad and a start count
 * started by BattleStart. Each entry point shows the screen, shows only its own box, sets its own
 * counter and zeroes the other. While the screen is shown, the one-second tick handler lowers
 * whichever counter is still positive and rewrites its label. Once both counters are zero, the
 * next tick hides the screen. The single tag passed to the localized label is kept in one shared
 * array.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIStatus : BaseUI
    {
        [SerializeField] private GameObject background;
        [SerializeField] private GameObject boxLoad;
        [SerializeField] private LocText textLoad;
        [SerializeField] private GameObject boxStart;
        [SerializeField] private LocText textStart;
        /// <summary>
        /// Remaining seconds of each phase. Only one is nonzero after either entry point runs, so
        /// the tick handler knows which box to update.
        /// </summary>
        private int loadSecs;
        private int startSecs;
        /// <summary>
        /// Reused for every label update; slot 0 is overwritten with the new number before each
        /// SetTags call.
        /// </summary>
        private string[] tags = new string[1];

        public void BattleLoad(int loadTime)
        {
            SetShow(true);
            background.SetActive(false);
            boxLoad.SetActive(true);
            boxStart.SetActive(false);
            loadSecs = loadTime;
            startSecs = 0;
            UpdateLoad(loadSecs);
        }

        public void BattleStart(int startTime)
        {
            SetShow(true);
            background.SetActive(false);
            boxLoad.SetActive(false);
            boxStart.SetActive(true);
            loadSecs = 0;
            startSecs = startTime;
            UpdateStart(startSecs);
        }

        public override void SetShow(bool show)
        {
            base.SetShow(show);
        }

        protected override void OnShow()
        {
            // The tick handler is attached here and removed in OnHide, so counting only happens
            // while the screen is shown.
            Boot.OnSecondTick += OnSecondTick;
        }

        protected override void OnHide()
        {
            Boot.OnSecondTick -= OnSecondTick;
        }

        private void OnSecondTick(int sec)
        {
            // Trace for BattleLoad(3): the labels read 3, then 2, 1 and 0 on the next three ticks.
            // The tick after that finds both counters at zero and hides the screen. A negative
            // start value is never lowered and never hides.
            if (loadSecs > 0)
            {
                loadSecs--;
                UpdateLoad(loadSecs);
            }
            else if (startSecs > 0)
            {
                startSecs--;
                UpdateStart(startSecs);
            }
            else if (startSecs == 0)
            {
                Hide();
            }
        }

        private void UpdateLoad(int secs)
        {
            tags[0] = secs.ToString();
            textLoad.SetTags(tags);
        }
        private void UpdateStart(int secs)
        {
            tags[0] = secs.ToString();
            textStart.SetTags(tags);
        }
    }
}
