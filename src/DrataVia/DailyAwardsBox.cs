/*
 * One cell of the daily awards strip. Init stores the zero-based day, subscribes to localization
 * changes, hides both state overlays and shows the award count with a named icon. The day label is
 * rebuilt on every language change as _day+1, so day 0 reads as day 1. SetActiveDay and
 * SetCompleteDay only switch their overlay on.
 */
namespace DrataVia
{
    using UnityEngine;
    using UnityEngine.UI;

    public class DailyAwardsBox : MonoBehaviour
    {
        private int _day = 0;

        public Text awardDay;
        public Text awardCount;
        public Image awardType;
        public Image activeDay;
        public Image completeDay;

        private Localization _localization;
        private string _dayLoc;

        public void SetActiveDay()
        {
            activeDay.gameObject.SetActive(true);
        }

        public void SetCompleteDay()
        {
            completeDay.gameObject.SetActive(true);
        }

        public void Init(int count, string type, int day)
        {
            _day = day;

            _localization = Boot.Localization;
            _localization.OnChanged += UpdateLocalization;

            UpdateLocalization();

            activeDay.gameObject.SetActive(false);
            completeDay.gameObject.SetActive(false);
            awardCount.text = count.ToString();
            awardType.sprite = App.ViewData.GetNamedIcon(type);
        }

        private void UpdateLocalization()
        {
            _dayLoc = _localization.Get("daily_day");

            // awardDay may be unassigned, so the label is written only when it is present.
            if(awardDay != null)
            {
                awardDay.text = string.Format(_dayLoc, _day + 1);
            }
        }
    }
}
