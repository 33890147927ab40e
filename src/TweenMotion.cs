using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// One animation (zoom, fade, move, rotate, color or size) applied to a set of UI objects over
/// MotionTime seconds.
/// </summary>
[Serializable]
public class TweenMotion
{
	/// <summary>
	/// Ends the delegate.
	/// </summary>
	/// <param name="obj">Object.</param>
	public delegate void EndDelegate(GameObject obj);

	/// <summary>
	/// The loop type.
	/// </summary>
	public TweenLoopType
		LoopType;

	/// <summary>
	/// The motion delay.
	/// </summary>
	public float MotionDelay;

	/// <summary>
	/// The local time.
	/// </summary>
	protected
		float LocalTime;

	/// <summary>
	/// The motion objects.
	/// </summary>
	protected MotionObject[] MotionObjects;

	/// <summary>
	/// The motion time.
	/// </summary>
	public float
		MotionTime = 1;

	/// <summary>
	/// The motion type.
	/// </summary>
	public TweenMotionType
		MotionType;

	/// <summary>
	/// The progress.
	/// </summary>
	[ShowOnlyAttribute]
	[SerializeField]
	private float
		Progress;

	/// <summary>
	/// The destination alpha.
	/// </summary>
	public float DestinationA = 0.5f;

	/// <summary>
	/// The destination color.
	/// </summary>
	public Color DestinationC = Color.white;


	/// <summary>
	/// The destination vector.
	/// </summary>
	public Vector3 DestinationV = Vector2.one;

	/// <summary>
	/// The motion curve.
	/// </summary>
	[SerializeField]
	protected AnimationCurve
		MotionCurve = AnimationCurve.Linear(0, 0, 1, 1);

	/// <summary>
	/// The tweenable objects.
	/// </summary>
	public GameObject[]
		TweenableObjects;

	/// <summary>
	/// The time expired.
	/// </summary>
	private
		bool _timeExpired;

	/// <summary>
	/// The state of the tweener.
	/// </summary>
	[SerializeField]
	private TweenerState
		_state;

	/// <summary>
	/// The callback for work.
	/// </summary>	
	public Action<float> OnUpdate;

	/// <summary>
	/// Prepare this instance.
	/// </summary>
	public void Prepare()
	{		
		// Links each object to its Image, Text and RectTransform; any of these may be null.
		MotionObjects = new MotionObject[TweenableObjects.Length];
		for (int i = 0; i < TweenableObjects.Length; ++i)
		{			
			MotionObjects[i] = new MotionObject {ObjectImage = TweenableObjects[i].GetComponent<Image>(), ObjectText = TweenableObjects[i].GetComponent<Text>(), ObjectTransform = TweenableObjects[i].GetComponent<RectTransform>()};
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		Reset();
		_state = TweenerState.Waiting;
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset()
	{
		_timeExpired = false;
		LocalTime = 0;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		if (_timeExpired)
		{
			return;
		}

		LocalTime += Time.deltaTime;
		if (_state == TweenerState.Waiting)
		{
			// Start values are captured only when the delay ends, so changes made during the wait
			// become the start.
			if (LocalTime >= MotionDelay)
			{
				_state = TweenerState.Running;
				LocalTime = 0;

				Array.ForEach(MotionObjects, o => o.Init());
			}
			else
			{
				return;
			}
		}
		else if (_state == TweenerState.Stopped)
		{
			return;
		}

		// Abs is needed for ping-pong, where time runs from -MotionTime up to zero.
		Progress = Mathf.Abs(LocalTime)/MotionTime;

		if (Progress >= 1.0f)
		{
			switch (LoopType)
			{
				case TweenLoopType.None:
					Progress = 1.0f;
					_timeExpired = true;
					break;
				case TweenLoopType.Loop:
					// Keeps the overshoot: with MotionTime 1 and time 1.2, progress goes on from
					// 0.2.
					Progress--;
					LocalTime -= MotionTime;
					break;
				case TweenLoopType.PingPong:
					// Progress stays at 1 this frame; then time rises from -MotionTime and Abs
					// makes progress fall back to 0 before rising again.
					LocalTime = -MotionTime;
					break;
			}
		}

		// Near-zero progress is skipped, so the start values are never applied exactly.
		if (Progress < 0.001)
		{
			return;
		}

		if (OnUpdate != null)
		{
			OnUpdate(Progress);
		}

		// Curve output may leave the 0..1 range for overshoot effects.
		float value = MotionCurve.Evaluate(Progress);
		
		
		
		foreach (MotionObject motion in MotionObjects)
		{			
			switch (MotionType)
			{
				case TweenMotionType.Zoom: 
					// Zoom, move, rotate and size need a RectTransform; an object without one
					// throws here.
					motion.ObjectTransform.localScale = motion.StartScale + (DestinationV - motion.StartScale)*value;
					break;
				case TweenMotionType.Fade:
					if (motion.ObjectText != null)
					{
						Color textColor = motion.ObjectText.color;
						textColor.a = motion.StartTextColor.a + (DestinationA - motion.StartTextColor.a)*value;
						motion.ObjectText.color = textColor;
					}
					
					if (motion.ObjectImage != null)
					{
						Color imageColor = motion.ObjectImage.color;
						imageColor.a = motion.StartImageColor.a + (DestinationA - motion.StartImageColor.a)*value;
						motion.ObjectImage.color = imageColor;
					}

					break;
				case TweenMotionType.MoveTo: 					
					motion.ObjectTransform.anchoredPosition = motion.StartPosition + (new Vector2(DestinationV.x,DestinationV.y) - motion.StartPosition)*value;
					break;
				case TweenMotionType.MoveBy: 					
					motion.ObjectTransform.anchoredPosition = motion.StartPosition + new Vector2(DestinationV.x,DestinationV.y)*value;
					break;
				case TweenMotionType.RotateBy: 					
					// Sets world rotation from the captured world Euler angles plus DestinationV
					// times the curve value.
					motion.ObjectTransform.rotation = Quaternion.Euler(motion.StartRotation + DestinationV*value);
					break;
				case TweenMotionType.ColorTo:
					if (motion.ObjectText != null)
					{
						motion.ObjectText.color = motion.StartTextColor + (DestinationC - motion.StartTextColor)*value;
					}
					
					if (motion.ObjectImage != null)
					{
						motion.ObjectImage.color = motion.StartImageColor + (DestinationC - motion.StartImageColor)*value;
					}

					break;
				case TweenMotionType.SizeTo:					
					motion.ObjectTransform.sizeDelta  = motion.StartSize + (new Vector2(DestinationV.x, DestinationV.y) - motion.StartSize)*value;
					break;			
			}
		}		
	}
	
	public void Stop()
	{
		LocalTime = 0;
		_state = TweenerState.Stopped;
	}	

	/// <summary>
	/// Determines whether this instance is finished.
	/// </summary>
	/// <returns><c>true</c> if this instance is finished; otherwise, <c>false</c>.</returns>
	public bool IsFinished()
	{
		// A looping or ping-pong motion never expires, so its action never finishes unless
		// stopped.
		return _timeExpired;
	}
}
