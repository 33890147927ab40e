/*
 * Runs the waiting screen: each show enables one randomly chosen panel, resets the scrolling bar
 * and starts listening to the one-second tick. BattleGather reveals the room block and counts down
 * from the given seconds, shown as a formatted time span. Cancel hides the room and leaves the
 * room through BattleFinalizer. Update scrolls the bar's texture every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIWaitTutor : BaseUI
    {
        [SerializeField] private Transform room;
        [SerializeField] private Text time;
        [SerializeField] private RawImage waitBar;
        [SerializeField] private Button cancel;
        [SerializeField] private float moveSpeed = 0.15f;
        [SerializeField] private Transform[] _panels;

        private int gatherTime;
        private Coroutine coroutine;
        private int secondsToTick;

        protected override void OnSpawn()
        {
            App.UIManager.Bind(cancel, UIEnums.UIWaitTutor_Cancel, () =>
            {
                room.gameObject.SetActive(false);
                App.BattleFinalizer.LeaveRoom();
            });
        }

        protected override void OnDespawn()
        {
            // Detaching here as well as in OnHide keeps a despawned screen from receiving ticks.
            Boot.OnSecondTick -= OnSecondTick;
        }

        protected override void OnShow()
        {
            // The int Random.Range excludes the upper bound, so the index is always valid. With no
            // panels, the loop does nothing.
            var index = UnityEngine.Random.Range(0, _panels.Length);
            for (int i = 0; i < _panels.Length; i++)
            {
                _panels[i].gameObject.SetActive(i == index);
            }

            StopAllCoroutines();
            room.gameObject.SetActive(false);
            // Only the horizontal offset is reset to 0; the rest of the rectangle is kept.
            waitBar.uvRect = new Rect(0,waitBar.uvRect.y, waitBar.uvRect.width, waitBar.uvRect.height);
           
            Boot.OnSecondTick += OnSecondTick;
            UpdateSeconds(0);
        }

        protected override void OnHide()
        {
           Boot.OnSecondTick-= OnSecondTick;
        }

        private void OnSecondTick(int sec)
        {
            // The countdown stops at zero and the label stays at zero.
            if (secondsToTick > 0)
            {
                secondsToTick--;
                UpdateSeconds(secondsToTick);
            }
        }

        void UpdateSeconds(int seconds)
        {
            time.text = Utils.TimeSpanStr(TimeSpan.FromSeconds(seconds));
        }

        public void BattleGather(int seconds)
        {
            SetShow(true);
            room.gameObject.SetActive(true);
            secondsToTick = seconds;
            UpdateSeconds(secondsToTick);
        }

        public void SetCount(int count, int max)
        {
        }

        void Update()
        {
            // The horizontal UV offset grows by moveSpeed per second; at 0.15 it moves one full
            // texture width in about 6.7 seconds.
            waitBar.uvRect = new Rect(waitBar.uvRect.x + moveSpeed * Time.deltaTime, waitBar.uvRect.y, waitBar.uvRect.width, waitBar.uvRect.height);
        }
    }
}
