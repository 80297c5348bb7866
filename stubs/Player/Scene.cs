// Stand-in for the first scene of the Unity project: the scene-placed objects that no code
// creates. Like a scene file, it names its scripts; Unity resolves them when it loads the scene.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Scene
    {
        private static readonly Assembly Game = Assembly.Load("CaltaDex");

        /// <summary>
        /// Gives the program Unity's folders for the company and product (the Linux player's
        /// ~/.config/unity3d/COMPANY/PRODUCT and TEMP/COMPANY/PRODUCT; the build's company and
        /// product are those of system.ini) and loads the first scene.
        /// </summary>
        public static void Load()
        {
            CaltaDex.System.iniFileLoader ini = new CaltaDex.System.iniFileLoader();
            ini.Open(Application.streamingAssetsPath + "/system/system.ini");
            string product = Path.Combine(ini.GetProfileValue("General", "Company"), ini.GetProfileValue("General", "Product"));
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            Application.persistentDataPath = Folder(Path.Combine(home, ".config", "unity3d", product));
            Application.temporaryCachePath = Folder(Path.Combine(Path.GetTempPath(), product));
            EngineHost.SceneBuilder = Build;
            Build("Main");
        }

        private static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>The scene's objects: the camera, the main canvas with its click-blocking panel, and the game view.</summary>
        public static void Build(string sceneName)
        {
            GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();

            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            canvas.AddComponent<GraphicRaycaster>();
            Add(canvas, "SoundResourceManager");
            Add(canvas, "CaltaDex.SystemCore");
            GameObject panel = Placeholder("ControlPanel");
            panel.transform.SetParent(canvas.transform, false);
            Add(panel, "CaltaDex.UI.ControlPanel");
            panel.GetComponent<Image>().color = Color.clear;

            GameObject view = new GameObject("GameViewController");
            Add(view, "CaltaDex.GameViewController");
            Add(view, "GuildMaster.GameUpdate");
            Add(view, "CaltaDex.System.WaitScriptController");
        }

        /// <summary>A scene object whose contents (children, serialized references) the scene file holds.</summary>
        private static GameObject Placeholder(string name)
        {
            return UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/" + name)).Named(name);
        }

        private static GameObject Named(this GameObject g, string name)
        {
            g.name = name;
            return g;
        }

        private static void Add(GameObject g, string script)
        {
            Type type = Game.GetType(script);
            if (type == null) Console.Error.WriteLine("Scene: the script " + script + " is missing");
            else g.AddComponent(type);
        }
    }
}
