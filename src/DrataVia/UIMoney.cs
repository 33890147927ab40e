/*
 * Shows the player's gold, silver and point balances and animates increases. Each currency keeps a
 * target value read from the backend, a shown value and a step size. On every player data update,
 * a drop is shown at once. A rise starts a coroutine on Bootstrapper.Coroutine that moves the
 * shown value toward the target in small steps. Values are floats and are shown rounded down, the
 * button opens the bank, and the update subscription lasts from spawn to despawn.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIMoney : BaseUI
    {
        [SerializeField] private Text _rubyCount;
        [SerializeField] private Text _silverCount;
        [SerializeField] private Text _goldCount;

        private Button _btn;

        /// <summary>
        /// Per-tick increment for each currency, recomputed whenever that currency's target rises.
        /// </summary>
        private float _goldUpdateStep = 0.0f;
        private float _silverUpdateStep = 0.0f;
        private float _rubyUpdateStep = 0.0f;

        /// <summary>
        /// Value currently on screen, which trails the target while an animation runs.
        /// </summary>
        private float _goldDisplayValue = 0.0f;
        private float _silverDisplayValue = 0.0f;
        private float _rubyDisplayValue = 0.0f;

        /// <summary>
        /// Latest balance read from the backend; each update is compared against this, not against
        /// the shown value.
        /// </summary>
        private float _goldMaxValue = 0.0f;
        private float _silverMaxValue = 0.0f;
        private float _rubyMaxValue = 0.0f;

        /// <summary>
        /// An increase is spread over about 1.8 seconds of 0.02-second ticks, and no tick adds less
        /// than 0.5.
        /// </summary>
        private float _animTimeSec = 1.8f;
        private float _animFreqSec = 0.02f;
        private float _minIncStep = 0.5f;

        protected override void OnSpawn()
        {
            _btn = GetComponent<Button>();
            App.UIManager.Bind(_btn, UIEnums.UIMoney_btn, App.UI.ShowBank);
            App.Backend.PlayerData.OnUpdate += OnPlayerDataUpdate;
            InitValues();
        }

        protected override void OnDespawn()
        {
            App.Backend.PlayerData.OnUpdate -= OnPlayerDataUpdate;
        }

        private void InitValues()
        {
            float goldValue = App.Backend.PlayerData.Player.Money.Gold;
            float silverValue = App.Backend.PlayerData.Player.Money.Silver;
            float rubyValue = App.Backend.PlayerData.Player.Money.Point;

            // Shown and target values start equal, so nothing animates right after spawn.
            _goldDisplayValue = _goldMaxValue = goldValue;
            UpdateGoldView();
            _silverDisplayValue = _silverMaxValue = silverValue;
            UpdateSilverView();
            _rubyDisplayValue = _rubyMaxValue = rubyValue;
            UpdateRubyView();
        }

        private void OnPlayerDataUpdate(string path)
        {
            float goldValue = App.Backend.PlayerData.Player.Money.Gold;

            // A decrease snaps both values to the new balance; any running animation loop then
            // finds the shown value no longer below the target and ends.
            if (goldValue < _goldMaxValue)
            {
                _goldDisplayValue = goldValue;
                _goldMaxValue = goldValue;
                UpdateGoldView();
                StopCoroutine(UpdateGoldDisplayValue());
            }
            else if (goldValue > _goldMaxValue)
            {
                _goldMaxValue = goldValue;
                // The step spreads the gap over 1.8 / 0.02 = 90 ticks. A gap of 900 gives 900 /
                // 1.8 * 0.02 = 10 per tick, while a gap of 20 gives about 0.22 and is raised to
                // the 0.5 floor.
                _goldUpdateStep = Mathf.Max((_goldMaxValue - _goldDisplayValue) / _animTimeSec * _animFreqSec, _minIncStep);

                // When the object is inactive, the new balance is shown at once without animation.
                if (gameObject.activeSelf)
                {
                    Bootstrapper.Coroutine.StopCoroutine("UpdateGoldDisplayValue");
                    Bootstrapper.Coroutine.StartCoroutine(UpdateGoldDisplayValue());
                }
                else
                {
                    _goldDisplayValue = goldValue;
                    UpdateGoldView();
                }
            }

            float silverValue = App.Backend.PlayerData.Player.Money.Silver;

            // Silver and points repeat the gold logic with their own fields; an unchanged balance
            // takes neither branch.
            if (silverValue < _silverMaxValue)
            {
                _silverDisplayValue = silverValue;
                _silverMaxValue = silverValue;
                UpdateSilverView();
                Bootstrapper.Coroutine.StopCoroutine("UpdateSilverDisplayValue");
            }
            else if (silverValue > _silverMaxValue)
            {
                _silverMaxValue = silverValue;
                _silverUpdateStep = Mathf.Max((_silverMaxValue - _silverDisplayValue) / _animTimeSec * _animFreqSec, _minIncStep);

                if (gameObject.activeSelf)
                {
                    Bootstrapper.Coroutine.StopCoroutine("UpdateSilverDisplayValue");
                    Bootstrapper.Coroutine.StartCoroutine(UpdateSilverDisplayValue());
                }
                else
                {
                    _silverDisplayValue = silverValue;
                    UpdateSilverView();
                }
            }

            float rubyValue = App.Backend.PlayerData.Player.Money.Point;

            if (rubyValue < _rubyMaxValue)
            {
                _rubyDisplayValue = rubyValue;
                _rubyMaxValue = rubyValue;
                UpdateRubyView();
                Bootstrapper.Coroutine.StopCoroutine("UpdateRubyDisplayValue");
            }
            else if (rubyValue > _rubyMaxValue)
            {
                _rubyMaxValue = rubyValue;
                _rubyUpdateStep = Mathf.Max((_rubyMaxValue - _rubyDisplayValue) / _animTimeSec * _animFreqSec, _minIncStep);
                if (gameObject.activeSelf)
                {
                    Bootstrapper.Coroutine.StopCoroutine("UpdateRubyDisplayValue");
                    Bootstrapper.Coroutine.StartCoroutine(UpdateRubyDisplayValue());
                }
                else
                {
                    _rubyDisplayValue = rubyValue;
                    UpdateRubyView();
                }
            }
        }

        private void UpdateGoldView()
        {
            // Flooring hides the fraction of an animating value, so 10.9 shows as 10.
            _goldCount.text = Mathf.FloorToInt(_goldDisplayValue).ToString();
        }

        private void UpdateSilverView()
        {
            _silverCount.text = Mathf.FloorToInt(_silverDisplayValue).ToString();
        }

        private void UpdateRubyView()
        {
            _rubyCount.text = Mathf.FloorToInt(_rubyDisplayValue).ToString();
        }

        private IEnumerator UpdateGoldDisplayValue()
        {
            // Even with a 0.02-second wait, Unity resumes a coroutine at most once per frame, so
            // ticks follow the frame rate when frames run longer.
            var waitSec = new WaitForSeconds(_animFreqSec);

            while (_goldDisplayValue < _goldMaxValue)
            {
                // The step is scaled by 60 * deltaTime, so at 60 frames per second each tick moves
                // about one step. MoveTowards never overshoots, so the loop ends exactly on the
                // target.
                _goldDisplayValue = Mathf.MoveTowards(_goldDisplayValue, _goldMaxValue, _goldUpdateStep * 60 * Time.deltaTime);
                UpdateGoldView();
                yield return waitSec;
            }
        }

        private IEnumerator UpdateSilverDisplayValue()
        {
            var waitSec = new WaitForSeconds(_animFreqSec);

            while (_silverDisplayValue < _silverMaxValue)
            {
                _silverDisplayValue = Mathf.MoveTowards(_silverDisplayValue, _silverMaxValue, _silverUpdateStep * 60 * Time.deltaTime);
                UpdateSilverView();
                yield return waitSec;
            }
        }

        private IEnumerator UpdateRubyDisplayValue()
        {
            var waitSec = new WaitForSeconds(_animFreqSec);

            while (_rubyDisplayValue < _rubyMaxValue)
            {
                _rubyDisplayValue = Mathf.MoveTowards(_rubyDisplayValue, _rubyMaxValue, _rubyUpdateStep * 60 * Time.deltaTime);
                UpdateRubyView();
                yield return waitSec;
            }
        }
    }
}
