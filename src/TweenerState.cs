/*
 * Serializable tweener states: stopped, waiting or running.
 */
using System;

[Serializable]
public enum TweenerState
{
    Stopped,
    Waiting,
    Running,
}
