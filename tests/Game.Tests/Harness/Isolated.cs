using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Game.Tests.Harness
{
    /// <summary>
    /// The game keeps its services in statics and starts once per process, so a test that starts it runs its
    /// body in a fresh, collectible load context with its own copies of the game, engine, server, player and
    /// test assemblies. The framework, Newtonsoft.Json and xunit stay shared, so assertions fail as usual.
    /// </summary>
    public static class Isolated
    {
        static readonly string[] Own = { "Game", "UnityEngine", "GameServer", "Player", "Game.Tests" };

        /// <summary>Calls T's public static method `body` in a new context with these arguments (strings, numbers, bools).</summary>
        public static void Run<T>(string body, params object[] args)
        {
            var context = new Context(Path.GetDirectoryName(typeof(T).Assembly.Location));
            try
            {
                var type = context.LoadFromAssemblyName(typeof(T).Assembly.GetName()).GetType(typeof(T).FullName);
                type.GetMethod(body).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                context.Unload();
            }
        }

        sealed class Context : AssemblyLoadContext
        {
            readonly string folder;

            public Context(string folder) : base("isolated game", true)
            {
                this.folder = folder;
            }

            protected override Assembly Load(AssemblyName name)
            {
                return Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(folder, name.Name + ".dll")) : null;
            }
        }
    }
}
