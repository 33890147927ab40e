// Stand-in for the Unity engine: the host side (not a Unity type): frame loop, lifecycle, scene registry.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class InvokeTimer
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
			internal float rate;
		}

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();

		internal static double time, fixedTime, nextFixedTime;
		internal static int frameCount;
		internal static bool inFixed, inFrame, creatingAsset;

		// The clock in seconds, as Time.time reads it: the fixed step's time inside FixedUpdate.
		internal static double Now { get { return inFixed ? fixedTime : time; } }

		// The frame a coroutine yields in; host code between frames belongs to the frame before.
		internal static int YieldFrame { get { return inFrame ? frameCount : frameCount - 1; } }

		// Simulated seconds per frame.
		public static float FrameTime = 1f / 30f;
		public static bool QuitRequested;
		// Folder that Resources.Load reads from.
		public static string ResourcesFolder;

		// Destroys every object (without callbacks), sets time back to 0 and clears the pending work.
		public static void Reset()
		{
			foreach (GameObject go in gameObjects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			gameObjects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			pendingStart.Clear();
			Resources.cache.Clear();
			SceneManager.Reset();
			PlayerPrefs.ResetForEngine();
			time = fixedTime = nextFixedTime = 0;
			frameCount = 0;
			Time.fixedDeltaTime = 0.02f;
			QuitRequested = false;
		}

		public static void RegisterScene(string name, Action build)
		{
			SceneManager.builders[name] = build;
		}

		// Loads the first scene at once: its objects exist and are awake when this returns.
		public static void LoadFirstScene(string name)
		{
			SceneManager.LoadScene(name);
			SceneManager.ProcessPending();
		}

		// A blank prefab asset: never live itself, its instances are.
		public static GameObject CreatePrefab(string name, params Type[] components)
		{
			return Placeholders.Prefab(name, components);
		}

		// Assets whose content the game's code reads (a prefab built by the start, as the bundle would hold it); asset
		// bundles hand these out by name instead of a blank. Kept across Reset, like the scene builders.
		public static void RegisterAsset(string name, Object asset)
		{
			registeredAssets[name] = asset;
		}

		internal static readonly Dictionary<string, Object> registeredAssets = new Dictionary<string, Object>();

		// Fills the null serialized engine-object fields of a component with blank placeholders.
		public static void FillSerializedFields(Component c)
		{
			Placeholders.Fill(c, Placeholders.Depth);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !QuitRequested; i++)
				Frame();
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-6));
		}

		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			double end = time + maxSeconds;
			while (!condition())
			{
				if (time >= end || QuitRequested)
					return false;
				Frame();
			}
			return true;
		}

		public static void Frame()
		{
			inFrame = true;
			SceneManager.ProcessPending();
			RunStarts();
			while (nextFixedTime <= time + 1e-9)
			{
				fixedTime = nextFixedTime;
				inFixed = true;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				inFixed = false;
				nextFixedTime += Time.fixedDeltaTime;
			}
			Broadcast("Update");
			AI.NavMeshAgent.Step(Time.deltaTime);
			ResumeCoroutines(Coroutine.Wait.Frame);
			RunInvokes();
			Broadcast("LateUpdate");
			ResumeCoroutines(Coroutine.Wait.EndOfFrame);
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (Object.Alive(o))
					DestroyNow(o);
			}
			inFrame = false;
			frameCount++;
			time += FrameTime;
		}

		static void RunStarts()
		{
			bool ran = true;
			while (ran)
			{
				ran = false;
				foreach (MonoBehaviour b in pendingStart.ToArray())
				{
					if (b.destroyed || b.started)
						pendingStart.Remove(b);
					else if (b.enabledState)
					{
						pendingStart.Remove(b);
						b.started = ran = true;
						b.Call("Start");
					}
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.enabledState && b.started && !b.destroyed && b.HasMessage(message))
					b.Call(message);
		}

		static void ResumeCoroutines(Coroutine.Wait phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.Due(phase))
					c.Step();
		}

		static void RunInvokes()
		{
			foreach (InvokeTimer t in invokes.ToArray())
			{
				if (t.due > time + 1e-6 || !invokes.Contains(t))
					continue;
				if (t.rate > 0)
					t.due += t.rate;
				else
					invokes.Remove(t);
				if (!t.owner.Call(t.method))
					Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
			}
		}

		// Brings the behaviours under a GameObject in line with its activation: Awake, OnEnable, OnDisable as Unity calls them.
		internal static void Refresh(GameObject go)
		{
			if (SceneManager.building.IsValid() || go.destroyed)
				return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed)
					continue;
				if (active && !b.awoken)
				{
					b.awoken = true;
					b.Call("Awake");
					active = go.activeInHierarchy;
				}
				bool want = active && b.enabled && !b.destroyed;
				if (want && !b.enabledState)
				{
					b.enabledState = true;
					if (!b.started && !pendingStart.Contains(b))
						pendingStart.Add(b);
					b.Call("OnEnable");
				}
				else if (!want && b.enabledState)
				{
					b.enabledState = false;
					b.Call("OnDisable");
				}
				if (!active)
					b.StopAllCoroutines();
			}
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					if (!(c is Transform))
						DestroyNow(c);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				gameObjects.Remove(go);
				go.transform.destroyed = true;
				go.destroyed = true;
				return;
			}
			MonoBehaviour b = o as MonoBehaviour;
			if (b != null)
			{
				if (b.enabledState)
				{
					b.enabledState = false;
					b.Call("OnDisable");
				}
				b.StopAllCoroutines();
				invokes.RemoveAll(i => i.owner == b);
				if (b.awoken)
					b.Call("OnDestroy");
				behaviours.Remove(b);
			}
			if (o is Transform)
				return;
			Component comp = o as Component;
			if (comp != null)
				comp.gameObject.components.Remove(comp);
			o.destroyed = true;
		}

		internal static Scene SceneForNewObjects()
		{
			return SceneManager.building.IsValid() ? SceneManager.building : SceneManager.active;
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					b.Call("OnApplicationQuit");
			PlayerPrefs.Save();
			QuitRequested = true;
		}
	}
}
