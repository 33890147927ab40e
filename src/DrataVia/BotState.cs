namespace DrataVia
{
    /// <summary>
    /// Перечисление содержащее типы действий которые может совершать бот.
    /// </summary>
    public enum BotState
    {
        /// <summary>
        /// Среди указанных точек своего маршрута он не видит противника.
        /// </summary>
        Stopped,

        /// <summary>
        /// Он находится в точке, а враг приближается и он должен начал стрелять.
        /// </summary>
        StoppedShooting,

        /// <summary>
        /// Он едет по указанным точкам и не видит противника.
        /// </summary>
        GoNoShooting,

        /// <summary>
        /// Он видит вражеский корабль и должен по нему стрелять.
        /// </summary>
        GoShooting

    }
}
