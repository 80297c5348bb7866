// Stand-in for the Unity player (the host's part): loads the first scene as Unity would, runs the
// frame loop at 1/60 s, and takes typed commands on standard input, one a line:
//   frames N | click PATH | key NAME | mouse | wheel N | screen | quit
// It has no game logic: everything it prints was computed by the program under src/.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Application.dataPath = args.Length > 0 ? args[0] : "Assets";
            Scene.Load();
            TextReader input = Console.In;
            string line;
            while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
            {
                string answer = Run(line.Trim());
                if (answer == null) break;
                if (answer.Length > 0) Console.Out.Write(answer);
                Console.Out.Flush();
            }
            EngineHost.Quit();
            return 0;
        }

        /// <summary>Runs one command; returns what it prints, or null for quit.</summary>
        public static string Run(string command)
        {
            if (command.Length == 0) return string.Empty;
            string[] parts = command.Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "frames":
                    EngineHost.Step(int.Parse(arg, CultureInfo.InvariantCulture));
                    return string.Empty;
                case "click":
                    GameObject target = EngineHost.FindByPath(arg);
                    if (target == null) return "no object " + arg + "\n";
                    ExecuteEvents.Click(target);
                    EngineHost.Step();
                    return string.Empty;
                case "key":
                    Input.PressForOneFrame((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    EngineHost.Step();
                    return string.Empty;
                case "mouse":
                    Input.PressForOneFrame(KeyCode.Mouse0);
                    EngineHost.Step();
                    return string.Empty;
                case "wheel":
                    Input.ScrollForOneFrame(float.Parse(arg, CultureInfo.InvariantCulture));
                    EngineHost.Step();
                    return string.Empty;
                case "screen":
                    return Screen();
                case "quit":
                    EngineHost.Quit();
                    return null;
                default:
                    return "unknown command " + parts[0] + "\n";
            }
        }

        /// <summary>The active hierarchy: each object's path, with its text, sprite, alpha and sounds where it has them.</summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var entry in EngineHost.Paths().Where(x => x.Value.activeInHierarchy))
            {
                GameObject g = entry.Value;
                sb.Append(entry.Key);
                TMP_Text tmp = g.GetComponents<TMP_Text>().FirstOrDefault();
                Text text = g.GetComponents<Text>().FirstOrDefault();
                if (tmp != null) sb.Append(" text=\"").Append(tmp.visibleText.Replace("\n", "\\n")).Append('"');
                else if (text != null) sb.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
                Image image = g.GetComponents<Image>().FirstOrDefault();
                if (image != null && (image.overrideSprite ?? image.sprite) != null) sb.Append(" sprite=").Append((image.overrideSprite ?? image.sprite).name);
                Graphic graphic = g.GetComponents<Graphic>().FirstOrDefault();
                bool grouped = g.GetComponents<CanvasGroup>().Any();
                if (graphic != null || grouped)
                {
                    float alpha = graphic != null ? graphic.color.a : 1f;
                    for (Transform t = g.transform; t != null; t = t.parent)
                    {
                        // Unlike Unity, where a CanvasGroup with ignoreParentGroups set stops the
                        // fade of the groups above it, this loop multiplies in every CanvasGroup
                        // on the way to the root and never reads ignoreParentGroups.
                        foreach (CanvasGroup cg in t.GetComponents<CanvasGroup>()) alpha *= cg.alpha;
                    }
                    sb.Append(" alpha=").Append(Math.Max(0f, alpha).ToString("0.##", CultureInfo.InvariantCulture));
                }
                foreach (AudioSource source in g.GetComponents<AudioSource>().Where(s => s.clip != null))
                {
                    sb.Append(" sound=").Append(source.clip.name).Append(source.isPlaying ? " playing" : " stopped")
                        .Append(" volume=").Append(source.volume.ToString("0.##", CultureInfo.InvariantCulture))
                        .Append(" time=").Append(source.time.ToString("0.##", CultureInfo.InvariantCulture));
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }
    }
}
