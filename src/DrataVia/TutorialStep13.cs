/*
 * Adds nothing to TutorialStep; the base class supplies all of its behaviour.
 */
namespace DrataVia
{
    public class TutorialStep13 : TutorialStep
    {
    }
}
