using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CaltaDex.Tests
{
    /// <summary>
    /// Runs a test body as a new start of the program: the engine, the game and this test
    /// assembly are loaded again in a context of their own, so every static begins fresh, and
    /// HOME is a new folder, so saves begin empty. The context is unloaded afterwards.
    /// </summary>
    public static class Isolated
    {
        public static void Run(Action body) { Run(body, Path.Combine(Path.GetTempPath(), "caltadex-test-" + Guid.NewGuid().ToString("N"))); }

        /// <summary>Runs the body with HOME at that folder, which keeps the saves of an earlier run there.</summary>
        public static void Run(Action body, string home)
        {
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            string oldHome = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", home);
            WeakReference context = null;
            try
            {
                context = RunInContext(body.Method.DeclaringType.FullName, body.Method.Name);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", oldHome);
                for (int i = 0; i < 8 && context != null && context.IsAlive; i++)
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference RunInContext(string type, string method)
        {
            GameContext context = new GameContext();
            WeakReference weak = new WeakReference(context);
            try
            {
                context.LoadFromAssemblyPath(typeof(Isolated).Assembly.Location).GetType(type)
                    .GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .Invoke(null, null);
            }
            finally
            {
                context.Unload();
            }
            return weak;
        }

        private sealed class GameContext : AssemblyLoadContext
        {
            public GameContext() : base(true) { }

            protected override Assembly Load(AssemblyName name)
            {
                if (name.Name == "System.Text.Json") return LoadFromAssemblyPath(Path.Combine(global::System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), name.Name + ".dll"));
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                bool game = name.Name == "UnityEngine" || name.Name == "CaltaDex" || name.Name == "Player" || name.Name == "CaltaDex.Tests" || name.Name.StartsWith("MessagePack");
                return game ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
