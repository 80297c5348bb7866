using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace CaltaDex.Tests
{
    /// <summary>The program started as the Player starts it, driven by the Player's commands.</summary>
    public static class Game
    {
        /// <summary>The repository's Assets folder, found from the test binaries.</summary>
        public static string Assets
        {
            get
            {
                DirectoryInfo d = new DirectoryInfo(global::System.AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(d.FullName, "CaltaDex.sln"))) d = d.Parent;
                return Path.Combine(d.FullName, "Assets");
            }
        }

        /// <summary>Loads the first scene and runs its first frames.</summary>
        public static void Start()
        {
            Application.dataPath = Assets;
            Player.Scene.Load();
            Frames(10);
        }

        /// <summary>Starts and clicks through the boot screen to the title.</summary>
        public static void ToTitle()
        {
            Start();
            Frames(120);
            Do("mouse");
            Frames(100);
            Do("mouse");
            Frames(200);
            Assert.NotNull(Find("Canvas/TitleController"));
        }

        public static string Do(string command) { return Player.Program.Run(command); }

        public static void Frames(int n) { Do("frames " + n); }

        public static void Click(string path)
        {
            string answer = Do("click " + path);
            Assert.True(answer.Length == 0, answer);
        }

        public static string Screen() { return Player.Program.Screen(); }

        /// <summary>Runs the body with standard error caught; returns what the game wrote there.</summary>
        public static string Errors(Action body)
        {
            TextWriter old = Console.Error;
            StringWriter caught = new StringWriter();
            Console.SetError(caught);
            try { body(); }
            finally { Console.SetError(old); }
            return caught.ToString();
        }

        /// <summary>The active object at that hierarchy path, or null.</summary>
        public static GameObject Find(string path)
        {
            GameObject g = EngineHost.FindByPath(path);
            return g != null && g.activeInHierarchy ? g : null;
        }

        public static T Find<T>(string path) where T : Component
        {
            GameObject g = Find(path);
            return g != null ? g.GetComponents<T>().FirstOrDefault() : null;
        }
    }
}
