/*
 * Serializable inspector settings for one tutorial step, with headers in Russian. TutorialStep
 * reads them to set up the window, the arrow and the click lock. TutorialHandler reads them to
 * choose the next step and the battle setup, and to decide whether a step can be reverted.
 */
using System.Collections.Generic;

using UnityEngine;

namespace DrataVia
{
    [System.Serializable]
    public class TutorialStepData
    {
        /// <summary>
        /// Sent with analytics when the step finishes.
        /// </summary>
        [SerializeField]
        public string _descripton;

        [Header("отладка! игнорировать этот шаг")]
        [SerializeField]
        public bool _debugSkipStep;

        [Header("ключ локали")]
        [SerializeField]
        public string _localeKey;

        [Header("номер шага")]
        [SerializeField]
        public TutorialEnums _typeStep;

        [Header("режим боя")]
        [SerializeField]
        public BattleModes _battleMode;

        [Header("запускать бой при старте игры")]
        [SerializeField]
        public bool _startBattle;

        [Header("смещение позиции диалога")]
        [SerializeField]
        public Vector2 _offsetDialog;

        [Header("смещение указателя")]
        [SerializeField]
        public Vector3 _offsetArrow;

        [Header("показать/спрятать указатель")]
        [SerializeField]
        public bool _showArrow;

        [Header("угол поворота указателя в град")]
        [SerializeField]
        public float _rotateArrow;

        [Header("элемент ui на который указывает указатель/или ожидание клика по нему")]
        [SerializeField]
        public UIEnums _activeButton;

        /// <summary>
        /// Compared with the clicked element's id, together with _activeButton, when input is
        /// locked.
        /// </summary>
        [SerializeField]
        public int _activeButtonID;

        [Header("true - шаг завершает сегмент(прячем диалог)")]
        [SerializeField]
        public bool _finishSegment;

        [Header("шаг выполнен при клике на _activeButton")]
        [SerializeField]
        public bool _stepDoneWhenClickActiveButton;

        /// <summary>
        /// Cast to int and passed to TutorialHandler.Start, which looks up the config entry for
        /// that number.
        /// </summary>
        [Header("индекс следующего шага")]
        [SerializeField]
        public TutorialEnums _nextStep;

        // Optional
        [Header("локация")]
        [SerializeField]
        public MapsBattle _mapBattle = MapsBattle.Count;

        [Header("кол-во игроков  в бою")]
        [SerializeField]
        public int _maxPlayers = 5;

        [Header("расположение ментора")]
        [SerializeField]
        public EAlign _mentorAlign = EAlign.Right;

        /// <summary>
        /// Start shows the step only while App.UI.State equals this value, and a change to another
        /// state reverts a revertible step.
        /// </summary>
        [Header("для какого стейта этот шаг")]
        [SerializeField]
        public UIRoot.UIState _stateCondition = UIRoot.UIState.Main;

        /// <summary>
        /// The default of true leaves all clicks open.
        /// </summary>
        [Header("если false - то ожидание нажатия _activeButton")]
        [SerializeField]
        public bool _dontLockInput = true;

        [Header("закрывать окно тутора, если был дисконнект")]
        [SerializeField]
        public bool _closeWndIfDisconnect = true;

        /// <summary>
        /// UI elements that stay clickable while input is locked.
        /// </summary>
        [SerializeField]
        public List<UIEnums> _listOfAllowed = new List<UIEnums>();

        [Header("true - диалог с ментором показывать")]
        [SerializeField]
        public bool _showMentor = true;

        [Header("Название анимации")]
        [SerializeField]
        public string _arrowAnimationName = string.Empty;

        /// <summary>
        /// Checked by TutorialHandler.Revert after a disconnect or a UI state change.
        /// </summary>
        [Header("revert if disconnect")]
        [SerializeField]
        public bool _canBeReverted = true;
    }
}
