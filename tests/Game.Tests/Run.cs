using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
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
            Forget(typeof(TALTATOR.DataCenter), "m_state");
            Forget(typeof(TALTATOR.DataCenter), "m_save");
            Forget(typeof(LocalizationT), "m_instance");
            TALTATOR.Util.s_offlineMode = false;
            UIMenuState.m_islogin = false;
            PointServersAt(8890);
            game = new Host.Game(Options.Parse(args));
            game.Start();
        }

        /// <summary>Points the game's server settings (Configs/Server.json beside the build) at port: the shipped 8890, or a test's server.</summary>
        public static void PointServersAt(int port)
        {
            string file = Path.Combine(Resources.Root, "Configs", "Server.json");
            File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), @"127\.0\.0\.1:\d+", "127.0.0.1:" + port));
        }

        /// <summary>
        /// Starts at the login screen with the settings pointed at the test's server on port, and logs in
        /// with the login menu's button (J4): ends at the main menu once the catalogue has come.
        /// </summary>
        public static Run Login(int port, string device)
        {
            var run = new Run("--device", device);
            PointServersAt(port);
            run.Do("wait 5", "click ButtonLogin");
            Until(() => run.Do("scene") == "UIGame" && TALTATOR.DataCenter.State().productIdMoneyList.Count == 3);
            run.Do("frames 2");
            return run;
        }

        /// <summary>Runs frames until the condition holds (a server answers on its own thread).</summary>
        public static void Until(Func<bool> condition, int frames = 3000)
        {
            for (int i = 0; i < frames && !condition(); i++)
            {
                Engine.RunFrames(1);
                Thread.Sleep(5);
            }
            Assert.True(condition(), string.Join("\n", Engine.Exceptions));
        }

        static void Forget(System.Type type, string field) { type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null); }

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
