/*
 * Relays Unity's Update, LateUpdate and FixedUpdate as events, but only between Run and Stop. It
 * starts stopped, so nothing is raised until Run is called.
 */
using System;
using UnityEngine;

public class GameLoop : MonoBehaviour, IGameLoop
{
	public event EventHandler UpdateEvent;
	public event EventHandler LateUpdateEvent;
	public event EventHandler FixedUpdateEvent;

	bool _isRun = false;

	public void Run()
	{
		_isRun = true;
	}

	public void Stop()
	{
		_isRun = false;
	}

	void Update()
	{
		if (_isRun)
		{
			UpdateEvent.SafeRaise(this, EventArgs.Empty);
		}
	}

	void LateUpdate()
	{
		if (_isRun)
		{
			LateUpdateEvent.SafeRaise(this, EventArgs.Empty);
		}
	}

	void FixedUpdate()
	{
		if (_isRun)
		{
			FixedUpdateEvent.SafeRaise(this, EventArgs.Empty);
		}
	}
}
