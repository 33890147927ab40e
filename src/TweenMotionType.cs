/*
 * Kinds of tween motion: zoom, fade, move, rotate, color and size.
 */
using System;
using Object = UnityEngine.Object;

[Serializable]
public enum TweenMotionType
{
    Zoom,
    Fade,
    MoveTo,
    MoveBy,
    RotateBy,
    ColorTo,
    SizeTo,
}
