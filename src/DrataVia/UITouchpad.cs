/*
 * Declares a BaseUI screen with no members of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace DrataVia
{
    public class UITouchpad : BaseUI
    {
    }
}
