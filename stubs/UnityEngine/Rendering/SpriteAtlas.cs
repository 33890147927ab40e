// Stand-in for the Unity engine: UnityEngine.U2D sprite atlases (blank assets; no sprite here asks for its atlas).
using System;

namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
	}

	public static class SpriteAtlasManager
	{
		public static event Action<string, Action<SpriteAtlas>> atlasRequested;
	}
}
