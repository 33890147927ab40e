using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Tween tool, which consclides <see cref="TweenMotion"/>.
/// </summary>
public class TweenTool : MonoBehaviour
{
	/// <summary>
	/// The actions.
	/// </summary>
	public TweenAction[] TweenActions;

	/// <summary>
	/// The actions in process.
	/// </summary>
	private List<TweenAction> _actionsInProcess;
	/// <summary>
	/// Collected during the Update loop and removed after it, because the list cannot change while
	/// it is being enumerated.
	/// </summary>
	private List<TweenAction> _actionsToRemove;

	/// <summary>
	/// The finished action callbacks.
	/// </summary>
	private List<Action> _finishedActionCallbacks;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		_actionsInProcess = new List<TweenAction>();
		_actionsToRemove = new List<TweenAction>();
		_finishedActionCallbacks = new List<Action>();
	}

	/// <summary>
	/// Does the action.
	/// </summary>
	/// <returns>The action.</returns>
	/// <param name="actionName">Action name.</param>
	/// <param name="finishedCallback">Finished callback.</param>
	public TweenMotion[] DoAction(string actionName, Action finishedCallback = null)
	{
		// If several actions share a name, the last one in the array is used.
		TweenAction act = Array.FindLast(TweenActions, ta=>  ta.ActionName == actionName);		
		if (act == null)
		{
			Debug.LogError("There is no tween action with name '" + actionName + "'.");
			return null;
		}

		// An action already running is not restarted; the caller gets null, as for an unknown
		// name.
		if(_actionsInProcess.Contains(act))
		{			
			return null;
		}

		foreach (TweenMotion motion in act.ActionMotions)
		{
			// Prepare runs before Start so the motions know their target components first.
			motion.Prepare();
		}

		act.Start(finishedCallback);

		_actionsInProcess.Add(act);

		return act.ActionMotions;
	}
	
	public void Stop(string actionName)
	{
		// An unknown name is only logged; the in-process search below still runs.
		TweenAction act = Array.FindLast(TweenActions, ta=>  ta.ActionName == actionName);		
		if (act == null)
		{
			Debug.LogError("There is no tween action with name '" + actionName + "'.");				
		}
		
		act = _actionsInProcess.FindLast(ta=>  ta.ActionName == actionName);		
		if (act != null)
		{
			act.Stop();
			_actionsInProcess.Remove(act);
		}
	}


	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Update can run before Start has created the lists.
		if (_actionsInProcess == null)
		{
			return;
		}

		foreach (TweenAction act in _actionsInProcess)
		{
			if (act.IsFinished())
			{
				_finishedActionCallbacks.Add(act.FinishedCallback);
				_actionsToRemove.Add(act);
			}
			else
			{
				act.Update();
			}
		}

		foreach (TweenAction act in _actionsToRemove)
		{
			_actionsInProcess.Remove(act);
		}
		_actionsToRemove.Clear();

		// Callbacks run after the removals, so a callback may start the same action again.
		_finishedActionCallbacks.ForEach(a => { if (a != null) a.Invoke(); });
		_finishedActionCallbacks.Clear();
	}
}
