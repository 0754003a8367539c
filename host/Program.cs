using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts the game: registers the scenes and prefabs, loads the first scene, then runs the typed
    /// commands read from standard input, one a line; at the end of input the game quits.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = Options.Parse(args);
            // Typed at a running game: its frames keep to the clock, so the servers' answers come in time.
            Engine.paced = true;
            var game = new Game(options);
            game.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string output = game.Run(line);
                if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
            }
            game.Quit();
            return 0;
        }
    }

    /// <summary>The device settings a start is given.</summary>
    public class Options
    {
        public string scene = "UIGameLogin";
        public bool noNetwork;
        public string version;
        public string device;
        public string language;

        public static Options Parse(string[] args)
        {
            var o = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--scene": o.scene = args[++i]; break;
                    case "--no-network": o.noNetwork = true; break;
                    case "--version": o.version = args[++i]; break;
                    case "--device": o.device = args[++i]; break;
                    case "--language": o.language = args[++i]; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            return o;
        }
    }
}
