/*
 * Drives the tutorial overlay: a mentor message aligned left or right, a positioned root, and an
 * arrow that can be moved, rotated, shown, hidden and animated by trigger name. Both next buttons
 * raise TutorialNext and the skip button raises TutorialSkip through EventsManager. On spawn, the
 * screen binds its buttons, subscribes to TutorialHandler.StepChanged, stops the arrow animation
 * and hides itself. SetMentorAlign has to run before SetDescription, because it is what picks the
 * message that receives the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UITutorial : BaseUI
    {
        [SerializeField] private Transform _root;
        [SerializeField] private Transform _arrow;

        [SerializeField] private Button _nextButton;
        [SerializeField] private Button _skipStepButton;

        [SerializeField] private Button _nextBigButton;

        [SerializeField] private UITutorialMessage _mentorRight;
        [SerializeField] private UITutorialMessage _mentorLeft;

        [SerializeField] private UITutorialMessage _panel;
        [SerializeField] private Animator _animator;

        private Localization _localization;

        private UITutorialMessage _currentActiveMessage;

        private string _lastAnimate = string.Empty;

        public void SetIgnoreLockInput(bool dontLockInput)
        {
            // The large next button is shown only when input is not locked, giving a second way to
            // raise TutorialNext.
            _nextBigButton.gameObject.SetActive(dontLockInput);
        }

        protected override void OnSpawn()
        {
            _localization = Boot.Localization;
            // The extra delegate given to Bind always returns true.
            App.UIManager.Bind(_nextButton, UIEnums.Tutorial_nextButton,
                () =>
                {
                    OnNextClick();
                },
                () => { return true; }
            );
            // Unlike the other two buttons, skip is attached directly to onClick rather than
            // through UIManager.
            _skipStepButton.onClick.AddListener(OnSkipClick);

            App.UIManager.Bind(_nextBigButton, UIEnums.Tutorial_skipBigButton,
                () =>
                {
                    OnNextClick();
                },
                () => { return true; }
            );

            App.TutorialHandler.StepChanged += OnStepChanged;
            AnimateArrow("stop");
            Hide();
        }

        public void SetMentorAlign(EAlign mentorAlign)
        {
            _mentorRight.gameObject.SetActive(mentorAlign == EAlign.Right);
            _mentorLeft.gameObject.SetActive(mentorAlign == EAlign.Left);

            // Any value other than Left selects the right message. For a value that is neither
            // Left nor Right, both messages are hidden but the right one still receives
            // descriptions.
            if (mentorAlign == EAlign.Left)
            {
                _currentActiveMessage = _mentorLeft;
            }
            else
            {
                _currentActiveMessage = _mentorRight;
            }
        }

        public void ShowPanel(bool isVisible)
        {
        }

        public void RotateArrow(float rotateArrow)
        {
            // Rotation is about the z axis in degrees, which is the only axis that turns a flat UI
            // element.
            _arrow.localRotation = Quaternion.Euler(0, 0, rotateArrow);
        }

        private void OnNextClick()
        {
            App.EventsManager.Raise(EventLogic.TutorialNext, new EventArgsGeneric<object[]>(null));
        }

        private void OnSkipClick()
        {
            App.EventsManager.Raise(EventLogic.TutorialSkip, new EventArgsGeneric<object[]>(null));
        }

        protected override void OnHide()
        {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>> HIDE >>>>>>>>>>>>>>>>>>  ");
        }

        public void SetDescription(string text)
        {
            // _currentActiveMessage stays unset until SetMentorAlign has run.
            _currentActiveMessage.SetDescription(text);
        }

        public void SetPosition(Vector3 pos)
        {
            ((RectTransform)_root).anchoredPosition = pos;
        }

        public void ShowArrow()
        {
            _arrow.gameObject.SetActive(true);
        }

        public void HideArrow()
        {
            _arrow.gameObject.SetActive(false);
        }

        public void SetArrowPosition(Vector3 pos)
        {
            ((RectTransform)_arrow).anchoredPosition = pos;
        }

        private void OnStepChanged(object sender, EventArgsGeneric<ITutorialStep> e)
        {

        }

        public void AnimateArrow(string name)
        {
          Debug.Log("ANIM  = " + name + " " + _lastAnimate );
            _lastAnimate = name;
            // Update(0) makes the animator evaluate the new trigger at once without advancing
            // time, instead of waiting for its next frame.
            _animator.SetTrigger(name);
            _animator.Update(0);
           
        }
    }
}
