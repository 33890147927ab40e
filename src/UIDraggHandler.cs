using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Ui dragg handler.
/// </summary>
public class UIDraggHandler : MonoBehaviour,IBeginDragHandler,IEndDragHandler,IPointerUpHandler,IPointerDownHandler,IDragHandler,IControlRotate {

	public event System.EventHandler PointerUp;
	public event System.EventHandler PointerDown;
	public event System.EventHandler<EventArgsGeneric<PointerEventData>> PointerBeginDragg;
	public event System.EventHandler<EventArgsGeneric<PointerEventData>> PointerEndDragg;
	public event System.EventHandler<EventArgsGeneric<PointerEventData>> PointerDragg;
	
	/// <summary>
	/// Shared event-args objects are refilled on each event, so handlers must not keep them after
	/// returning.
	/// </summary>
	EventArgsGeneric<PointerEventData> _begin = new EventArgsGeneric<PointerEventData>(null);
	EventArgsGeneric<PointerEventData> _end = new EventArgsGeneric<PointerEventData>(null);
	EventArgsGeneric<PointerEventData> _dragg = new EventArgsGeneric<PointerEventData>(null);

	/// <summary>
	/// Raises the pointer up event.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerUp(PointerEventData eventData)
	{
		PointerUp.SafeRaise(this, System.EventArgs.Empty);
	}

	/// <summary>
	/// Raises the pointer down event.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerDown(PointerEventData eventData)
	{
		PointerDown.SafeRaise(this, System.EventArgs.Empty);
	}

	/// <summary>
	/// Raises the begin drag event.
	/// </summary>
	/// <param name="eventData">Event data.</param>	
	public void OnBeginDrag(PointerEventData eventData)
	{
		_begin.Initialize(eventData);
		PointerBeginDragg.SafeRaise(this, _begin);		
	}

	/// <summary>
	/// Raises the end drag event.
	/// </summary>
	/// <param name="eventData">Event data.</param>	
	public void OnEndDrag(PointerEventData eventData)
	{
		_end.Initialize(eventData);
		PointerEndDragg.SafeRaise(this, _end);
	}

	/// <summary>
	/// Raises the drag event.
	/// </summary>
	/// <param name="data">Data.</param>	
	public void OnDrag(PointerEventData data)
	{
		_dragg.Initialize(data);
		PointerDragg.SafeRaise(this, _dragg);
	}
	
	public Rect Rect 
	{ 
		// Assumes this object has a RectTransform; the cast throws otherwise.
		get { return ((RectTransform)transform).rect;} 
	}
}
