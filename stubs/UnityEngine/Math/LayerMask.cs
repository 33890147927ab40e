// Stand-in for the Unity engine: LayerMask with the project's fixed layer table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "Ground", 9 }, { "IslandPerimetr", 10 },
		};

		public int value;

		public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int l) ? l : -1;

		public static implicit operator int(LayerMask mask) => mask.value;
	}
}
