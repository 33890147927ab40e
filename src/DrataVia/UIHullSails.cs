/*
 * Shows hull and sail condition as two filled bars with text. Each bar is tinted by how full it is
 * and trailed by a second tweak bar. SetHull and SetSail update the main bars, and Update lets
 * each trailing bar catch up once it is ahead of its main bar, which leaves a drop visible for a
 * while. OnSpawn resets the colours and trailing bars to full and hides the panel until Init.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIHullSails : BaseUI
    {
        [SerializeField] Image imageSails;
        [SerializeField] Text textSails;

        [SerializeField] Image imageHull;
        [SerializeField] Text textHull;

        [SerializeField] Image imageHullTweak;
        [SerializeField] Image imageSailsTweak;

        [SerializeField] private Color hullFull;
        [SerializeField] private Color hullMiddle;
        [SerializeField] private Color hullLow;

        [SerializeField] private Color sailsFull;
        [SerializeField] private Color sailsMiddle;
        [SerializeField] private Color sailsLow;

        private bool _updateHull = false;
        private bool _updateSails = false;
        /// <summary>
        /// Minimum gap by which a trailing bar must exceed its main bar before it starts to follow.
        /// </summary>
        private float _delta = 0.001f;

        protected override void OnSpawn()
        {
            imageHull.color = hullFull;
            imageSails.color = sailsFull;
            imageHullTweak.fillAmount = 1.0f;
            imageSailsTweak.fillAmount = 1.0f;
            Disable();
        }

        public void Init()
        {
            Enable();
        }

        public void Deinit()
        {
            Disable();
        }
        //set FillAmount and color for HealthBar by hull
        public void SetHull(float fillAmountHull, string hull)
        {
            imageHull.fillAmount = fillAmountHull;
            imageHull.color = CalcHullColor(fillAmountHull);
            textHull.text = hull;
        }
        //set FillAmount and color for HealthBar by sail
        public void SetSail(float fillAmountSails, string sails)
        {
            imageSails.fillAmount = fillAmountSails;
            imageSails.color = CalcSailsColor(fillAmountSails);
            textSails.text = sails;
        }

        private void Update()
        {
            if(_updateHull)
            {
                // Lerping by frame time covers a share of the remaining gap each frame, about 1/60
                // at 60 fps, so the trailing bar slows as it closes in; the flag clears once the
                // two are approximately equal.
                imageHullTweak.fillAmount = Mathf.Lerp(imageHullTweak.fillAmount, imageHull.fillAmount, Time.deltaTime);
                _updateHull = !Mathf.Approximately(imageHullTweak.fillAmount, imageHull.fillAmount);
            }
            else
            {
                // Only a trailing bar above the main bar starts the catch-up; a rising main bar
                // does not trigger it.
                if (imageHullTweak.fillAmount - imageHull.fillAmount >= _delta)
                {
                    _updateHull = true;
                }
            }
            if(_updateSails)
            {
                imageSailsTweak.fillAmount = Mathf.Lerp(imageSailsTweak.fillAmount, imageSails.fillAmount, Time.deltaTime);
                _updateSails = !Mathf.Approximately(imageSailsTweak.fillAmount, imageSails.fillAmount);
            }
            else
            {
                if (imageSailsTweak.fillAmount - imageSails.fillAmount >= _delta)
                {
                    _updateSails = true;
                }
            }
        }


        private Color CalcHullColor(float hp)
        {
            // Above 0.5 is full, above 0.25 up to 0.5 is middle, and the rest is low; for example
            // 0.3 gives hullMiddle.
            if (hp > 0.5f) return hullFull;
            else if (hp <= 0.5f && hp > 0.25f) return hullMiddle;
            else return hullLow;
        }

        private Color CalcSailsColor(float hp)
        {
            if (hp > 0.5f) return sailsFull;
            else if (hp <= 0.5f && hp > 0.25f) return sailsMiddle;
            else return sailsLow;
        }
    }
}
