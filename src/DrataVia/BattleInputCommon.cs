/*
 * Picks one of three input strategies by the control type stored in PlayerPrefs and forwards its
 * events as a single source. InitInput detaches the previous strategy, initializes the chosen one
 * and subscribes to its Activate, Turn and SpeedChanged events. Speed arrives as deltas and is
 * added up and clamped here before being passed on. Two strategies relay the app-wide Speed and
 * Steer events. The steering strategy takes turn values from drags on the rotate control and press
 * state from pointer down and up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DrataVia
{
    public class BattleInputCommon : IBattleInputCommon
    {
        public event EventHandler<EventArgsGeneric<float>> SpeedChanged;
        public event EventHandler<EventArgsGeneric<float, float>> Turn;
        public event EventHandler<EventArgsGeneric<bool>> Activate;
        public event EventHandler<EventArgsGeneric<TypeControl, TypeControl>> InputModeChanged;

        /// <summary>
        /// One instance per control type lives as long as this object, so switching modes reuses
        /// the same strategy objects.
        /// </summary>
        private Dictionary<TypeControl, IBattleInput> _inputs = new Dictionary<TypeControl, IBattleInput>
        {
            { TypeControl.Classic, new BattleInputClassic()},
            { TypeControl.Hybrid, new BattleInputHybrid()},
            { TypeControl.Steering, new BattleInputSteering()},
        };

        private MoveHelper _moveHelper;
        /// <summary>
        /// Accumulated speed level, kept between 0 and Ship.MaxSpeedLevel by OnSpeedChange and
        /// carried across InitInput calls until Reset sets it to 0.
        /// </summary>
        private float _currentSpeedValue;

        private IBattleInput _currentInput;
        private readonly IEventsManager<EventLogic> _eventsManager;

        public float SpeedValue => _currentSpeedValue;

        public BattleInputCommon(IEventsManager<EventLogic> eventsManager)
        {
            _eventsManager = eventsManager;
        }

        public TypeControl CurrentInput
        {
            // Read from PlayerPrefs on every access rather than cached, giving 0 when nothing has
            // been stored.
            get => (TypeControl)PlayerPrefs.GetInt("BATTLE_CONTROL", 0);

            set
            {
                // The old mode is read before the write so listeners get both values, and the
                // event fires even when the value is unchanged. The setter does not switch
                // _currentInput; that happens only when InitInput runs.
                var prev = CurrentInput;
                var current = value;
                PlayerPrefs.SetInt("BATTLE_CONTROL", (int)value);
                PlayerPrefs.Save();
                InputModeChanged.SafeRaise(this, new EventArgsGeneric<TypeControl, TypeControl>(prev, current));
            }
        }

        /// <summary>
        /// Must be called again after CurrentInput changes in order to switch strategies; a null
        /// moveHelper skips syncing the slider.
        /// </summary>
        public void InitInput(IControlRotate controlRotate, MoveHelper moveHelper)
        {
            _moveHelper = moveHelper;

            // The prior strategy is detached first, so a repeated call leaves one set of handlers
            // on the strategy and the events manager, not two.
            Clear();

            // A stored value outside the three mapped types, for example 7, goes to the else
            // branch, which only logs an error and attaches no handlers.
            if (_inputs.ContainsKey(CurrentInput))
            {
                _currentInput = _inputs[CurrentInput];
                _currentInput.Initialize(controlRotate);

                _currentInput.Activate += OnActivate;
                _currentInput.Turn += OnTurn;
                _currentInput.SpeedChanged += OnSpeedChange;

                if (_moveHelper != null)
                {
                    // Pushes the kept level back into the slider so its position matches
                    // _currentSpeedValue after a mode switch.
                    _moveHelper.InitializeSpeed(_currentSpeedValue);
                }
            }
            else
            {
                Debug.LogError("Unknown input type " + CurrentInput);
            }
        }


        /// <summary>
        /// Only zeroes the stored level; the slider is not touched until the next InitInput.
        /// </summary>
        public void Reset()
        {
            _currentSpeedValue = 0;
        }

        private void OnActivate(object sender, EventArgsGeneric<bool> e)
        {
            Activate.SafeRaise(sender, e);
        }

        private void OnTurn(object sender, EventArgsGeneric<float, float> e)
        {
            // Turns pass only while App.TutorialHandler.CanClick allows the rotate-button id;
            // otherwise they are dropped without being recorded.
            if (App.TutorialHandler.CanClick(UIEnums.UIBattle_rotateBtn_tutor, 0))
            {
                Turn.SafeRaise(sender, e);
            }
        }

        private void OnSpeedChange(object sender, EventArgsGeneric<float> e)
        {
            // Incoming values are deltas: with the level at 2, a delta of +1 gives 3, and a delta
            // of -5 clamps to 0.
            _currentSpeedValue = Mathf.Clamp(_currentSpeedValue + e.Object1, 0, Ship.MaxSpeedLevel);
            // The args receive the clamped level before being raised again, so listeners here get
            // the level rather than the delta.
            e.Initialize(_currentSpeedValue);
            SpeedChanged.SafeRaise(sender, e);
        }

        /// <summary>
        /// Does nothing before the first InitInput. Otherwise it undoes the strategy's own
        /// subscriptions and the three handlers that InitInput added.
        /// </summary>
        private void Clear()
        {
            if (_currentInput != null)
            {
                _currentInput.Clear();
                _currentInput.Activate -= OnActivate;
                _currentInput.Turn -= OnTurn;
                _currentInput.SpeedChanged -= OnSpeedChange;
            }
        }
    }
    
    /// <summary>
    /// Relays the app-wide Speed and Steer events the same way the classic strategy does; Enable
    /// and Disable have empty bodies.
    /// </summary>
    public class BattleInputHybrid : IBattleInput
    {
        public event EventHandler<EventArgsGeneric<float>> SpeedChanged;
        public event EventHandler<EventArgsGeneric<float, float>> Turn;
        public event EventHandler<EventArgsGeneric<bool>> Activate;

        private EventArgsGeneric<float> _turn = new EventArgsGeneric<float>(0);
        private EventArgsGeneric<bool> _speed = new EventArgsGeneric<bool>(false);

        public void Enable()
        {
        }

        public void Disable()
        {
        }

        public void Initialize(IControlRotate controlRotate)
        {
            App.EventsManager.Subscribe(EventLogic.Speed, OnSpeedChanged);
            App.EventsManager.Subscribe(EventLogic.Steer, OnTurnChanged);
        }

        public void Clear()
        {
            App.EventsManager.UnSubscribe(EventLogic.Speed, OnSpeedChanged);
            App.EventsManager.UnSubscribe(EventLogic.Steer, OnTurnChanged);
        }

        private void OnSpeedChanged(object sender, EventArgsGeneric<object[]> e)
        {
            SpeedChanged.SafeRaise(this, new EventArgsGeneric<float>((float)e.Object1[0]));
        }

        private void OnTurnChanged(object sender, EventArgsGeneric<object[]> e)
        {
            Turn.SafeRaise(this, new EventArgsGeneric<float, float>((float)e.Object1[0], 0));
        }
    }
    
    /// <summary>
    /// Takes turns from drag gestures on the rotate control instead of the Steer event, while speed
    /// still comes from the app-wide Speed event. Initialize must run before Clear, because Clear
    /// dereferences the control passed to Initialize.
    /// </summary>
    public class BattleInputSteering : IBattleInput
    {
        public event EventHandler<EventArgsGeneric<float>> SpeedChanged;
        public event EventHandler<EventArgsGeneric<float, float>> Turn;
        public event EventHandler<EventArgsGeneric<bool>> Activate;

        private IControlRotate _controlRotate;
        /// <summary>
        /// Pointer position at drag start; each drag offset is measured from here, not from the
        /// previous frame.
        /// </summary>
        private Vector2 _startPoint = Vector2.zero;
        /// <summary>
        /// One args object is reused for every Turn raised here, and its values are overwritten
        /// each time.
        /// </summary>
        private EventArgsGeneric<float, float> _turn = new EventArgsGeneric<float, float>(0, 0);
        private EventArgsGeneric<bool> _speed = new EventArgsGeneric<bool>(false);

        public void Initialize(IControlRotate controlRotate)
        {
            _controlRotate = controlRotate;

            _controlRotate.PointerDown += OnPointerDown;
            _controlRotate.PointerUp += OnPointerUp;
            _controlRotate.PointerDragg += OnPointerDragg;

            _controlRotate.PointerBeginDragg += OnPointerBeginDragg;
            _controlRotate.PointerEndDragg += OnPointerEndDragg;
            App.EventsManager.Subscribe(EventLogic.Speed, OnSpeedChanged);
        }

        public void Clear()
        {
            _controlRotate.PointerDown -= OnPointerDown;
            _controlRotate.PointerUp -= OnPointerUp;
            _controlRotate.PointerDragg -= OnPointerDragg;

            _controlRotate.PointerBeginDragg -= OnPointerBeginDragg;
            _controlRotate.PointerEndDragg -= OnPointerEndDragg;
            App.EventsManager.UnSubscribe(EventLogic.Speed, OnSpeedChanged);
        }

        private void OnPointerDragg(object sender, EventArgsGeneric<UnityEngine.EventSystems.PointerEventData> e)
        {
            // Frames with no pointer movement raise nothing.
            if (e.Object1.delta.SqrMagnitude() != 0)
            {
                var offset = e.Object1.position.x - _startPoint.x;
                // The horizontal offset is divided by the control's width and clamped. With width
                // 200, a drag 50 to the right gives 0.25 and a drag 300 to the left gives -1. The
                // raw per-frame x delta goes out as the second value.
                var value = Mathf.Clamp(offset / _controlRotate.Rect.width, -1, 1);
                _turn.Initialize(value, e.Object1.delta.x);
                Turn.SafeRaise(this, _turn);
            }
        }

        private void OnPointerBeginDragg(object sender, EventArgsGeneric<UnityEngine.EventSystems.PointerEventData> e)
        {
            _startPoint = e.Object1.position;
        }

        private void OnPointerEndDragg(object sender, EventArgsGeneric<UnityEngine.EventSystems.PointerEventData> e)
        {
            
        }

        /// <summary>
        /// Releasing reports the control as inactive, then sends a zero turn so listeners stop
        /// turning.
        /// </summary>
        private void OnPointerUp(object sender, EventArgs e)
        {
            Activate.SafeRaise(this, new EventArgsGeneric<bool>(false));
            _turn.Initialize(0, 0);
            Turn.SafeRaise(this, _turn);
        }

        private void OnPointerDown(object sender, EventArgs e)
        {
            Activate.SafeRaise(this, new EventArgsGeneric<bool>(true));
        }

        private void OnSpeedChanged(object sender, EventArgsGeneric<object[]> e)
        {
            SpeedChanged.SafeRaise(this, new EventArgsGeneric<float>((float)e.Object1[0]));
        }
    }
}
