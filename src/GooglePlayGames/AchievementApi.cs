/*
 * Delegate that reports progress for an id, with a callback that takes a bool.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
