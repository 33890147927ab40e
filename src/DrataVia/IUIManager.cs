using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DrataVia {
    /// <summary>
    /// LocicAtom is constrained to struct, so enum types such as UIEnums qualify.
    /// </summary>
    public interface IUIManager<LocicAtom> where LocicAtom : struct {

        event Func<ComplexKey<UIEnums, int>, bool> BeforeClick;

        /// <summary>
        /// When omitted, predicate defaults to null (always allowed), id to 0 and waitHandle to true in both overloads.
        /// </summary>
        void Bind(Button button, LocicAtom atom, UnityAction action, Func<bool> predicate = null, int id = 0, bool waitHandle = true);
        void Bind(Button button, UIEnums atom, Action<ComplexKey<UIEnums, int>> action, Func<bool> predicate = null, int id = 0, bool waitHandle = true);
        void UnBind(LocicAtom atom, int id = 0);
        void TestClick(LocicAtom atom, int id = 0);
        RectTransform GetButtonTransform(UIEnums activeButton, int id = 0);
    }
}
