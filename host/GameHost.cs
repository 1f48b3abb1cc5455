// The start: plays Unity's part for the game. Boot resets the engine stand-in, points the game's
// folders at this machine, registers the scenes and prefabs (built in code, holding only what the
// game's code reads), creates the Main hub and loads the first scene; Frames/Seconds run the frame
// loop on the simulated clock and Script feeds it input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public sealed class HostOptions
    {
        public string Scene = "splash";
        /// <summary>Stands in for the user's home folder; the game keeps its own folder under its Documents.</summary>
        public string SaveRoot;
        public string PersistentData;
        public string StreamingAssets;
        /// <summary>Cross-promotion server: this machine's, the default address of stubs/crosspromotion-server/serve.sh.</summary>
        public string UpdateUrl = "http://127.0.0.1:8765/crosspromotion/";
        public Publisher Publisher = Publisher.WindowsStore;
        public bool Demo, LevelEditor, Cheats, DebugBuild, ExternalTranslation;
        public string Player;
        public int Level;
        public Action<string> Log;

        public static HostOptions Parse(string[] args, out string script, out float seconds)
        {
            var o = new HostOptions();
            script = null;
            seconds = 10f;
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => args[++i];
                switch (args[i])
                {
                    case "--scene": o.Scene = Next(); break;
                    case "--save": o.SaveRoot = Next(); break;
                    case "--data": o.PersistentData = Next(); break;
                    case "--streaming": o.StreamingAssets = Next(); break;
                    case "--update-url": o.UpdateUrl = Next(); break;
                    case "--publisher": o.Publisher = (Publisher)Enum.Parse(typeof(Publisher), Next()); break;
                    case "--demo": o.Demo = true; break;
                    case "--editor": o.LevelEditor = true; break;
                    case "--cheats": o.Cheats = true; break;
                    case "--external-translation": o.ExternalTranslation = true; break;
                    case "--debug-build": o.DebugBuild = true; break;
                    case "--player": o.Player = Next(); break;
                    case "--level": o.Level = int.Parse(Next()); break;
                    case "--script": script = Next(); break;
                    case "--seconds": seconds = float.Parse(Next(), System.Globalization.CultureInfo.InvariantCulture); break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            return o;
        }
    }

    public sealed partial class GameHost
    {
        public HostOptions Options { get; private set; }
        public static GameHost Current { get; private set; }

        public static GameHost Boot(HostOptions o)
        {
            Engine.Reset();
            var host = Current = new GameHost { Options = o };
            Engine.Log = o.Log ?? Console.WriteLine;
            if (o.SaveRoot != null)
            {
                // The game keeps its save folder under the user's documents folder ($HOME/Documents here).
                Directory.CreateDirectory(Path.Combine(o.SaveRoot, "Documents"));
                Environment.SetEnvironmentVariable("HOME", Path.GetFullPath(o.SaveRoot));
            }
            Application.persistentDataPath = o.PersistentData ?? Path.Combine(o.SaveRoot ?? Path.GetTempPath(), "persistent");
            Directory.CreateDirectory(Application.persistentDataPath);
            Application.streamingAssetsPath = o.StreamingAssets ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            PlayerPrefs.FilePath = Path.Combine(Application.persistentDataPath, "playerprefs.json");
            Debug.isDebugBuild = o.DebugBuild;
            GameStatics.Restore();
            Scenes.RegisterAll(host);
            using (Engine.BuildScope())
            {
                MainHub.Create(o);
                if (o.Player != null || o.Level > 0) new GameObject("HostSetup").AddComponent<HostSetup>().Options = o;
            }
            Directory.CreateDirectory(Path.Combine(Main.main.SaveFolder, "levels"));   // the level editor's folder: the game saves there without making it
            // A scene other than the splash is opened by a running game: Main has loaded the save first.
            if (o.Scene != "splash") host.Frames(1);
            // A demo build plays its levels from the map only, where the game checks the demo's limit.
            Engine.LoadScene(o.Demo && o.Scene == "level" ? "map" : o.Scene);
            return host;
        }

        public void Frames(int n) { for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame(); }
        public void Seconds(float s) => Engine.RunSeconds(s);
    }

    /// <summary>
    /// Runs right after Main.Start has loaded the save (its Start comes next): makes the player the
    /// options ask for when the save has none, and sets its level, as a developer starting a scene would.
    /// </summary>
    sealed class HostSetup : MonoBehaviour
    {
        public HostOptions Options;

        void Awake() => DontDestroyOnLoad(gameObject);

        void Start()
        {
            var data = Main.main.SaveData;
            if (data.playerList.Count == 0)
            {
                data.playerList.Add(new Player(Options.Player ?? "Player"));
                data.ActivePlayerIndex = 0;
            }
            if (!data.ValidActivePlayerIndex) data.ActivePlayerIndex = 0;
            if (Options.Level > 0)
            {
                Main.main.Player.SaveData.Level = Options.Level;
                Main.main.Player.SaveData.UnlockedLevel = Mathf.Max(Main.main.Player.SaveData.UnlockedLevel, Options.Level);
            }
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A fresh process starts with the game's static fields at their first values; the host puts them
    /// back on every boot so that several boots in one process (the tests) start alike.
    /// </summary>
    static class GameStatics
    {
        static List<(FieldInfo field, object value, object[] items)> saved;

        public static void Restore()
        {
            if (saved == null)
            {
                saved = new List<(FieldInfo, object, object[])>();
                foreach (var t in typeof(Main).Assembly.GetTypes())
                {
                    if (t.IsGenericTypeDefinition || t.Name.StartsWith("<") || t.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute))) continue;
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsLiteral || f.Name.StartsWith("<")) continue;
                        var v = f.GetValue(null);
                        saved.Add((f, v, v is IList l && !l.IsFixedSize ? l.Cast<object>().ToArray() : null));
                    }
                }
                return;
            }
            foreach (var (f, v, items) in saved)
            {
                if (!f.IsInitOnly) f.SetValue(null, v);
                if (items != null && v is IList l) { l.Clear(); foreach (var x in items) l.Add(x); }
            }
        }
    }
}
