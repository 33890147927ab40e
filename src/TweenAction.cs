using System;
using UnityEngine;
/// <summary>
/// Named group of motions that waits out a shared delay and then advances its motions together.
/// </summary>
[Serializable]
public class TweenAction
{
	/// <summary>
	/// Gets the finished callback.
	/// </summary>
	/// <value>The finished callback.</value>
	public Action FinishedCallback { get; private set; }
	
	/// <summary>
	/// Gets or sets the action delay.
	/// </summary>
	/// <value>The action delay.</value>
	public float ActionDelay;
	/// <summary>
	/// Gets or sets the name of the action.
	/// </summary>
	/// <value>The name of the action.</value>
	public string ActionName;
	/// <summary>
	/// The action motions.
	/// </summary>
	public TweenMotion[] ActionMotions;

	/// <summary>
	/// The state of the tweener.
	/// </summary>
	[SerializeField]
	private TweenerState
		_state;

	/// <summary>
	/// The local time.
	/// </summary>
	private float _localTime;

	/// <summary>
	/// Start the specified callback.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void Start(Action callback)
	{
		FinishedCallback = callback;
		// Time is not reset here; Stop and IsFinished reset it.
		_state = TweenerState.Waiting;

		foreach (TweenMotion motion in ActionMotions)
		{			
			motion.Start();
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		_localTime += Time.deltaTime;

		if (_state == TweenerState.Waiting)
		{
			// The delay is counted from the last reset, since Update adds time on every call.
			if (_localTime >= ActionDelay)
			{
				_state = TweenerState.Running;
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

		foreach (TweenMotion motion in ActionMotions)
		{
			motion.Update();
		}
	}
	
	/// <summary>
	/// Stopping also calls the finished callback, as a normal finish does.
	/// </summary>
	public void Stop()
	{
		_localTime = 0;
		_state = TweenerState.Stopped;
		
		foreach (TweenMotion motion in ActionMotions)
		{
			motion.Stop();
		}
		
		if(FinishedCallback != null)
		{
			FinishedCallback();
		}		
	}

	/// <summary>
	/// Determines whether this instance is finished.
	/// </summary>
	/// <returns><c>true</c> if this instance is finished; otherwise, <c>false</c>.</returns>
	public bool IsFinished()
	{
		bool finished = true;

		foreach (TweenMotion motion in ActionMotions)
		{
			if (!motion.IsFinished())
			{
				finished = false;
				break;
			}
		}

		if (finished)
		{
			// Reset on finish so the next run waits out the full delay again.
			_localTime = 0.0f;
		}

		return finished;
	}
}
