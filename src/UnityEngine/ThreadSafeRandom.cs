using System;

namespace UnityEngine
{
    /// <summary>
    /// One System.Random per thread, since System.Random is not safe to share between threads.
    /// </summary>
    internal static class ThreadSafeRandom
    {
        [ThreadStatic]
        static System.Random local;

        public static System.Random ThisThreadsRandom
        {
            get { return local ?? (local = new System.Random()); }
        }
    }
}
