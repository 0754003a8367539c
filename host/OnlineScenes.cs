using System;
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;
using static Host.LoginScenes;

namespace Host
{
    /// <summary>
    /// The online match: the lobby (StartGame_Menu) and the load-test bots (RobotManager, its label and
    /// buttons) in UIGame; the battle scene the game server names (Survival: the battle scene of the
    /// offline Survival, built by BattleScenes, with the end panels' rank and their button that leaves, and
    /// the main menu's lost-connection dialog).
    /// </summary>
    public static class OnlineScenes
    {
        public const string BattleScene = "Survival";

        public static void Register()
        {
            MenuScenes.extra.Add(BuildLobby);
            MenuScenes.extra.Add(BuildRobots);
            Engine.RegisterScene(BattleScene, BuildBattle);
        }

        static void BuildLobby(Transform canvas)
        {
            UIStartGameMenuControl c = Panel<UIStartGameMenuControl>("StartGame_Menu", canvas);
            Transform t = c.transform;
            c.list = UI("List", t).transform;
            c.itemTemplate = Label("Item", c.list).gameObject;
            c.itemTemplate.SetActive(false);
            c.playerCount = Label("PlayerCount", t);
            c.time = Label("Time", t);
            c.buttonBack = EventButton("ButtonBack", t, "Back");
            CanvasGroup group = c.GetComponent<CanvasGroup>();
            group.alpha = 0;
            group.interactable = false;
            group.blocksRaycasts = false;
        }

        /// <summary>
        /// The load-test tool starts hidden (while it is there the game ignores login and join replies,
        /// as the robots' own), and the ButtonRobots shows it.
        /// </summary>
        static void BuildRobots(Transform canvas)
        {
            GameObject robots = UI("RobotManager", canvas);
            robots.SetActive(false);
            RobotManager manager = robots.AddComponent<RobotManager>();
            manager.number = Label("Number", robots.transform, "0");
            Button(robots.transform, "ButtonSpawn", "Robots", manager.BtSpawnRobot);
            Button(robots.transform, "ButtonRemove", "Remove robots", manager.RemoveAllRobot);
            Button(canvas, "ButtonRobots", "Load test", () => robots.SetActive(true));
        }

        static void Button(Transform parent, string name, string label, UnityEngine.Events.UnityAction action)
        {
            Build.Button(name, parent, label).onClick.AddListener(action);
        }

        /// <summary>The offline Survival scene (BattleScenes' builder), the end panels' rank and button, the dialog.</summary>
        static void BuildBattle()
        {
            BattleScenes.BuildBattle(Defined.GameMode.Survival);
            // The battle log's line template holds its text in a child "text" (UIGameLogManager looks it
            // up), and the log its scrollbar.
            Transform log = GameObject.Find("UI").transform.Find("GameLog");
            if (log.Find("itemText/text") == null) Label("text", log.Find("itemText"));
            Component logManager = log.GetComponent(typeof(GameLogic).Assembly.GetType("TALTATOR.UIGameLogManager"));
            if (log.Find("vertivalScrollBar") == null) BattleScenes.Set(logManager, "vertivalScrollBar", UI("vertivalScrollBar", log).AddComponent<Scrollbar>());
            GameLogic logic = UnityEngine.Object.FindObjectOfType<GameLogic>();
            foreach (GameObject panel in new[] { logic.uiWinPanel, logic.uiDefeatPanel })
            {
                UIBattleEndPanel end = panel.AddComponent<UIBattleEndPanel>();
                end.result = Label("Result", panel.transform);
                Button(panel.transform, "ButtonBack", "Back", end.DoLeaveGame);
            }
            MenuScenes.Dialog(log.parent);
        }
    }
}
