/*
 * Grid layout whose empty OnEnable skips GridLayoutGroup's own enable handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayoutGridExtend : GridLayoutGroup
{
    protected override void OnEnable()
    {
    }
}
