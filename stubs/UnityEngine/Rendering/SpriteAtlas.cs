// Stand-in for the Unity engine: UnityEngine.U2D sprite atlases (blank sprites by name).
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
		readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

		public Sprite GetSprite(string name)
		{
			Sprite s;
			if (!sprites.TryGetValue(name, out s))
				sprites[name] = s = new Sprite { name = name };
			return s;
		}
	}

	public static class SpriteAtlasManager
	{
		public static event Action<string, Action<SpriteAtlas>> atlasRequested;
	}
}
