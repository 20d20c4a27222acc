// Stand-in for the Unity player's screen, mouse and keyboard: a console that prints what is seen
// and sends the clicks, hovers, typing and choices that a person would. Not Unity.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    /// <summary>A component that takes typed text (NGUI's UIInput).</summary>
    public interface ITypeable { void Type(string text); }
    /// <summary>A component whose items a person chooses from (NGUI's popup lists).</summary>
    public interface ISelectable { bool Choose(string item); }

    public static partial class Player
    {
        class Dialog { public string title; public bool folder; public string start; public Action<string> answer; }
        static Dialog dialog;

        /// <summary>Opens a file or folder dialog on the console; `pick` answers with a path, `cancel` with null.</summary>
        public static void OpenDialog(string title, bool folder, string startPath, Action<string> answer)
        {
            dialog = new Dialog { title = title, folder = folder, start = startPath, answer = answer };
            Output.WriteLine("dialog: " + title + " (" + (folder ? "folder" : "file") + ") from " + startPath + ": answer with pick PATH or cancel");
        }
        public static bool DialogOpen { get { return dialog != null; } }
        public static void AnswerDialog(string path)
        {
            if (dialog == null) { Output.WriteLine("no dialog is open"); return; }
            Dialog d = dialog;
            dialog = null;
            Safe(() => d.answer(path));
        }

        /// <summary>Finds an active object by a console path: names from a root joined by '/', name#n for the n-th (from 1) of that name.</summary>
        public static GameObject Find(string path)
        {
            IEnumerable<GameObject> level = roots.Where(r => !r.destroyed && r.activeInHierarchy);
            GameObject found = null;
            foreach (string part in path.Trim('/').Split('/'))
            {
                string name = part;
                int n = 1;
                int hash = part.LastIndexOf('#');
                if (hash > 0 && int.TryParse(part.Substring(hash + 1), out n)) name = part.Substring(0, hash); else n = 1;
                found = level.Where(g => g.name == name && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
                if (found == null) return null;
                level = found.transform.children.Select(c => c.gameObject);
            }
            return found;
        }

        static bool Clickable(GameObject g)
        {
            Behaviour col = (Behaviour)g.GetComponent<Collider>() ?? g.GetComponent<Collider2D>();
            return col != null && col.enabled;
        }

        /// <summary>Sends OnClick as NGUI does; false when the object is not there or its collider is off.</summary>
        public static bool Click(string path)
        {
            GameObject g = Find(path);
            if (g == null || !Clickable(g)) return false;
            g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            return true;
        }
        public static bool Hover(string path, bool over)
        {
            GameObject g = Find(path);
            if (g == null || !Clickable(g)) return false;
            g.SendMessage("OnHover", over, SendMessageOptions.DontRequireReceiver);
            return true;
        }
        public static bool Type(string path, string text)
        {
            ITypeable input = Find(path)?.GetComponent<ITypeable>();
            if (input == null) return false;
            Safe(() => input.Type(text));
            return true;
        }
        /// <summary>Chooses a popup's item; a popup whose collider is off cannot be opened, as for a click.</summary>
        public static bool Select(string path, string item)
        {
            GameObject g = Find(path);
            ISelectable popup = g != null && (g.GetComponent<Collider>() == null || Clickable(g)) ? g.GetComponent<ISelectable>() : null;
            bool ok = false;
            if (popup != null) Safe(() => { ok = popup.Choose(item); });
            return ok;
        }

        /// <summary>What a person would see of the active objects under a path (all when null).</summary>
        public static string Show(string path = null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (string.IsNullOrEmpty(path)) foreach (GameObject r in Numbered(roots)) ShowTree(r, r.name, 0, sb);
            else { GameObject g = Find(path); if (g == null) return "nothing at " + path + "\n"; ShowTree(g, path.Split('/').Last(), 0, sb); }
            return sb.ToString();
        }

        static List<GameObject> Numbered(IEnumerable<GameObject> list) { return list.Where(g => !g.destroyed && g.activeSelfValue).ToList(); }

        static void ShowTree(GameObject g, string label, int depth, System.Text.StringBuilder sb)
        {
            string seen = string.Join(" ", g.components.Where(c => !c.destroyed).Select(c => c.Describe()).Where(s => !string.IsNullOrEmpty(s)));
            sb.Append(new string(' ', depth * 2)).Append(label).Append(seen.Length > 0 ? " " + seen : "").Append('\n');
            List<GameObject> kids = Numbered(g.transform.children.Select(c => c.gameObject));
            foreach (GameObject k in kids)
            {
                int same = kids.Count(o => o.name == k.name);
                string name = same > 1 ? k.name + "#" + (kids.Where(o => o.name == k.name).ToList().IndexOf(k) + 1) : k.name;
                ShowTree(k, name, depth + 1, sb);
            }
        }

        /// <summary>Runs the player in real time and takes one console command a line from standard input until quit.</summary>
        public static void RunConsole()
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string l;
                while ((l = Console.In.ReadLine()) != null) lines.Add(l);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();
            DateTime last = DateTime.Now, busyUntil = DateTime.MinValue, minUntil = DateTime.MinValue;
            Output.WriteLine("ready: type a command (show, click, hover, unhover, type, select, pick, cancel, key, wait, quit)");
            while (!QuitRequested)
            {
                DateTime now = DateTime.Now;
                Frame((float)Math.Min((now - last).TotalSeconds, 0.1));
                last = now;
                bool busy = now < waitUntil || now < minUntil || (now < busyUntil && WebPending);
                if (!busy && lines.TryTake(out string line))
                {
                    Command(line);
                    busyUntil = DateTime.Now.AddSeconds(5);
                    minUntil = DateTime.Now.AddSeconds(0.2);
                }
                else if (!busy && lines.IsCompleted) break;
                Thread.Sleep(16);
            }
            foreach (Behaviour b in behaviours.ToList()) if (!b.destroyed) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static DateTime waitUntil = DateTime.MinValue;

        /// <summary>Carries out one console command. A path may hold spaces: with text after it, the longest leading words that name an object are the path.</summary>
        public static void Command(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? null : line.Substring(space + 1).Trim();
            string rest = string.Empty;
            if ((verb == "type" || verb == "select") && arg != null)
            {
                string[] w = arg.Split(' ');
                for (int k = w.Length; k > 0; k--)
                    if (Find(string.Join(" ", w.Take(k))) != null) { arg = string.Join(" ", w.Take(k)); rest = string.Join(" ", w.Skip(k)); break; }
            }
            switch (verb)
            {
                case "": break;
                case "show": Output.Write(Show(arg)); break;
                case "click": if (!Click(arg ?? "")) Output.WriteLine(arg + " cannot be clicked"); break;
                case "hover": case "unhover": if (!Hover(arg ?? "", verb == "hover")) Output.WriteLine(arg + " cannot be hovered"); break;
                case "type": if (!Type(arg ?? "", rest)) Output.WriteLine(arg + " takes no typing"); break;
                case "select": if (!Select(arg ?? "", rest)) Output.WriteLine(arg + " has no item " + rest); break;
                case "pick": AnswerDialog(arg); break;
                case "cancel": AnswerDialog(null); break;
                case "key": Input.Press(arg ?? ""); break;
                case "wait": waitUntil = DateTime.Now.AddSeconds(double.Parse(arg ?? "1", CultureInfo.InvariantCulture)); break;
                case "quit": Application.Quit(); break;
                default: Output.WriteLine("unknown command: " + verb); break;
            }
        }
    }
}
