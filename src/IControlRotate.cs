using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The screen area that steers by dragging (UIDraggHandler); Rect is its size on screen.
/// </summary>
public interface IControlRotate
{
	event EventHandler PointerUp;
	event EventHandler PointerDown;
	event EventHandler<EventArgsGeneric<PointerEventData>> PointerBeginDragg;
	event EventHandler<EventArgsGeneric<PointerEventData>> PointerEndDragg;
	event EventHandler<EventArgsGeneric<PointerEventData>> PointerDragg;

	Rect Rect { get; }
}
