using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the game as the host does, with the given options, and runs typed commands.</summary>
    public class Run
    {
        public readonly Host.Game game;

        public Run(params string[] args)
        {
            Debug.echo = false;
            // A new run starts as a new process would: no data, no language tables loaded.
            TALTATOR.DataCenter.Reset();
            TALTATOR.Util.s_offlineMode = true;
            typeof(LocalizationT).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            game = new Host.Game(Options.Parse(args));
            game.Start();
        }

        public string Do(params string[] lines)
        {
            string last = null;
            foreach (string line in lines) last = game.Run(line);
            return last;
        }

        public static GameObject Find(string path) { return Commands.Find(path); }
        public static T Get<T>(string path) where T : Component { return Commands.Find(path).GetComponent<T>(); }
    }
}
