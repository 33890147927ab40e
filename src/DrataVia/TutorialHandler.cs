
/*
 * Runs the tutorial as a chain of steps read from a TutorialConfig resource. Start(index) looks up
 * the step data, creates the step through TutorialStepFactory, subscribes to its StepDone, and
 * calls Initialize and then Start. When a step finishes, OnStepDone records analytics and progress
 * and calls Start with the step's NextStep; missing data ends the tutorial. A UI state the step
 * does not accept, or a Photon disconnect, reverts a revertible step and may restart its segment.
 * Every UI click passes through CanClick, which defers to the current step.
 */
using UnityEngine;

namespace DrataVia
{
    public class TutorialHandler : ITutorialHandler
    {
        private int _currentStepIndex;
        private ITutorialStep _currentStep;
        private readonly ITutorialConfig _config;
        private TutorialStepFactory _factory = new TutorialStepFactory();

        public event System.EventHandler TutorialDone;

        public event System.EventHandler<EventArgsGeneric<ITutorialStep>> StepChanged;

        public bool IsActive { get; private set; }

        /// <summary>
        /// Falls back to MapsBattle.Count when no step is set, the same value TutorialStepData uses
        /// when a step names no map.
        /// </summary>
        public MapsBattle MapBattle
        {
            get
            {
                if (_currentStep != null)
                {
                    return _currentStep.MapBattle;
                }

                return MapsBattle.Count;
            }
        }

        public int Mode
        {
            get
            {
                return _currentStep.BattleMode;
            }
        }

        /// <summary>
        /// Reports 2 players whenever no tutorial step is active.
        /// </summary>
        public int MaxPlayers
        {
            get
            {
                if (IsActive)
                {
                    return _currentStep.MaxPlayers;
                }

                return 2;
            }
        }

        public bool StartBattle
        {
            get
            {
                return _currentStep != null && _currentStep.StartBattle;
            }
        }

        public TutorialHandler()
        {
            _config = Resources.Load<TutorialConfig>("configs/tutorial_config");
        }

        public override string ToString()
        {
            if (_currentStep != null)
            {
                return "Active tutor step=" + _currentStep.TypeStep;
            }

            return base.ToString();
        }

        /// <summary>
        /// The click filter, the skip and next events, and the disconnect and UI state handlers are
        /// always attached. The four listeners that set skipTutor are attached only while that
        /// preference is not yet 1.
        /// </summary>
        public void Initialize()
        {
            App.UIManager.BeforeClick += OnBeforeClick;
            App.EventsManager.Subscribe(EventLogic.TutorialSkip, OnSkipStep);
            App.EventsManager.Subscribe(EventLogic.TutorialNext, OnNextStep);
            App.Net.DisconnectedFromPhoton += OnDisconnectedFromPhoton;
            App.UI.StateChanged += OnStateChanged;

            if (PlayerPrefs.GetInt("skipTutor", 0) == 1)
            {
                return;
            }

            App.EventsManager.Subscribe(EventLogic.UpStaff, ForceSkipIfUpgrade);
            App.EventsManager.Subscribe(EventLogic.BuyShip, ForceSkipIfUpgrade);
            App.EventsManager.Subscribe(EventLogic.SkipStaff, ForceSkipIfUpgrade);
            App.EventsManager.Subscribe(EventLogic.UpgradeTimeEnd, ForceSkipIfUpgrade);
        }

        /// <summary>
        /// The first of the four events sets skipTutor to 1 and detaches all four, so this runs
        /// once; TutorialStep19 and later calls to Initialize read the preference.
        /// </summary>
        private void ForceSkipIfUpgrade(object sender, System.EventArgs e)
        {
            PlayerPrefs.SetInt("skipTutor", 1);
            App.EventsManager.UnSubscribe(EventLogic.UpStaff, ForceSkipIfUpgrade);
            App.EventsManager.UnSubscribe(EventLogic.BuyShip, ForceSkipIfUpgrade);
            App.EventsManager.UnSubscribe(EventLogic.SkipStaff, ForceSkipIfUpgrade);
            App.EventsManager.UnSubscribe(EventLogic.UpgradeTimeEnd, ForceSkipIfUpgrade);
        }

