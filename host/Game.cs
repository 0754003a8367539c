using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// One run of the game: sets the device from the options, registers every scene and prefab (each
    /// class of this assembly with a static Register method), loads the first scene and runs commands.
    /// </summary>
    public class Game
    {
        readonly Options m_options;
        public readonly Commands commands = new Commands();

        public Game(Options options) { m_options = options; }

        public void Start()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.Reset();
            Application.internetReachability = m_options.noNetwork ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            if (m_options.version != null) Application.version = m_options.version;
            if (m_options.device != null) SystemInfo.deviceUniqueIdentifier = m_options.device;
            if (m_options.language != null) Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), m_options.language, true);
            RegisterAll();
            Engine.StartScene(m_options.scene);
        }

        static bool s_registered;

        /// <summary>Once a process: the registry keeps the builders, and the hooks are added once.</summary>
        public static void RegisterAll()
        {
            if (s_registered) return;
            s_registered = true;
            foreach (Type t in typeof(Game).Assembly.GetTypes().OrderBy(t => t.Name))
            {
                MethodInfo register = t.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                if (register != null && t != typeof(Game)) register.Invoke(null, null);
            }
        }

        public string Run(string line) { return commands.Run(line); }

        public void Quit()
        {
            foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) Engine.Send(mb, "OnApplicationQuit");
        }
    }
}
