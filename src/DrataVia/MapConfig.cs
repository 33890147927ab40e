/*
 * Declares a ScriptableObject asset type with no fields or behaviour of its own.
 */
using UnityEngine;

namespace DrataVia
{
    public class MapConfig : ScriptableObject
    {
    }
}
