/*
 * Shows one day's ship reward in a daily-award row. InitShipBox fills the icons and ship name,
 * hides the active and complete markers, and subscribes to localization changes so the day label
 * is rebuilt in the current language. SetActiveDay and SetCompleteDay only ever switch a marker
 * on, so a marker stays visible until InitShipBox runs again.
 */
namespace DrataVia
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UIDailyAwardShipBox : MonoBehaviour
    {
        public Image shipIcon;
        public Image classShip;
        public Image activeDay;
        public Text dayCount;
        public Text nameOfShip;
        public Image completeDay;

        private int _day;
        private Localization _localization;
        private string _dayLoc;

        public void SetActiveDay()
        {
            activeDay.gameObject.SetActive(true);
        }

        public void InitShipBox(Sprite shipIconSprite, Sprite classShipIcon, string nameOfShiptxt, int dayCountTxt)
        {
            _day = dayCountTxt;

            _localization = Boot.Localization;
            _localization.OnChanged += UpdateLocalization;
            UpdateLocalization();
            
            activeDay.gameObject.SetActive(false);
            
            completeDay.gameObject.SetActive(false);

            shipIcon.sprite = shipIconSprite;

            classShip.sprite = classShipIcon;

            nameOfShip.text = nameOfShiptxt;
        }

        public void SetCompleteDay()
        {
            completeDay.gameObject.SetActive(true);
        }

        private void UpdateLocalization()
        {
            _dayLoc = _localization.Get("daily_day");

            if (dayCount != null)
            {
                // The stored day is zero-based and displayed one higher: with _day 0 and a
                // localized format containing {0}, the label shows 1. The label is optional and
                // left untouched when unassigned.
                dayCount.text = string.Format(_dayLoc, _day + 1);
            }
            
        }
    }
}