        public void Start(int stepIndex)
        {
            _currentStep = null;

            TutorialStepData data = _config.GetDataByStep(stepIndex);

            // A step flagged _debugSkipStep is passed over by starting its _nextStep directly,
            // without creating the step.
            if (data != null && data._debugSkipStep)
            {
                Debug.Log($"<b>DEBUG</b> Skip to next step = {data._nextStep}");

                Start((int)data._nextStep);

                return;
            }

            if (data != null)
            {
                Debug.Log("<b>START STEP</b>  = " + data._typeStep);
                // CurrentStep is written here only while progress is still Undefined; after that,
                // OnStepDone updates it at segment ends.
                if (App.TutorialProgress.CurrentStep == TutorialEnums.Undefined)
                {
                    App.TutorialProgress.CurrentStep = data._typeStep;
                }

                IsActive = true;
                var step = _factory.Create(data._typeStep);
                _currentStep = step;
                _currentStep.StepDone += OnStepDone;
                _currentStep.Initialize(data);
                // Initialize can call Done. OnStepDone then re-enters Start, so _currentStep may
                // already point to the next step, or be null, by the time this line runs. A next
                // step was already fully started by that inner call.
                if (_currentStep != null && _currentStep != step)
                {
                    return;
                }

                _currentStepIndex = stepIndex;

                StepChanged.SafeRaise(this, new EventArgsGeneric<ITutorialStep>(_currentStep));

                // _currentStep can be null here when Initialize ended the tutorial, as
                // TutorialStep23 does through CloseAllTutorial. In that case the check above lets
                // null through, StepChanged is raised with null, and this return skips Start.
                if (_currentStep == null)
                {
                    return;
                }

                _currentStep.Start(); 
            }
            else
            {
                CloseAllTutorial();
            }
        }

        public bool CanClick(UIEnums e, int id)
        {
            if (_currentStep != null)
            {
                return _currentStep.CanClick(e, id);
            }

            return true;
        }

        private void OnStateChanged(object sender, EventArgsGeneric<UIRoot.UIState> e)
        {
            // Reverts when the new UI state is not the one the current step is configured for.
            if (_currentStep != null && !_currentStep.CanBeActive(e.Object1))
            {
                Revert();
            }
        }

        private void OnDisconnectedFromPhoton(object sender, System.EventArgs e)
        {
            Revert();
        }

        private void Revert()
        {
            if (_currentStep != null && _currentStep.CanBeReverted())
            {
                Debug.Log("##############  STEP = " + _currentStep.TypeStep);
                _currentStep.HandleDisconnect();

                // The segment is looked up before Release and clearing because the lookup needs
                // the step's TypeStep. With _resetIfDisconnect the tutorial restarts from the
                // segment's first step; otherwise it stays inactive with no step.
                var segment = _config.GetSegmentByStep((int)_currentStep.TypeStep);

                _currentStep.Release();
                _currentStep = null;
                IsActive = false;

                Debug.Log("##############  STEP NULL = ");

                if (segment._resetIfDisconnect)
                {
                    Start((int)segment._startStep);
                }
            }
        }

        private bool OnBeforeClick(ComplexKey<UIEnums, int> e)
        {
            return CanClick(e.key, e.val);
        }

        private void OnStepDone(object sender, System.EventArgs e)
        {
            // Returns early when no step is set, for example after CloseAllTutorial or a revert.
            if (_currentStep == null)
            {
                return;
            }

            AnalyticsData.FinishedTutorialStep(_currentStep.TypeStep,
                _config.GetDataByStep((int)_currentStep.TypeStep)._descripton,
                _config.GetSegmentByStep((int)_currentStep.TypeStep).description);

            // Detached before the next step starts, so a later Done on the finished step no longer
            // reaches the handler.
            _currentStep.StepDone -= OnStepDone;

            // если шаг завершающий то прячем диалог
            if (_currentStep.IsFinishSegment)
            {
                App.UI.TutorialWindow.HideArrow();
                App.UI.TutorialWindow.Hide();

                App.TutorialProgress.CurrentStep = (TutorialEnums)_currentStep.NextStep;
                App.TutorialProgress.SetStepPassed(_currentStep.TypeStep);
            }

            Start(_currentStep.NextStep);
        }

        /// <summary>
        /// TutorialSkip and TutorialNext finish the current step from outside; both end in the
        /// step's OnStepDone.
        /// </summary>
        private void OnSkipStep(object sender, System.EventArgs e)
        {
            _currentStep.Skip();
        }

        private void OnNextStep(object sender, System.EventArgs e)
        {
            _currentStep.Done();
        }

        /// <summary>
        /// Marks progress Finished and the current step passed, clears the step, reports completion
        /// to the Facebook SDK and raises TutorialDone. Steps may call this from inside their
        /// Initialize.
        /// </summary>
        public void CloseAllTutorial()
        {
            IsActive = false;
            App.TutorialProgress.CurrentStep = TutorialEnums.Finished;

            if (_currentStep != null)
            {
                App.TutorialProgress.SetStepPassed(_currentStep.TypeStep);
            }

            _currentStep = null;
            Debug.Log("CloseAllTutorial");
            FacebookSDK.TutorialCompleted();

            TutorialDone.SafeRaise(this, System.EventArgs.Empty);
        }
    }
}
