// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>
	/// Waits on Engine.Now, simulated seconds with no time scale applied, whereas Unity's
	/// WaitForSeconds counts scaled time.
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// Finishes only when code here sets isDone; it has no progress or completed event, unlike
	/// Unity's.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; protected internal set; }
	}

	// A running coroutine: a stack of iterators (nested IEnumerators run inside their parent) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Async, Other }

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		readonly List<Coroutine> waiters = new List<Coroutine>();
		internal bool done;
		internal Wait wait;
		int yieldFrame;
		double resumeAt;
		AsyncOperation operation;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
		{
			this.owner = owner;
			this.root = root;
			this.methodName = methodName;
			stack.Push(root);
			Engine.coroutines.Add(this);
		}

		// Whether the wait is over in the given phase of the frame.
		internal bool Due(Wait phase)
		{
			if (done || wait == Wait.Other)
				return false;
			if (phase == Wait.EndOfFrame)
				return wait == phase;
			if (Time.frameCount <= yieldFrame)
				return false;
			if (wait == Wait.Frame)
				return true;
			if (wait == Wait.Seconds)
				return Engine.time >= resumeAt - 1e-6;
			return wait == Wait.Async && operation.isDone;
		}

		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, owner);
					Stop();
					return;
				}
				if (done)
					return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						Stop();
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				yieldFrame = Engine.YieldFrame;
				wait = Wait.Frame;
				if (y is WaitForSeconds)
				{
					wait = Wait.Seconds;
					resumeAt = Engine.Now + ((WaitForSeconds)y).seconds;
				}
				else if (y is WaitForEndOfFrame)
					wait = Wait.EndOfFrame;
				else if (y is AsyncOperation)
				{
					wait = Wait.Async;
					operation = (AsyncOperation)y;
				}
				else if (y is Coroutine && !((Coroutine)y).done)
				{
					wait = Wait.Other;
					((Coroutine)y).waiters.Add(this);
				}
				return;
			}
		}

		// Ends the coroutine; coroutines waiting for it go on at once.
		internal void Stop()
		{
			if (done)
				return;
			done = true;
			owner.coroutines.Remove(this);
			Engine.coroutines.Remove(this);
			foreach (Coroutine w in waiters)
				if (!w.done && w.wait == Wait.Other)
					w.Step();
		}
	}
}
