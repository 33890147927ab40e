/*
 * Keeps a registry of buttons keyed by a UIEnums value plus an integer id, each with one click
 * listener. The listener runs the action only if a shared debounce, an optional predicate and the
 * BeforeClick event all allow it, and then records the click time. UnBind, GetButtonTransform and
 * TestClick find buttons by the same key, so callers must pass the atom and id used when binding.
 */
namespace DrataVia
{
    using UnityEngine;
    using UnityEngine.UI;
    using System;
    using System.Collections.Generic;



    /// <summary>
    /// A per-binding record in which waitHandle selects whether clicks go through the debounce in
    /// CanClick.
    /// </summary>
    public class BindData<LogicAtom> where LogicAtom : struct
    {
        public LogicAtom atom;

        public Button button;

        public bool waitHandle;
    }

    public class UIManager : IUIManager<UIEnums>
    {
        /// <summary>
        /// The default handler lets every click through. With several subscribers, invoking this
        /// Func yields only the last handler's result.
        /// </summary>
        public event Func<ComplexKey<UIEnums, int>, bool> BeforeClick = (a) =>
        {
            return true;
        };

        private const float MIN_TIME = 0.5f;

        /// <summary>
        /// Shared by all bindings, so a click on one button blocks debounced clicks on every other
        /// button for MIN_TIME seconds.
        /// </summary>
        private float _lastTimeClick = 0;

        private Dictionary<ComplexKey<UIEnums, int>, BindData<UIEnums>> _buttons = new Dictionary<ComplexKey<UIEnums, int>, BindData<UIEnums>>(new ComplexKeyComparer<UIEnums, int>());

        /// <summary>
        /// A duplicate key is only logged and the existing binding is kept, whereas the other
        /// overload throws. A null predicate or action becomes a no-op.
        /// </summary>
        public void Bind
        (Button button, UIEnums atom, UnityEngine.Events.UnityAction action, Func<bool> predicate = null, int id = 0, bool waitHandle = true)
        {
            var _atom = new ComplexKey<UIEnums,int>(atom, id);
            if (!_buttons.ContainsKey(_atom))
            {
                predicate = predicate ?? (() => {return true; });
                action = action ?? (() => {;});
                BindData<UIEnums> data = new BindData<UIEnums>() { button=button, atom = atom, waitHandle = waitHandle };
                button.onClick.AddListener(() =>
                {
                    // The checks short-circuit in order: the predicate is skipped when the
                    // debounce fails, and BeforeClick is raised only after the predicate passes.
                    // After a click at 10.0, a debounced click at 10.3 is ignored and one at 10.6
                    // runs.
                    if (CanClick(data) && predicate() && BeforeClick(_atom))
                    {
                        // This is also recorded for bindings with waitHandle false, so their
                        // clicks still delay debounced buttons.
                        _lastTimeClick = Time.time;
                        action();
                    }
                });
                _buttons.Add(_atom, data);
            }
            else
            {
                Debug.Log("??" + atom);
            }
        }

        public  void Bind(Button button, UIEnums atom, Action<ComplexKey<UIEnums,int>> action, Func<bool> predicate = null, int id = 0, bool waitHandle = true)
        {
            var _atom = new ComplexKey<UIEnums,int>(atom, id);

            if (!_buttons.ContainsKey(_atom))
            {
                predicate = predicate ?? (() => { return true; });
                action = action ?? ((a) => { ; });
                var data = new BindData<UIEnums>() { button = button, atom = atom, waitHandle = waitHandle };
                button.onClick.AddListener(() =>
                {
                    if (CanClick(data) && predicate() && BeforeClick(_atom))
                    {
                        _lastTimeClick = Time.time;
                        // The action receives the binding key, so one handler can serve several
                        // ids.
                        action(_atom);
                    }
                });
                _buttons.Add(_atom, data);
            }
            else
            {
                throw new Exception("Error not found " + atom +" "  + id);
            }
        }

        public void UnBind(UIEnums atom, int id = 0)
        {
            var _atom = new ComplexKey<UIEnums, int>(atom, id);
            if (_buttons.ContainsKey(_atom))
            {
                // RemoveAllListeners clears every script-added listener on the button, not only
                // the one from Bind. Unknown keys are ignored.
                _buttons[_atom].button.onClick.RemoveAllListeners();
                _buttons.Remove(_atom);
            }
        }

        public RectTransform GetButtonTransform(UIEnums atom, int id = 0)
        {
            var _atom = new ComplexKey<UIEnums, int>(atom, id);
            if (_buttons.ContainsKey(_atom))
            {
                return _buttons[_atom].button.transform as RectTransform;
            }
            else
            {
                throw new System.Exception("Error not found " +atom);
            }
        }

        public void TestClick(UIEnums atom, int id = 0)
        {
            var _atom = new ComplexKey<UIEnums, int>(atom, id);
            if (_buttons.ContainsKey(_atom))
            {
                // Invokes onClick directly, so the debounce, predicate and BeforeClick checks
                // apply just as for a real press.
                _buttons[_atom].button.onClick.Invoke();
            }
            else
            {
                throw new System.Exception("Error not found " + atom + " " + id);
            }
        }

        private bool CanClick(BindData<UIEnums> data) { return
                    data.waitHandle ? (Time.time - _lastTimeClick > MIN_TIME) : true; }
    }
}
