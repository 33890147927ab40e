/*
 * Empty MonoBehaviour that can be attached to objects but holds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class ArrowsPanel : MonoBehaviour
    {
        
    }
}
