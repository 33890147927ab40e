using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DrataVia
{
	/// <summary>
	/// The framework's static facade: a component on the Boot object of the game scene, before App
	/// (whose Awake reads Boot.Transform) and beside the UIRoot. That object lives across map loads,
	/// and what Boot makes lives under it. Prefabs come from Bootstrapper.ResourcesManager, named after
	/// their type unless a name is given.
	/// </summary>
	public class Boot : MonoBehaviour
	{
		static Boot instance;
		static Dictionary<string, GameObjectPool> pools = new Dictionary<string, GameObjectPool>();
		static int lastSecond;

		public static Transform Transform { get; private set; }
		public static Localization Localization { get; private set; }
		public static UnityCamera UnityCamera { get; private set; }
		public static Map Map { get; private set; }

		/// <summary>
		/// This game window's number when several run side by side (0 when alone): the debug
		/// auto-battle waits WndNum * 0.5 s so the windows do not all join at once.
		/// </summary>
		public static int WndNum { get; set; }

		/// <summary>
		/// Raised once per second of game time, with the whole seconds of Time.time.
		/// </summary>
		public static event Action<int> OnSecondTick;

		void Awake()
		{
			instance = this;
			Transform = transform;
			DontDestroyOnLoad(gameObject);
			pools.Clear();
			OnSecondTick = null;
			lastSecond = (int)Time.time;
			UnityCamera = Create<UnityCamera>();
			Localization = Create<Localization>();
		}

		void Update()
		{
			int second = (int)Time.time;
			if (second != lastSecond)
			{
				lastSecond = second;
				if (OnSecondTick != null)
				{
					OnSecondTick(second);
				}
			}
		}

		// Objects
		// --------------------------------------------------

		/// <summary>
		/// A new instance of the prefab, not pooled, under the Boot object.
		/// </summary>
		public static T Create<T>() where T : Component
		{
			return Create<T>(Transform);
		}

		public static T Create<T>(Transform parent) where T : Component
		{
			T res = Instantiate(Load<T>(typeof(T).Name), parent);
			Spawned(res.gameObject);
			return res;
		}

		/// <summary>
		/// Makes the pool for the prefab ready (once per name).
		/// </summary>
		public static void PreSpawn<T>() where T : Component
		{
			PreSpawn<T>(typeof(T).Name);
		}

		public static void PreSpawn<T>(string name) where T : Component
		{
			if (pools.ContainsKey(name))
			{
				return;
			}
			var obj = new GameObject(name);
			obj.transform.SetParent(Transform, false);
			var pool = obj.AddComponent<GameObjectPool>();
			pool.Init(Load<T>(name).gameObject, name);
			pools.Add(name, pool);
		}

		/// <summary>
		/// Takes an instance from the pool PreSpawn made; without a parent it stays under the pool.
		/// </summary>
		public static T Spawn<T>() where T : Component
		{
			return Spawn<T>(typeof(T).Name, null);
		}

		public static T Spawn<T>(string name) where T : Component
		{
			return Spawn<T>(name, null);
		}

		public static T Spawn<T>(Transform parent) where T : Component
		{
			return Spawn<T>(typeof(T).Name, parent);
		}

		public static T Spawn<T>(string name, Transform parent) where T : Component
		{
			GameObject obj = pools[name].Spawn(parent);
			Spawned(obj);
			return obj.GetComponent<T>();
		}

		/// <summary>
		/// Returns the object to its pool (GameObjectPool names its instances after the pool);
		/// an object with no pool is destroyed.
		/// </summary>
		public static void Despawn(GameObject obj)
		{
			foreach (BaseObj b in obj.GetComponentsInChildren<BaseObj>(true))
			{
				b.Despawned();
			}
			GameObjectPool pool;
			if (pools.TryGetValue(obj.name, out pool))
			{
				pool.Despawn(obj);
			}
			else
			{
				Destroy(obj);
			}
		}

		/// <summary>
		/// Releases the prefab's pool with its free instances; instances still out are destroyed when
		/// they are despawned.
		/// </summary>
		public static void UnSpawn<T>() where T : Component
		{
			GameObjectPool pool;
			if (pools.TryGetValue(typeof(T).Name, out pool))
			{
				pools.Remove(typeof(T).Name);
				Destroy(pool.gameObject);
			}
		}

		static T Load<T>(string name) where T : Component
		{
			return Bootstrapper.ResourcesManager.Load<T>(name);
		}

		/// <summary>
		/// Runs OnSpawn on the BaseObjs of the object and its children; a UI panel is then hidden
		/// until it is shown.
		/// </summary>
		static void Spawned(GameObject obj)
		{
			foreach (BaseObj b in obj.GetComponentsInChildren<BaseObj>(true))
			{
				b.Spawned();
			}
			if (obj.GetComponent<BaseUI>() != null)
			{
				obj.SetActive(false);
			}
		}

		// Timing
		// --------------------------------------------------

		public static void WaitTime(float seconds, Action callback)
		{
			instance.StartCoroutine(WaitTimeImpl(seconds, callback));
		}

		public static void WaitFrames(int frames, Action callback)
		{
			instance.StartCoroutine(WaitFramesImpl(frames, callback));
		}

		static IEnumerator WaitTimeImpl(float seconds, Action callback)
		{
			yield return new WaitForSeconds(seconds);
			callback();
		}

		static IEnumerator WaitFramesImpl(int frames, Action callback)
		{
			for (int i = 0; i < frames; i++)
			{
				yield return null;
			}
			callback();
		}

		// Camera and maps
		// --------------------------------------------------

		/// <summary>
		/// Puts the camera into the slot, at its position and rotation.
		/// </summary>
		public static void PlaceCam(Transform slot)
		{
			UnityCamera.transform.SetParent(slot, false);
			UnityCamera.transform.localPosition = Vector3.zero;
			UnityCamera.transform.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// Brings the camera back under the Boot object, so a map load does not take it away.
		/// </summary>
		public static void ReturnCam()
		{
			PlaceCam(Transform);
		}

		/// <summary>
		/// Unloads the current map, loads the map scene, then loads the Map found in it and calls back.
		/// Map stays null when the scene holds none.
		/// </summary>
		public static void LoadMap(string name, Action callback)
		{
			if (Map != null)
			{
				Map.Unload();
			}
			Map = null;
			SceneManager.LoadScene(name);
			instance.StartCoroutine(LoadMapImpl(callback));
		}

		static IEnumerator LoadMapImpl(Action callback)
		{
			// The scene is loaded at the start of the next frame.
			yield return null;
			Map map = FindObjectOfType<Map>();
			if (map != null)
			{
				map.Load();
			}
			Map = map;
			callback();
		}
	}
}
