/*
 * Looks up tutorial step data and its segment by integer step number.
 */
namespace DrataVia
{
    public interface ITutorialConfig
    {
        TutorialStepData GetDataByStep(int step);
        TutorialSegment GetSegmentByStep(int step);
    }
}
