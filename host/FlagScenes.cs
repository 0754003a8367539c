/*
 * Adds battle-scene controls and registers two empty scenes. Register appends BuildControls to
 * BattleScenes.extra, which hands it the game mode and the HUD's root transform. Flag mode gets
 * its three flag buttons on an existing FlagPanel, and every mode gets the offline menu, the
 * camera config panel, the mode label and the game-scene back button. Game.RegisterAll calls
 * Register methods in type-name order, so this handler is added before LanScenes' and
 * SkillScenes'. LanScenes' Occupy build relies on the OfflineMenu made here.
 */
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;
using static Host.BattleScenes;

namespace Host
{
    /// <summary>
    /// Capture the flag's buttons (UIFlagModeButton on UIFlagModeManager's pick-up, put-down and
    /// put-back buttons) and the in-match controls of every test battle: OfflineUIEvents' back and
    /// continue, ConfigPanel's camera sliders, ShowGameMode's label and UIGameSceneEvent's back;
    /// and the scenes those buttons load, which hold nothing the game's code looks up.
    /// </summary>
    public static class FlagScenes
    {
        public static void Register()
        {
            BattleScenes.extra += BuildControls;
            // Both scenes get builders that create nothing, so loading either one yields an empty
            // scene.
            Engine.RegisterScene("UIGameOver", () => { });
            Engine.RegisterScene("SelectMode", () => { });
        }

        static void BuildControls(Defined.GameMode mode, Transform ui)
        {
            if (mode == Defined.GameMode.Flag)
            {
                // FlagPanel and its three buttons must already exist under the HUD; Find returns
                // null for a missing one, and the next call would then fail.
                Transform flag = ui.Find("FlagPanel");
                FlagButton(flag.Find("btPickup"), UIFlagModeButton.ButtonType.Pickup);
                FlagButton(flag.Find("btPutdown"), UIFlagModeButton.ButtonType.Putdown);
                FlagButton(flag.Find("btPutback"), UIFlagModeButton.ButtonType.Putback);
            }

            GameObject menu = UI("OfflineMenu", ui);
            OfflineUIEvents events = menu.AddComponent<OfflineUIEvents>();
            Button(menu.name + "Back", menu.transform, "Back").onClick.AddListener(events.DoBack);
            Button(menu.name + "Continue", menu.transform, "Continue").onClick.AddListener(events.DoContinue);

            GameObject config = UI("ConfigPanel", ui);
            ConfigPanel panel = config.AddComponent<ConfigPanel>();
            // Each field holds the slider's GameObject, not the Slider. The slider's new value is
            // dropped before the handler runs, so the panel's handler must read the value itself.
            panel.camareY = CameraSlider(config.transform, "camareY", panel.DoChangeValueCameraY);
            panel.camareZ = CameraSlider(config.transform, "camareZ", panel.DoChangeValueCameraZ);
            panel.camareFOV = CameraSlider(config.transform, "camareFOV", panel.DoChangeValueCameraFOV);
            panel.yText = Label("yText", config.transform);
            panel.zText = Label("zText", config.transform);
            panel.fovText = Label("fovText", config.transform);

            AddGame(Label("GameMode", ui).gameObject, "ShowGameMode");

            GameObject scene = UI("GameScene", ui);
            UIGameSceneEvent sceneEvent = scene.AddComponent<UIGameSceneEvent>();
            Button back = Button("GameSceneBack", scene.transform, "Back");
            // The lambda captures the button, so DoBack is told which button was pressed.
            back.onClick.AddListener(() => sceneEvent.DoBack(back));
        }

        static void FlagButton(Transform button, UIFlagModeButton.ButtonType type)
        {
            button.gameObject.AddComponent<UIFlagModeButton>().type = type;
        }

        static GameObject CameraSlider(Transform parent, string name, UnityEngine.Events.UnityAction change)
        {
            GameObject go = UI(name, parent);
            go.AddComponent<Slider>().onValueChanged.AddListener(v => change());
            return go;
        }
    }
}
