// The start: `dotnet run --project host -- [options]` boots the game, then plays the input script
// (--script FILE, or standard input when it is redirected) or runs --seconds of game time.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            var options = HostOptions.Parse(args, out var script, out var seconds);
            var host = GameHost.Boot(options);
            host.Frames(1);
            if (script != null) using (var r = File.OpenText(script)) host.RunScript(r);
            else if (Console.IsInputRedirected) host.RunScript(Console.In);
            else host.Seconds(seconds);
            return 0;
        }
    }
}
