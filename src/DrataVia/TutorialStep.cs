/*
 * Base class for tutorial steps. Initialize stores the TutorialStepData that every property reads,
 * so it must run first. Start then shows the tutorial window as the data describes; if the UI is
 * not in the step's required state, a coroutine polls every frame and calls Start again once it
 * is. Done and Skip both go through OnStepDone, which calls Release and then raises StepDone for
 * TutorialHandler. While the step is active, CanClick limits which UI elements may be clicked.
 */
using System.Collections;


using UnityEngine;

namespace DrataVia
{
    public abstract class TutorialStep : ITutorialStep
    {
        /// <summary>
        /// True only after Start has set up the window; until then CanClick allows every click.
        /// </summary>
        private bool _isActive;

        public event System.EventHandler StepDone;

        protected TutorialStepData _Data;

        public bool IsActiveButton { get { return _Data._stepDoneWhenClickActiveButton; } }

        public int NextStep { get { return (int)_Data._nextStep; } }

        public bool IsFinishSegment { get { return _Data._finishSegment; } }

        public TutorialEnums TypeStep { get { return _Data._typeStep; } }

        public MapsBattle MapBattle { get { return _Data._mapBattle; } }

        public int BattleMode { get { return (int)_Data._battleMode; } }

        public int MaxPlayers { get { return _Data._maxPlayers; } }

        public bool StartBattle { get { return _Data._startBattle; } }

        protected TutorialStep()
        {
        }

        public virtual void Initialize(TutorialStepData data)
        {
            _Data = data;
        }

        public virtual void Start()
        {
            // A step flagged _debugSkipStep finishes as soon as it starts.
            if (_Data._debugSkipStep)
            {
                Done();
                return;
            }

            if (CanStart())
            {
                _isActive = true;

                App.UI.TutorialWindow.SetIgnoreLockInput(_Data._dontLockInput);
                App.UI.TutorialWindow.SetMentorAlign(_Data._mentorAlign);
                App.UI.TutorialWindow.SetDescription(Boot.Localization.Get(_Data._localeKey));
                App.UI.TutorialWindow.SetPosition(_Data._offsetDialog);

                if (_Data._showArrow)
                {
                    App.UI.TutorialWindow.RotateArrow(_Data._rotateArrow);

                    // Устанвливаем указатель на кнопку
                    if (_Data._activeButton != UIEnums.Undefined)
                    {
                        // The button position is read one frame later, converted into the tutorial
                        // window's local space and shifted by _offsetArrow. The guard covers a
                        // step or UI that is gone by then.
                        Boot.WaitFrames(1, () =>
                        {
                            if (_Data == null || App.UI == null)
                            {
                                return;
                            }

                            var buttonTransform = App.UIManager.GetButtonTransform(_Data._activeButton, 0);
                            var buttonPosiiton = buttonTransform.transform.position;

                            var newPos = (App.UI.TutorialWindow.transform.InverseTransformPoint(buttonPosiiton));

                            App.UI.TutorialWindow.SetArrowPosition(newPos + _Data._offsetArrow);
                        });
                    }
                    else
                    {
                        App.UI.TutorialWindow.SetArrowPosition(_Data._offsetArrow);
                    }

                    // Показываем стрелочку
                    string animationName = "swipe";
                    // A non-empty _arrowAnimationName selects "swipe"; an empty one selects
                    // "select".
                    if (string.IsNullOrEmpty(_Data._arrowAnimationName))
                    {
                        animationName = "select";
                    }

                    App.UI.TutorialWindow.ShowArrow();
                    App.UI.TutorialWindow.AnimateArrow(animationName);
                }
                else
                {
                    App.UI.TutorialWindow.HideArrow();
                }

                if (_Data._showMentor)
                {
                    App.UI.TutorialWindow.Show();
                }
                else
                {
                    App.UI.TutorialWindow.Hide();
                }
            }
            else
            {
                _isActive = false;
                Bootstrapper.Coroutine.StartCoroutine(WaitStart());
            }
        }

        public virtual void Skip()
        {
            OnStepDone();
        }

        public virtual void Done()
        {
            OnStepDone();
        }

        /// <summary>
        /// Checked in order: an inactive step or _dontLockInput allows everything, then the
        /// _listOfAllowed elements are allowed, and otherwise only the exact _activeButton with
        /// _activeButtonID. With _activeButtonID 0, a click on that button with id 1 is refused.
        /// </summary>
        public bool CanClick(UIEnums e, int id)
        {
            if (!_isActive)
            {
                return true;
            }

            if (_Data._dontLockInput)
            {
                return true;
            }

            if (_Data._listOfAllowed.Contains(e))
            {
                return true;
            }

            return _Data._activeButton == e && id == _Data._activeButtonID;
        }

        public virtual bool CanStart()
        {
            return App.UI.State == _Data._stateCondition;
        }

        public virtual void Release()
        {
        }

        public virtual bool CanBeActive(UIRoot.UIState state)
        {
            return _Data._stateCondition == state;
        }

        public virtual bool CanBeReverted()
        {
            return _Data._canBeReverted;
        }

        /// <summary>
        /// Release runs before StepDone is raised, so subclass cleanup happens before the handler
        /// starts the next step.
        /// </summary>
        protected void OnStepDone()
        {
            Release();
            StepDone.SafeRaise(this, System.EventArgs.Empty);
        }

        public void HandleDisconnect()
        {
            if (_Data._closeWndIfDisconnect)
            {
                App.UI.TutorialWindow.Hide();
            }
        }

        /// <summary>
        /// Checks once per frame; Start re-checks CanStart itself and then shows the window.
        /// </summary>
        private IEnumerator WaitStart()
        {
            while (!CanStart())
            {
                yield return null;
            }

            Start();
        }
    }
}
