/*
 * Declares a BaseUI screen with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIWait : BaseUI
    {
    }
}
