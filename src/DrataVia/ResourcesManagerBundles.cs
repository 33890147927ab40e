/*
 * Serves every asset from one asset bundle loaded synchronously from StreamingAssets, and answers
 * Unity's sprite atlas requests from that bundle through a per-tag cache. Initialize must run
 * before Load or any atlas request, since both read _bundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

namespace DrataVia
{
	public class ResourcesManagerBundles : IResourcesManager
	{
		public event Action<float> Progress = a => { };

		string packName;

		AssetBundle _bundle;
		private Dictionary<string, SpriteAtlas> _atlasesCache = new Dictionary<string, SpriteAtlas>();
		private ICoroutine _coroutine;

		public ResourcesManagerBundles(ICoroutine coroutine)
		{
			_coroutine = coroutine;
			SpriteAtlasManager.atlasRequested += RequestAtlas;
		}

		/// <summary>
		/// The first request for a tag loads and caches the atlas, even a null result, and later
		/// requests for that tag reuse the cached value.
		/// </summary>
		private void RequestAtlas(string tag, System.Action<SpriteAtlas> callback)
		{
			SpriteAtlas atlas = null;
			if (!_atlasesCache.ContainsKey(tag))
			{
				atlas = Load<SpriteAtlas>(tag);
				_atlasesCache.Add(tag, atlas);
			}
			else
			{

				atlas = _atlasesCache[tag];
			}

			callback(atlas);
		}

		public void Initialize(Action callback)
		{
			Caching.ClearCache();

			packName = "pack_hd.u3d";
			// Devices reporting under 1500 MB of memory are capped at 30 fps, but they load the
			// same HD pack.
			if (SystemInfo.systemMemorySize < 1500)
			{
				Application.targetFrameRate = 30;
			}

			DownloadOffline(callback);
		}

		public T Load<T>(string name) where T : UnityEngine.Object
		{
			return _bundle.LoadAsset<T>(name);
		}

		public UnityEngine.Object Load(string name, Type t)
		{
			return _bundle.LoadAsset(name, t);
		}

		/// <summary>
		/// Unload(true) also destroys assets already loaded from the bundle, and a full garbage
		/// collection follows.
		/// </summary>
		public void Release()
		{
			if (_bundle != null)
			{
				_bundle.Unload(true);
			}
			System.GC.Collect();
		}

		private void DownloadOffline(Action callback)
		{
			// Progress reports 1 once and the callback runs before this method returns.
			string uri = Application.streamingAssetsPath + "/" + packName;
			_bundle = AssetBundle.LoadFromFile(uri);
			Progress(1f);
			callback();
		}
	}
}
