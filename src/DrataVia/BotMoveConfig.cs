/*
 * Serializable movement tuning consumed by BotMove, with defaults set in BotConfig.MoveConfig.
 */
using System;

namespace DrataVia
{
    [Serializable]
    public class BotMoveConfig
    {
        public float[] InSectorDist;
        public float[] OutSectorDist;
        public float CourseRange;
        public float AgentMaxDist;
    }
}
