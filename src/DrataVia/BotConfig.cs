/*
 * Static tuning values for bots. BotMove reads MoveConfig for speed sectors, course width and the
 * agent lead limit, and RandomActionChance as the probability of jumping to a random waypoint.
 */
namespace DrataVia
{
    public static class BotConfig
    {
        public static float MaxSizesRandomization = 40;
        public static float MaxHeightRandomization = 28;

        public static int MinBotPlayerFakeRank = 1;
        public static int MaxBotPlayerFakeRank = 5;

        public static float RandomActionChance = 0.2f;
        public static float SideFireZone = 50f;
        public static float FrontFireZone = 28f;

        public static float HealthTargetChoiseCoeff = 0f;
        public static float DistanceTargetChoiseCoeff = 1f;

        /// <summary>
        /// Each sector array holds four ascending distances, so BotMove yields a speed index from 0
        /// to 3.
        /// </summary>
        public static BotMoveConfig MoveConfig = new BotMoveConfig
        {
            InSectorDist = new[] { 4f, 6f, 9f, 13f },
            OutSectorDist = new[] { 4f, 6f, 9f, 13f },
            CourseRange = 12f,
            AgentMaxDist = 50f
        };

        public static BotMoveConfig MoveData;
        public static float FaceGunsDamageWeight;
        public static float SideGunsDamageWeight;
    }
}
