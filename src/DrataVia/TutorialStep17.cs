/*
 * Adds nothing to TutorialStep; the base class supplies all of its behaviour.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DrataVia
{
    public class TutorialStep17 : TutorialStep
    {
    }
}
