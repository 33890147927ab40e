/*
 * Maps map names to water material names from a serialized list. GetData builds the lookup
 * dictionary on its first call with an empty dictionary.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[Serializable]
public class WaterData
{
    [SerializeField] public string mapName = string.Empty;
    [SerializeField] public string materialName = string.Empty;
}

public class WatersConfig : ScriptableObject
{
    [SerializeField] private List<WaterData> _data = new List<WaterData>();

    private Dictionary<string, WaterData> _dicData = new Dictionary<string, WaterData>();

    public WaterData GetData(string mapName)
    {
        if (_dicData.Count == 0)
        {
            Initialize();
        }

        // An unknown map name throws KeyNotFoundException from the indexer.
        return _dicData[mapName];
    }

    private void Initialize()
    {
        for (int i = 0; i < _data.Count; i++)
        {
            var b = _data[i];
            // A duplicate mapName throws ArgumentException partway through, leaving the earlier
            // entries in place.
            _dicData.Add(b.mapName, _data[i]);
        }
    }
}
