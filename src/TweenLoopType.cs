/*
 * Tween repeat modes: None is zero, followed by Loop and then PingPong.
 */
using System;

[Serializable]
public enum TweenLoopType
{
    None = 0,
    Loop,
    PingPong,
}
