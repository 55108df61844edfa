/*
 * Stand-in for the Unity engine: the host's side, which Unity itself would be. The program that
 * starts the game registers a builder for each scene, loads the first one and hands the typed
 * commands to Run: "show" prints every active object (the second and later active siblings of one
 * name as NAME#2, NAME#3...), "click PATH" clicks one, "key NAME" presses a key for the next frame, "wait SECONDS" runs that much game time, "focus on|off" gives or takes
 * the application's focus, and "quit" (or the end of input) quits. Each command runs at least one
 * frame after it; a mistake in one is printed and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static void RegisterScene(string name, Action build)
        {
            Engine.sceneBuilders[name] = build;
        }

        public static bool HasQuit
        {
            get { return Engine.quit; }
        }

        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!Engine.quit && (line = input.ReadLine()) != null)
            {
                Execute(line, output);
                output.Flush();
            }
            Application.Quit();
        }

        /// <summary>Runs one typed command and returns what it printed.</summary>
        public static string Execute(string command)
        {
            StringWriter output = new StringWriter();
            Execute(command, output);
            return output.ToString();
        }

        public static void Execute(string command, TextWriter output)
        {
            command = command.Trim();
            int space = command.IndexOf(' ');
            string verb = space < 0 ? command : command.Substring(0, space);
            string argument = space < 0 ? "" : command.Substring(space + 1).Trim();
            switch (verb)
            {
                case "":
                    return;
                case "show":
                    output.Write(Show());
                    break;
                case "click":
                    GameObject target = Resolve(argument, output);
                    if (target != null)
                    {
                        Engine.AtNextFrame(() => EventSystem.Click(target));
                    }
                    break;
                case "key":
                    if (Enum.IsDefined(typeof(KeyCode), argument))
                    {
                        Input.keysNext.Add(Enum.Parse<KeyCode>(argument));
                    }
                    else
                    {
                        output.WriteLine("no such key: " + argument);
                    }
                    break;
                case "wait":
                    if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                    {
                        output.WriteLine("wait takes seconds of game time: " + argument);
                        break;
                    }
                    for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 1 && !Engine.quit; i--)
                    {
                        Engine.RunFrame();
                    }
                    break;
                case "focus":
                    if (argument != "on" && argument != "off")
                    {
                        output.WriteLine("focus takes on or off: " + argument);
                        break;
                    }
                    Engine.AtNextFrame(() => Engine.Broadcast("OnApplicationFocus", argument == "on"));
                    break;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    output.WriteLine("unknown command: " + verb + " (show, click PATH, key NAME, wait SECONDS, focus on|off, quit)");
                    return;
            }
            if (!Engine.quit)
            {
                Engine.RunFrame();
            }
        }

        /// <summary>Every active object under the scene roots, one a line, indented by depth.</summary>
        public static string Show()
        {
            StringBuilder text = new StringBuilder();
            foreach ((GameObject root, string name) in Named(Engine.roots))
            {
                Show(root, name, 0, text);
            }
            return text.ToString();
        }

        /// <summary>The active objects of a sibling list, with the names show and click use.</summary>
        private static List<(GameObject, string)> Named(IEnumerable<GameObject> siblings)
        {
            List<(GameObject, string)> named = new List<(GameObject, string)>();
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (GameObject go in new List<GameObject>(siblings))
            {
                if (go.activeInHierarchy)
                {
                    seen[go.name] = seen.TryGetValue(go.name, out int n) ? n + 1 : 1;
                    named.Add((go, seen[go.name] == 1 ? go.name : go.name + "#" + seen[go.name]));
                }
            }
            return named;
        }

        private static IEnumerable<GameObject> Children(GameObject go)
        {
            foreach (Transform child in go.m_Transform.m_Children)
            {
                yield return child.m_GameObject;
            }
        }

        private static void Show(GameObject go, string name, int depth, StringBuilder text)
        {
            text.Append(' ', depth * 2).Append(name);
            foreach (Component c in go.m_Components)
            {
                switch (c)
                {
                    case Text label:
                        text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
                        break;
                    case Button _:
                        text.Append(" [button]");
                        break;
                    case Toggle toggle:
                        text.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
                        break;
                    case Scrollbar bar:
                        text.Append(" [scrollbar ").Append(Number(bar.value)).Append(']');
                        break;
                    case Image image when image.m_Filled:
                        text.Append(" fill=").Append(Number(image.fillAmount));
                        break;
                }
            }
            text.Append('\n');
            foreach ((GameObject child, string childName) in Named(Children(go)))
            {
                Show(child, childName, depth + 1, text);
            }
        }

        private static string Number(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>The active object whose path from a scene root is PATH or ends with it.</summary>
        private static GameObject Resolve(string path, TextWriter output)
        {
            string[] wanted = path.Split('/');
            List<GameObject> found = new List<GameObject>();
            List<string> paths = new List<string>();
            foreach ((GameObject root, string name) in Named(Engine.roots))
            {
                Match(root, name, new List<string>(), wanted, found, paths);
            }
            if (found.Count == 1)
            {
                return found[0];
            }
            output.WriteLine(found.Count == 0 ? "no such object: " + path : "two objects match " + path + ": " + string.Join(", ", paths));
            return null;
        }

        private static void Match(GameObject go, string name, List<string> names, string[] wanted, List<GameObject> found, List<string> paths)
        {
            names.Add(name);
            bool ends = names.Count >= wanted.Length;
            for (int i = 1; ends && i <= wanted.Length; i++)
            {
                ends = names[names.Count - i] == wanted[wanted.Length - i];
            }
            if (ends)
            {
                found.Add(go);
                paths.Add(string.Join("/", names));
            }
            foreach ((GameObject child, string childName) in Named(Children(go)))
            {
                Match(child, childName, names, wanted, found, paths);
            }
            names.RemoveAt(names.Count - 1);
        }

        /// <summary>Destroys every object and forgets the scenes, so a test starts from nothing.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Resources.Clear();
        }

        /// <summary>Runs frames until the given game time has passed (what "wait" does).</summary>
        public static void Wait(float seconds)
        {
            Execute("wait " + seconds.ToString(CultureInfo.InvariantCulture));
        }
    }
}
