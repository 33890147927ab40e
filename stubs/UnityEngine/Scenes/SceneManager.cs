// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes built by builders the host registers).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	internal sealed class SceneInfo
	{
		internal string name;
	}

	public struct Scene
	{
		internal SceneInfo info;

		public string name { get { return info != null ? info.name : null; } }
		public bool IsValid() { return info != null; }
	}

	public static class SceneManager
	{
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();
		internal static Scene active, dontDestroyScene, building;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		static SceneManager()
		{
			Reset();
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		// Takes effect at the start of the next frame, as in Unity.
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (sceneName == null || !builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
		}

		/// <summary>
		/// Not part of Unity's SceneManager: clears queued loads and sceneLoaded listeners and
		/// starts again with an unnamed active scene.
		/// </summary>
		internal static void Reset()
		{
			pending.Clear();
			sceneLoaded = null;
			dontDestroyScene = new Scene { info = new SceneInfo { name = "DontDestroyOnLoad" } };
			active = new Scene { info = new SceneInfo { name = "" } };
			building = default(Scene);
		}

		internal static void ProcessPending()
		{
			while (pending.Count > 0)
			{
				var load = pending[0];
				pending.RemoveAt(0);
				Load(load.Key, load.Value);
			}
		}

		// Runs the builder with the lifecycle held back, fills the new objects' empty references, then wakes them.
		internal static void Load(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in Engine.gameObjects.ToArray())
					if (!go.isAsset && go.transform.parent == null && go.ownScene.info != dontDestroyScene.info)
						Engine.DestroyNow(go);
			}
			Scene scene = new Scene { info = new SceneInfo { name = sceneName } };
			if (mode == LoadSceneMode.Single)
				active = scene;
			int firstId = Object.lastId;
			building = scene;
			try
			{
				// Unity loads the scene from the build; here the scene is whatever the builder
				// registered under its name creates, and a builder that throws is logged while
				// loading goes on.
				builders[sceneName]();
			}
			catch (Exception e)
			{
				Debug.LogException(e, null);
			}
			GameObject[] made = Engine.gameObjects.FindAll(go => go.GetInstanceID() > firstId && !go.isAsset).ToArray();
			foreach (GameObject go in made)
				Placeholders.Fill(go, Placeholders.Depth);
			building = default(Scene);
			var roots = new HashSet<GameObject>();
			foreach (GameObject go in made)
				if (!go.destroyed && roots.Add(go.transform.root.gameObject))
					Engine.Refresh(go.transform.root.gameObject);
			if (sceneLoaded != null)
			{
				try
				{
					sceneLoaded(scene, mode);
				}
				catch (Exception e)
				{
					Debug.LogException(e, null);
				}
			}
		}
	}
}
