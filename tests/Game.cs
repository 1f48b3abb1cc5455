// Shared by the tests: boots the game through the host as the start does, in a fresh folder of its
// own, keeps the log, and plays script lines; and the helpers several test files use (the menu start,
// painting the board's tokens). The engine stand-in is static, so tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Game
    {
        public GameHost Host { get; private set; }
        public readonly List<string> Log = new List<string>();
        public readonly string Root;

        public Game(string root = null)
        {
            Root = root ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        }

        /// <summary>Boots (or boots again, on the same folders: a restart) at the given first scene, with a fresh log.</summary>
        public Game Boot(string scene = "splash", Action<HostOptions> options = null)
        {
            Log.Clear();
            var o = new HostOptions { Scene = scene, SaveRoot = Root, Log = Log.Add };
            options?.Invoke(o);
            Host = GameHost.Boot(o);
            Host.Frames(1);
            return this;
        }

        public static Game Start(string scene = "splash", Action<HostOptions> options = null) => new Game().Boot(scene, options);

        /// <summary>The main menu with a player, once its opening is over.</summary>
        public static Game Menu(Action<HostOptions> options = null) => Start("mainmenu", o => { o.Player = "Ana"; options?.Invoke(o); }).Seconds(3.1f);

        /// <summary>Plain tokens of rows 1..5, columns 1..5, with no line and no move.</summary>
        public static readonly string[] Base = { "41234", "23412", "41234", "23412", "41234" };

        public static Token At(int c, int r) => Board.board.Tabs[c, r].Token;

        /// <summary>Gives the plain tokens of rows 1.. the ids written per column ('.' leaves one as it is).</summary>
        public static void Paint(params string[] rows)
        {
            for (int r = 1; r <= rows.Length; r++)
                for (int c = 1; c <= rows[r - 1].Length; c++)
                    if (rows[r - 1][c - 1] != '.' && At(c, r) && At(c, r).Info.TipoToken == TipoToken.Token)
                        At(c, r).TrocaTipo("", rows[r - 1][c - 1] - '0');
        }

        public Game Run(params string[] lines) { foreach (var l in lines) Host.Run(l); return this; }
        public Game Seconds(float s) { Host.Seconds(s); return this; }
        public bool Logged(string text) => Log.Any(l => l.Contains(text));
        public string SaveFolder => Main.main.SaveFolder;
    }
}
