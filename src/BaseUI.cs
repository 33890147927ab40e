using System;
using UnityEngine;

/// <summary>
/// A UI panel made by Boot. It is shown when its GameObject is active: SetShow runs OnShow/OnHide
/// only when that changes, and a hide raises Closed. Boot hides a panel it makes or spawns right
/// after OnSpawn (without OnHide), so it stays hidden until someone shows or enables it.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class BaseUI : BaseObj
{
	public event EventHandler Closed;

	public RectTransform Rect
	{
		get { return (RectTransform)transform; }
	}

	public void Show()
	{
		SetShow(true);
	}

	public void Hide()
	{
		SetShow(false);
	}

	public virtual void SetShow(bool show)
	{
		if (gameObject.activeSelf == show)
		{
			return;
		}
		gameObject.SetActive(show);
		if (show)
		{
			OnShow();
		}
		else
		{
			OnHide();
			Closed.SafeRaise(this, EventArgs.Empty);
		}
	}

	protected virtual void OnShow()
	{
	}

	protected virtual void OnHide()
	{
	}
}
