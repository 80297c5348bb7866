using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CaltaDex.Tests
{
    /// <summary>
    /// Runs a test body as a new start of the program: the engine, the game and this test
    /// assembly are loaded again in a context of their own, so every static begins fresh, and
    /// HOME is a new folder, so saves begin empty.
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
            try
            {
                Assembly tests = new GameContext().LoadFromAssemblyPath(typeof(Isolated).Assembly.Location);
                MethodInfo method = tests.GetType(body.Method.DeclaringType.FullName)
                    .GetMethod(body.Method.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                method.Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", oldHome);
            }
        }

        private sealed class GameContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                bool game = name.Name == "UnityEngine" || name.Name == "CaltaDex" || name.Name == "Player" || name.Name == "CaltaDex.Tests";
                return game ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
