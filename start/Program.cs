using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The host's part: builds the scene the game would load (MainScene, or a named example scene),
    /// runs the player loop at 60 frames a second of game time, and reads host events from standard
    /// input, one a line (see README.md).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // RANDOM_SEED makes a run repeatable (tests); the game itself never seeds Random.
            string seed = Environment.GetEnvironmentVariable("RANDOM_SEED");
            if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.InitState(int.Parse(seed));
            Host.BeginScene();
            if (args.Length > 0) Examples.Build(args[0]); else MainScene.Build();
            Host.EndScene();
            Host.Step();
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#")) continue;
                if (w[0] == "quit") break;
                Console.WriteLine("> " + line.Trim());
                Run(w);
            }
            return 0;
        }

        static void Run(string[] w)
        {
            if ((w[0] == "click" || w[0] == "collide" || w[0] == "enter" || w[0] == "exit") && (Find(w[1]) == null || (w[0] != "click" && Find(w[2]) == null))) return;
            switch (w[0])
            {
                case "wait": Host.Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); return;
                case "tap": Host.Tap(w.Length > 1 ? Find(w[1]) : null); break;
                case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                case "click": Click(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
                case "collide": Host.Collide(Find(w[1]), Find(w[2])); break;
                case "enter": case "exit": Host.Trigger(Find(w[1]), Find(w[2]), w[0] == "enter"); break;
                case "show": Show(); return;
                case "look": Look(Find(w[1])); return;
                default: Console.WriteLine("unknown command: " + w[0]); return;
            }
            Host.Step();
        }

        static GameObject Find(string name)
        {
            GameObject go = Host.FindAny(name);
            if (go == null) Console.WriteLine("no object named " + name);
            return go;
        }

        /// <summary>A uGUI button's onClick: calls the public METHOD(ARG) on the first component of NAME that has it.</summary>
        static void Click(GameObject go, string method, string arg)
        {
            if (go == null) return;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m == null) continue;
                object[] args;
                try { args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) }; }
                catch (Exception e) { Console.WriteLine("cannot pass " + arg + " to " + method + ": " + e.Message); return; }
                try { m.Invoke(mb, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return;
            }
            Console.WriteLine("no method " + method + " on " + go.name);
        }

        static object Convert(string arg, Type type)
        {
            return type.IsEnum ? Enum.Parse(type, arg) : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Prints the materials that the renderers of NAME and its active children show.</summary>
        static void Look(GameObject go)
        {
            if (go != null) Console.WriteLine(go.name + ": " + string.Join(", ", go.GetComponentsInChildren<Renderer>().Select(r => r.sharedMaterial == null ? "none" : r.sharedMaterial.name)));
        }

        /// <summary>Prints each active text on screen: object name and text.</summary>
        static void Show()
        {
            foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
                Console.WriteLine(t.name + ": " + t.text);
            foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => !string.IsNullOrEmpty(t.text)))
                Console.WriteLine(t.name + ": " + t.text);
        }
    }
}
